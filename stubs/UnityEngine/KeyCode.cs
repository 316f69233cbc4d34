// Stand-in for UnityEngine.KeyCode: the key names the host presses.
namespace UnityEngine
{
    /// <summary>
    /// Only these keys exist here; their values match Unity's KeyCode.
    /// </summary>
    public enum KeyCode
    {
        Escape = 27,
        Space = 32,
        A = 97,
        C = 99,
        D = 100,
        E = 101,
        G = 103,
        H = 104,
        N = 110,
        Q = 113,
        R = 114,
        S = 115,
        W = 119,
        Z = 122,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        Mouse0 = 323,
        Mouse1 = 324
    }
}

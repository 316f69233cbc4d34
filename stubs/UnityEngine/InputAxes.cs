// Stand-in for Unity's Input Manager default axes: "Horizontal" (left/right arrows, A/D) and
// "Vertical" (down/up arrows, S/W) read from the keys held, as GetAxisRaw gives them (-1, 0, 1).
namespace UnityEngine
{
    public static partial class Input
    {
        static float KeyAxis(string name)
        {
            switch (name)
            {
                case "Horizontal": return (GetKey(KeyCode.RightArrow) || GetKey(KeyCode.D) ? 1 : 0) - (GetKey(KeyCode.LeftArrow) || GetKey(KeyCode.A) ? 1 : 0);
                case "Vertical": return (GetKey(KeyCode.UpArrow) || GetKey(KeyCode.W) ? 1 : 0) - (GetKey(KeyCode.DownArrow) || GetKey(KeyCode.S) ? 1 : 0);
                default: return 0f;
            }
        }
    }
}

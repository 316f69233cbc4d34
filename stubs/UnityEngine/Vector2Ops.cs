// Stand-in for UnityEngine.Vector2's component-wise division (Vector2 / Vector2).
namespace UnityEngine
{
    public partial struct Vector2
    {
        public static Vector2 operator /(Vector2 a, Vector2 b) => new Vector2(a.x / b.x, a.y / b.y);
    }
}

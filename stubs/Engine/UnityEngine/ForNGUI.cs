// Stand-in for the Unity engine: members the NGUI scripts in the game need (UIViewport compares rectangles).
namespace UnityEngine
{
    public partial struct Rect
    {
        public static bool operator ==(Rect a, Rect b) { return a.x == b.x && a.y == b.y && a.width == b.width && a.height == b.height; }
        public static bool operator !=(Rect a, Rect b) { return !(a == b); }
    }
}

// Additions to the engine stand-in for the first commit's touch components (long press, swipe, banner carousel):
// where the front's finger is and what it touches, so that a raycast from the screen hits that object.
using System.Linq;

namespace UnityEngine
{
    public static partial class Input
    {
        /// <summary>Where the front's finger is, in screen pixels (Input.mousePosition).</summary>
        public static Vector3 position;
        /// <summary>The object the front's finger last went down on.</summary>
        public static GameObject touched;
        /// <summary>The frame the front's last swipe lifted the finger in.</summary>
        public static int upFrame = -2;
    }

    public static partial class Physics
    {
        /// <summary>A ray from the screen hits the collider of the object under the front's finger, if it is active.</summary>
        static bool Touched(out RaycastHit hit)
        {
            hit = new RaycastHit();
            GameObject go = Input.touched;
            Collider collider = go && go.activeInHierarchy ? go.GetComponents<Collider>().FirstOrDefault() : null;
            if (collider == null || !collider.enabled) return false;
            hit.collider = collider;
            return true;
        }
    }
}

namespace UnityEngine
{
    public partial class ParticleSystem
    {
        /// <summary>How many particles Emit has put out (the front's show prints it).</summary>
        public int emitted;
    }
}

// Additions to the engine stand-in for the deck tab: a finger held on the screen (the front's hold command).
namespace UnityEngine
{
    public static partial class Input
    {
        /// <summary>True while the front's hold command keeps a finger down: GetMouseButton(0) then answers true.</summary>
        public static bool held;
    }
}

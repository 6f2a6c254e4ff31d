// Stand-in for the Unity engine: members the gacha scene needs (its animator's parameters read by hash).
namespace UnityEngine
{
    public partial class Animator
    {
        public int GetInteger(int id) { return GetInteger(id.ToString()); }
        public bool GetBool(int id) { return GetBool(id.ToString()); }
    }
}

// Stand-in for the Unity engine: UnityEngine.ScriptableObject, a script's data object that lives outside
// any scene.
namespace UnityEngine
{
    /// <summary>
    /// An engine object holding a script's data, with no GameObject.
    /// </summary>
    public class ScriptableObject : Object
    {
    }
}

// Stand-in for UnityEngine (Unity engine): the namespaces UnityEngine.SceneManagement (SceneManager),
// UnityEngine.Events (UnityAction) and UnityEngine.UI.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Progress climbs by 0.1 a frame to 0.9; then, once allowSceneActivation is true, the
        /// registered scene replaces the current one and isDone becomes true.</summary>
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            var op = new AsyncOperation { scene = sceneBuildIndex };
            Engine.asyncOps.Add(op);
            return op;
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
}

namespace UnityEngine.UI
{
    // Unity's UI package: the scripts only name the namespace (using UnityEngine.UI;).
    internal static class Namespace { }
}

// Stand-in for the Unity engine's scene manager, not Unity itself: loading a scene destroys every
// object and builds the scene again from the host's scene list. No additive or asynchronous loads.
using System.Linq;

namespace UnityEngine.SceneManagement;

public struct Scene
{
    public int buildIndex { get; internal set; }
}

public static class SceneManager
{
    public static Scene GetActiveScene() => new Scene { buildIndex = Engine.activeScene };

    public static void LoadScene(int sceneBuildIndex)
    {
        Engine.objects.ToList().ForEach(Object.Destroy);
        Engine.activeScene = sceneBuildIndex;
        Engine.scenes[sceneBuildIndex]();
    }
}

// Stand-in for Unity's UI Image and scene manager: not Unity.
namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        // Its transform's position is a screen point; size is set by the scene.
        public Vector2 size;
        public Rect GetPixelAdjustedRect() => new Rect(0, 0, size.x, size.y);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // At the end of the frame, through the builder registered in Engine.Scenes.
        public static void LoadScene(string sceneName) => Engine.sceneToLoad = sceneName;
    }
}

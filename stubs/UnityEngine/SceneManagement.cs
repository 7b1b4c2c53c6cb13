// Stand-in for the Unity engine's SceneManager: loads happen at the end of the frame.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        public static void LoadScene(int _index)
        {
            EngineLoop.LoadSceneAtFrameEnd(_index);
        }

        public static void LoadScene(string _name)
        {
            EngineLoop.LoadSceneAtFrameEnd(EngineLoop.Scenes.FindIndex(s => s.Key == _name));
        }

        public static Scene GetActiveScene()
        {
            return new Scene { name = EngineLoop.Scenes[EngineLoop.ActiveScene].Key };
        }
    }
}

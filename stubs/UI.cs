// Stand-in for Unity's UI, events and scene management (the engine is not rebuilt): the members the
// game's scripts call; a scene load waits for the start of the next frame (see Host).
using System;

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        event Action calls;
        public void AddListener(Action call) => calls += call;
        public void Invoke() => calls?.Invoke();
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public readonly Events.UnityEvent onClick = new Events.UnityEvent();
    }
}

namespace UnityEngine.SceneManagement
{
    public class AsyncOperation : YieldInstruction { }

    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Host.Load(sceneBuildIndex);
        public static void LoadScene(string sceneName) => Host.Load(sceneName);

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            Host.Load(sceneName);
            return new AsyncOperation();
        }
    }
}

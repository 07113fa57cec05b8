// Stand-in for part of the Unity engine: the build list of scenes that the host registers, loaded
// at the start of the next frame.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        private static readonly List<(string name, Action build)> s_Build = new List<(string, Action)>();
        private static Scene s_Active;
        private static int s_Pending = -1, s_LoadingIndex;
        private static AsyncOperation s_Loading;

        // For the host: the next scene of the build list, and the code that builds it.
        public static void AddToBuild(string name, Action build) => s_Build.Add((name, build));

        public static Scene GetActiveScene() => s_Active;
        public static void LoadScene(int sceneBuildIndex) => s_Pending = sceneBuildIndex;

        public static void LoadScene(string sceneName)
        {
            int index = s_Build.FindIndex(s => s.name == sceneName);
            if (index < 0) Debug.Log($"Scene '{sceneName}' is not in the build list");
            else s_Pending = index;
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            s_LoadingIndex = sceneBuildIndex;
            return s_Loading = new AsyncOperation();
        }

        // An async load rises by 0.3 a frame to 0.9, then loads. Loading destroys the objects not
        // kept, builds the scene, then wakes it.
        internal static void Update()
        {
            if (s_Loading != null && s_Loading.progress < 0.9f)
            {
                s_Loading.progress = Math.Min(0.9f, s_Loading.progress + 0.3f);
            }
            else if (s_Loading != null)
            {
                s_Loading.isDone = true;
                s_Loading = null;
                s_Pending = s_LoadingIndex;
            }
            if (s_Pending < 0) return;
            int index = s_Pending;
            s_Pending = -1;
            if (index >= s_Build.Count)
            {
                Debug.Log($"Scene {index} is not in the build list");
                return;
            }
            Engine.Unload();
            s_Active = new Scene { buildIndex = index, name = s_Build[index].name };
            Engine.building = true;
            try { s_Build[index].build(); }
            finally { Engine.building = false; }
            Engine.Wake();
        }

        internal static void Reset()
        {
            s_Build.Clear();
            s_Pending = -1;
            s_Loading = null;
            s_Active = default;
        }
    }
}

// Stand-in for Unity's UnityEngine.SceneManagement: the scenes in build order, each a name and the
// code that builds its objects (the host fills the list), loaded at the end of the frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        internal static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static int active = -1;
        static int pending = -1;
        internal static int loads;

        public static int sceneCountInBuildSettings => scenes.Count;

        public static Scene GetActiveScene() => new Scene { buildIndex = active, name = active < 0 ? null : scenes[active].name };

        public static void LoadScene(int sceneBuildIndex) => pending = sceneBuildIndex;

        public static void LoadScene(string sceneName) => pending = scenes.FindIndex(s => s.name == sceneName);

        internal static void LoadPending()
        {
            if (pending < 0)
                return;
            int index = pending;
            pending = -1;
            Load(index);
        }

        /// <summary>
        /// The old scene's objects and prefabs go, but for those kept by DontDestroyOnLoad; the new
        /// one is built, then its active objects awake.
        /// </summary>
        internal static void Load(int index)
        {
            foreach (GameObject go in Engine.objects.Where(go => go.transform.parent == null && !go.keptOnLoad).ToArray())
                Engine.DestroyNow(go);
            active = index;
            loads++;
            int first = Engine.objects.Count;
            Engine.loading = true;
            try
            {
                scenes[index].build();
            }
            finally
            {
                Engine.loading = false;
            }
            foreach (GameObject go in Engine.objects.Skip(first).Where(go => go.transform.parent == null).ToArray())
                if (Engine.Live(go))
                    Engine.Activate(go);
        }

        internal static void Reset()
        {
            active = pending = -1;
        }
    }
}

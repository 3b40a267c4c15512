// Stand-in for UnityEngine.SceneManagement: scenes are names only; loading one destroys the root objects not kept
// by DontDestroyOnLoad, at the end of the frame it was asked in. Also the empty UnityEngine.SocialPlatforms.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1,
    }

    public struct Scene
    {
        internal string m_Name;

        public string name { get { return m_Name; } }
    }

    public class SceneManager
    {
        internal const string FirstScene = "Init";
        static Scene s_Active = new Scene { m_Name = FirstScene };
        static readonly List<KeyValuePair<string, AsyncOperation>> s_Pending = new List<KeyValuePair<string, AsyncOperation>>();

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() { return s_Active; }

        public static bool SetActiveScene(Scene scene)
        {
            if (string.IsNullOrEmpty(scene.m_Name)) return false;
            s_Active = scene;
            return true;
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation op = new AsyncOperation();
            s_Pending.Add(new KeyValuePair<string, AsyncOperation>(sceneName, op));
            return op;
        }

        // End of frame: unload the old scene's objects, activate the new one, raise sceneLoaded.
        internal static void FinishLoads()
        {
            while (s_Pending.Count > 0)
            {
                var load = s_Pending[0];
                s_Pending.RemoveAt(0);
                foreach (GameObject go in Engine.objects.ToArray())
                    if (!go.m_Destroyed && (object)go.m_Transform.m_Parent == null && !go.m_DontDestroy)
                        Engine.DestroyGameObject(go, true);
                s_Active = new Scene { m_Name = load.Key };
                Time.s_TimeSinceLevelLoad = 0;
                UnityAction<Scene, LoadSceneMode> handler = sceneLoaded;
                if (handler != null)
                {
                    try { handler(s_Active, LoadSceneMode.Single); }
                    catch (System.Exception e) { Debug.LogException(e); }
                }
                load.Value.m_IsDone = true;
            }
        }

        internal static void Reset()
        {
            s_Active = new Scene { m_Name = FirstScene };
            s_Pending.Clear();
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    // Nothing here is used; a type makes the namespace exist for the game's using directive.
    internal static class SocialPlatformsNamespace
    {
    }
}

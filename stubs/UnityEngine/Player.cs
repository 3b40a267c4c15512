// Stand-in for the Unity player itself: the API the host program and the tests drive the engine stand-in with
// (frames, input, clicks, application focus / pause / quit, and a text view of the visible windows).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine.Headless
{
    public static class Player
    {
        // Folder Resources.Load reads; relative paths are from the current directory.
        public static string ResourcesRoot
        {
            get { return Resources.s_Root; }
            set
            {
                Resources.s_Root = value;
                Resources.Reset();
            }
        }

        // Set by Application.Quit.
        public static bool QuitRequested { get; internal set; }

        // Off: Application.internetReachability says the network is reachable. Only a test sets it.
        public static bool Offline { get; set; }

        // Scene objects in hierarchy order.
        public static IEnumerable<GameObject> AllObjects { get { return Engine.HierarchyOrder(); } }

        // A fresh start: every object gone without messages, clocks at 0, scene "Init",
        // PlayerPrefs read back from the data folder.
        public static void Reset(string persistentDataPath)
        {
            Engine.Reset();
            Resources.Reset();
            Input.Clear();
            Time.Reset();
            SceneManager.Reset();
            Random.s_Random = new System.Random(0);
            QuitRequested = false;
            Offline = false;
            Paused = false;
            Application.s_PersistentDataPath = Path.GetFullPath(persistentDataPath);
            Directory.CreateDirectory(Application.s_PersistentDataPath);
            PlayerPrefs.Load();
        }

        // One frame of 1/60 s.
        public static void Step()
        {
            Engine.Step();
        }

        // While the application is paused no frame is played, as on a device; only the wall time runs on.
        public static void Run(float seconds)
        {
            if (Paused)
            {
                Time.s_PausedTime += seconds;
                return;
            }
            int frames = (int)Math.Round(seconds * 60);
            for (int i = 0; i < frames && !QuitRequested; i++) Engine.Step();
        }

        // Runs at the start of the next frame; callable from any thread.
        public static void Later(Action action)
        {
            lock (Engine.later) Engine.later.Add(action);
        }

        public static void Focus(bool focus)
        {
            Engine.BroadcastArg("OnApplicationFocus", focus);
        }

        // Set by Pause: the application is in the background.
        public static bool Paused { get; private set; }

        public static void Pause(bool pause)
        {
            Paused = pause;
            Engine.BroadcastArg("OnApplicationPause", pause);
        }

        // OnApplicationQuit to every active behaviour, then PlayerPrefs saved.
        public static void Quit()
        {
            Engine.Broadcast("OnApplicationQuit", false);
            PlayerPrefs.Save();
        }

        // Mouse button 0 down at (x, y) screen pixels for one frame, then a frame with it up.
        public static void Tap(float x, float y)
        {
            Input.s_MousePosition = new Vector3(x, y, 0);
            Input.s_MouseDown = true;
            Engine.Step();
            Engine.Step();
        }

        public static void Key(KeyCode key)
        {
            Input.s_KeyDown = key;
            Engine.Step();
        }

        // The first active object (hierarchy order) whose path "Root/Child/Leaf" is path or ends with "/" + path.
        public static GameObject Find(string path)
        {
            foreach (GameObject go in Engine.HierarchyOrder())
                if (go.activeInHierarchy && Engine.PathMatches(go, path.TrimStart('/'))) return go;
            return null;
        }

        // Pointer down, up and click to the object's handlers and its Button (when interactable), then a frame.
        // A CanvasGroup above it that blocks no raycasts (or is not interactable, for the Button) stops the click.
        public static bool Click(string path)
        {
            GameObject go = Find(path);
            if (go == null) return false;
            bool blocked = false, groupsInteractable = true;
            for (Transform t = go.transform; (object)t != null; t = t.m_Parent)
            {
                foreach (CanvasGroup g in t.m_GameObject.GetComponents<CanvasGroup>())
                {
                    if (!g.enabled) continue;
                    blocked |= !g.blocksRaycasts;
                    groupsInteractable &= g.interactable;
                }
            }
            if (!blocked)
            {
                PointerEventData data = new PointerEventData();
                foreach (IPointerDownHandler h in go.GetComponents<IPointerDownHandler>()) Deliver(() => h.OnPointerDown(data));
                foreach (IPointerUpHandler h in go.GetComponents<IPointerUpHandler>()) Deliver(() => h.OnPointerUp(data));
                foreach (IPointerClickHandler h in go.GetComponents<IPointerClickHandler>()) Deliver(() => h.OnPointerClick(data));
                Button button = go.GetComponent<Button>();
                if (button != null && button.IsActive() && button.interactable && groupsInteractable) Deliver(() => button.onClick.Invoke());
            }
            Engine.Step();
            return true;
        }

        static void Deliver(Action a)
        {
            try { a(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        // Sets the InputField's text (raising onValueChanged), then a frame.
        public static bool Type(string path, string text)
        {
            GameObject go = Find(path);
            InputField field = go == null ? null : go.GetComponent<InputField>();
            if (field == null) return false;
            Deliver(() => field.text = text);
            Engine.Step();
            return true;
        }

        // The active objects under the active roots tagged with one of rootTags, one a line, two spaces a level:
        // the name, then ` "text"` for a Text, ` value=v` for a Slider, ` fill=f` for an Image not full.
        public static string Show(params string[] rootTags)
        {
            StringBuilder sb = new StringBuilder();
            foreach (GameObject go in Engine.HierarchyOrder())
                if (go.activeInHierarchy && Array.IndexOf(rootTags, go.tag) >= 0) ShowTree(go, 0, sb);
            return sb.ToString();
        }

        static void ShowTree(GameObject go, int depth, StringBuilder sb)
        {
            sb.Append(' ', depth * 2).Append(go.name);
            Text text = go.GetComponent<Text>();
            if (text != null) sb.Append(" \"").Append(text.text.Replace("\n", "\\n")).Append('"');
            Slider slider = go.GetComponent<Slider>();
            if (slider != null) sb.Append(" value=").Append(slider.value.ToString(System.Globalization.CultureInfo.InvariantCulture));
            Image image = go.GetComponent<Image>();
            if (image != null && image.fillAmount < 1) sb.Append(" fill=").Append(image.fillAmount.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture));
            sb.Append('\n');
            foreach (Transform child in go.transform.m_Children)
                if (child.m_GameObject.m_ActiveSelf) ShowTree(child.m_GameObject, depth + 1, sb);
        }
    }
}

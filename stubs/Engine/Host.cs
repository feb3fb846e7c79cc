// The host's entry points into the engine stand-in (not Unity API): load the first scene, run frames, tap, type, back,
// pause, and read the screen. It also holds the engine's world: the behaviours, coroutines, pending loads, destroys and requests.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> destroying = new List<Object>();
        internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        internal static readonly List<WWW> requests = new List<WWW>();
        internal static HttpClient http;

        // Frames run since the first scene; the clock is frame / 30 s.
        internal static int frame;
        internal static bool inEndOfFrame;

        // Input.GetKeyDown(KeyCode.Escape) during this frame, and asked for the next one.
        internal static bool escape;
        private static bool back;

        public static bool HasQuit { get; internal set; }

        public static List<string> Errors { get; } = new List<string>();

        // Logs an exception that a message, callback or coroutine threw; the frame goes on.
        internal static void Report(Exception e)
        {
            Console.Error.WriteLine(e);
            Errors.Add(e.ToString());
        }

        public static void LoadFirstScene(string scene)
        {
            FinishRequests();
            foreach (GameObject root in GameObject.roots.ToArray())
            {
                root.DestroyNow();
            }
            behaviours.Clear();
            coroutines.Clear();
            destroying.Clear();
            loads.Clear();
            frame = 0;
            escape = false;
            back = false;
            PlayerPrefs.Reset();
            Errors.Clear();
            HasQuit = false;
            http?.Dispose();
            HttpClientHandler handler = new HttpClientHandler();
            string proxy = Environment.GetEnvironmentVariable("http_proxy");
            handler.UseProxy = !string.IsNullOrEmpty(proxy);
            if (handler.UseProxy)
            {
                handler.Proxy = new WebProxy(proxy);
            }
            http = new HttpClient(handler);
            // Requests made through this client give up after 10 seconds, which Unity's WWW does
            // not; a proxy is used only when http_proxy is set.
            http.Timeout = TimeSpan.FromSeconds(10);
            LoadScene(scene);
        }

        // Every root not kept by DontDestroyOnLoad goes; the scene's file (if any) is built into the scene.
        private static void LoadScene(string scene)
        {
            foreach (GameObject root in GameObject.roots.ToArray())
            {
                if (!root.kept)
                {
                    root.DestroyNow();
                }
            }
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", "Scenes", scene + ".prefab");
            if (File.Exists(file))
            {
                foreach (GameObject root in ViewFile.Read(file))
                {
                    Place(root);
                }
            }
        }

        // Puts a built tree into the scene: Awake and OnEnable if it is active.
        internal static void Place(GameObject root)
        {
            foreach (GameObject go in Tree(root, false))
            {
                go.live = true;
            }
            GameObject.roots.Add(root);
            if (root.activeSelf)
            {
                root.Wake();
            }
        }

        // The object and its descendants in hierarchy order; only the active ones when asked.
        internal static List<GameObject> Tree(GameObject go, bool activeOnly)
        {
            List<GameObject> list = new List<GameObject>();
            if (!activeOnly || go.activeInHierarchy)
            {
                list.Add(go);
                foreach (Transform child in go.transform.children)
                {
                    list.AddRange(Tree(child.gameObject, activeOnly));
                }
            }
            return list;
        }

        // What the camera shows and hits: active objects, leaving out subtrees scaled to zero.
        private static List<GameObject> ShownTree(GameObject go)
        {
            List<GameObject> list = new List<GameObject>();
            if (go.activeInHierarchy && go.transform.localScale.x != 0f && go.transform.localScale.y != 0f)
            {
                list.Add(go);
                foreach (Transform child in go.transform.children)
                {
                    list.AddRange(ShownTree(child.gameObject));
                }
            }
            return list;
        }

        private static void FinishRequests()
        {
            foreach (WWW request in requests.ToArray())
            {
                request.Publish();
            }
            requests.Clear();
        }

        public static void RunFrame()
        {
            // Every pending request is published and dropped before the frame counts up, so none
            // stays pending into a second frame, unlike Unity, where a WWW lasts as long as its
            // transfer takes.
            FinishRequests();
            frame++;
            escape = back;
            back = false;
            // Each queued scene load runs whole at the start of the next frame run, and is marked
            // done even when loading threw, where Unity loads over real time.
            foreach (AsyncOperation load in loads.ToArray())
            {
                loads.Remove(load);
                try
                {
                    LoadScene(load.scene);
                }
                catch (Exception e)
                {
                    Report(e);
                }
                load.isDone = true;
            }
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.running && !b.started)
                {
                    b.started = true;
                    Messages.Call(b, "Start");
                }
            }
            Call("Update");
            RunCoroutines(false);
            Call("LateUpdate");
            inEndOfFrame = true;
            RunCoroutines(true);
            inEndOfFrame = false;
            // Destroyed objects go only after the end-of-frame coroutines, and destroys queued
            // while draining are taken too, because the list is read from its head until it is
            // empty.
            while (destroying.Count > 0)
            {
                Object obj = destroying[0];
                destroying.RemoveAt(0);
                obj.DestroyNow();
            }
            behaviours.RemoveAll(b => b.destroyed);
            coroutines.RemoveAll(c => c.done);
            escape = false;
        }

        private static void Call(string message)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.running && b.started)
                {
                    Messages.Call(b, message);
                }
            }
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.Ready(endOfFrame))
                {
                    c.Step();
                }
            }
        }

        public static void Settle(float extraSeconds)
        {
            while (!HasQuit && (loads.Count > 0 || requests.Count > 0))
            {
                RunFrame();
            }
            Wait(extraSeconds);
        }

        public static void Wait(float seconds)
        {
            // Time advances a fixed thirtieth of a second per frame, not by the real clock as in
            // Unity: Wait(0.5f) runs 15 frames, and anything up to one sixtieth of a second rounds
            // to none.
            int end = frame + (int)Math.Round(seconds * 30f);
            while (!HasQuit && frame < end)
            {
                RunFrame();
            }
        }

        public static GameObject Find(string nameOrPath)
        {
            return Find(nameOrPath, Tappable);
        }

        // The first shown object so named that fits.
        private static GameObject Find(string nameOrPath, Func<GameObject, bool> fits)
        {
            string[] names = nameOrPath.Split('/');
            foreach (GameObject root in GameObject.roots.ToArray())
            {
                foreach (GameObject go in ShownTree(root))
                {
                    if (Named(go, names) && fits(go))
                    {
                        return go;
                    }
                }
            }
            return null;
        }

        // The object's name and its parents' names end the path.
        private static bool Named(GameObject go, string[] names)
        {
            Transform t = go.transform;
            for (int i = names.Length - 1; i >= 0; i--, t = t.parent)
            {
                if ((object)t == null || t.gameObject.name != names[i])
                {
                    return false;
                }
            }
            return true;
        }

        // NGUI hits an object with an enabled collider; one without takes a tap when a component handles it.
        private static bool Tappable(GameObject go)
        {
            Collider collider = go.GetComponent<Collider>();
            if (collider != null)
            {
                return collider.enabled;
            }
            foreach (Component c in go.components)
            {
                if (Messages.Has(c.GetType(), "OnClick") || Messages.Has(c.GetType(), "OnPress"))
                {
                    return true;
                }
            }
            return false;
        }

        public static void Tap(GameObject go)
        {
            UICamera.Notify(go, "OnPress", true);
            UICamera.Notify(go, "OnPress", false);
            UICamera.Notify(go, "OnClick", null);
        }

        public static bool Tap(string nameOrPath)
        {
            GameObject go = Find(nameOrPath);
            if (go == null)
            {
                return false;
            }
            Tap(go);
            return true;
        }

        // Puts the text into the shown field so named, as the keyboard would; false when there is none.
        public static bool Type(string nameOrPath, string text)
        {
            GameObject go = Find(nameOrPath, g => g.GetComponent<UIInput>() != null);
            if (go == null)
            {
                return false;
            }
            go.GetComponent<UIInput>().text = text;
            return true;
        }

        public static void Back()
        {
            back = true;
        }

        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (!b.destroyed && b.gameObject.activeInHierarchy)
                {
                    Messages.Send(b, "OnApplicationPause", paused);
                }
            }
        }

        // Each active label as "path: text" and each active button (UIButtonMessage or UICheckbox) as "[path]", in hierarchy order.
        public static List<string> Screen()
        {
            List<string> lines = new List<string>();
            foreach (GameObject root in GameObject.roots)
            {
                foreach (GameObject go in ShownTree(root))
                {
                    string path = go.name;
                    for (Transform t = go.transform.parent; (object)t != null; t = t.parent)
                    {
                        path = t.gameObject.name + "/" + path;
                    }
                    UILabel label = go.GetComponent<UILabel>();
                    if (label != null && label.enabled)
                    {
                        lines.Add(path + ": " + label.text);
                    }
                    if ((go.GetComponent<UIButtonMessage>() != null || go.GetComponent<UICheckbox>() != null) && Tappable(go))
                    {
                        lines.Add("[" + path + "]");
                    }
                }
            }
            return lines;
        }
    }
}

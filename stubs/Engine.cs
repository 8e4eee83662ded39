// Stand-in for the Unity engine's player loop: not Unity. The example and the tests call Step() once a
// frame: input, Start, Update, coroutines, physics, then deferred destroys and scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.InputSystem;

namespace UnityEngine
{
    /// <summary>
    /// Keeps the scene's objects, components, coroutines and pending destroys in static lists that
    /// Step, Build and Kill share, and Build holds back Awake and OnEnable until its builder
    /// returns.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<Routine> routines = new List<Routine>();
        static List<MonoBehaviour> held;
        internal static string sceneToLoad;

        // Scene builders by name, for SceneManager.LoadScene.
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int frame;
            public float resumeAt;
        }

        public static void Step()
        {
            Time.frameCount++;
            Time.time += Time.deltaTime;
            InputSystem.InputSystem.Update();
            for (var fresh = Live().Where(b => !b.started).ToArray(); fresh.Length > 0; fresh = Live().Where(b => !b.started).ToArray())
                foreach (var b in fresh)
                {
                    b.started = true;
                    b.Send("Start");
                }
            foreach (var b in Live()) b.Send("Update");
            // A coroutine is dropped here only when its owner is destroyed; Unity also stops it
            // when the owner's GameObject is deactivated.
            foreach (var r in routines.ToArray())
                if (r.owner.destroyed) routines.Remove(r);
                else if (Time.frameCount > r.frame && Time.time >= r.resumeAt && !Advance(r)) routines.Remove(r);
            // Physics steps once a frame, after Update and coroutines; Unity steps it at a fixed
            // rate, before Update.
            Physics.Step();
            do
            {
                foreach (var o in destroyQueue.ToArray()) Kill(o);
                destroyQueue.Clear();
                if (sceneToLoad != null)
                {
                    var name = sceneToLoad;
                    sceneToLoad = null;
                    Load(name);
                }
            } while (destroyQueue.Count > 0);
        }

        static MonoBehaviour[] Live() => components.OfType<MonoBehaviour>()
            .Where(b => b.awoken && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy).ToArray();

        // Destroys the scene's objects, but those kept by DontDestroyOnLoad, and builds the named scene.
        public static void Load(string name)
        {
            foreach (var g in objects.ToArray())
                if (g.transform.parent == null && !g.kept) Kill(g);
            Build(Scenes[name]);
        }

        // Everything to its first state, for a new run.
        public static void Reset()
        {
            foreach (var g in objects.ToArray()) Kill(g);
            routines.Clear();
            destroyQueue.Clear();
            sceneToLoad = null;
            Physics.contacts.Clear();
            InputSystem.InputSystem.Reset();
            Time.time = 0;
            Time.frameCount = 0;
            Time.timeScale = 1;
            Screen.width = 1920;
            Screen.height = 1080;
            Cursor.visible = true;
            Cursor.lockState = CursorLockMode.None;
            Application.quitRequested = false;
        }

        // Runs build with Awake and OnEnable held back until it ends, as when a scene or a prefab loads.
        internal static void Build(Action build)
        {
            var outer = held;
            var mine = held = new List<MonoBehaviour>();
            try { build(); }
            finally { held = outer; }
            foreach (var b in mine) Awaken(b);
        }

        internal static void Awaken(MonoBehaviour b)
        {
            if (held != null) held.Add(b);
            else if (!b.awoken && !b.destroyed && b.gameObject.activeInHierarchy)
            {
                b.awoken = true;
                b.Send("Awake");
                if (b.enabled) b.Send("OnEnable");
            }
        }

        static void Kill(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject g)
            {
                foreach (var child in g.transform.children.ToArray()) Kill(child.gameObject);
                foreach (var c in g.components.ToArray()) Kill(c);
                objects.Remove(g);
            }
            else if (o is Component c)
            {
                // Only OnDisable is sent; Unity also sends OnDestroy to a destroyed MonoBehaviour
                // that has awoken.
                if (c is MonoBehaviour b && b.awoken && b.enabled) b.Send("OnDisable");
                components.Remove(c);
            }
            o.destroyed = true;
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var r = new Routine { owner = owner, body = body };
            if (Advance(r)) routines.Add(r);
        }

        // Runs to the next yield: null waits for the next frame, WaitForSeconds for that much scaled time.
        static bool Advance(Routine r)
        {
            if (!r.body.MoveNext()) return false;
            r.frame = Time.frameCount;
            r.resumeAt = r.body.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
            return true;
        }
    }
}

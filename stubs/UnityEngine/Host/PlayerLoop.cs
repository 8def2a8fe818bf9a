// Stand-in for the Unity engine: the player loop, driven by the host (the example and the tests).
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine
{
    /// <summary>
    /// The host's handle on the engine: runs frames on a simulated clock, clicks buttons, draws
    /// the text screen and clears the scene.
    /// </summary>
    public static class PlayerLoop
    {
        /// <summary>
        /// Every scene object (prefab assets are not), in creation order.
        /// </summary>
        internal static readonly List<GameObject> SceneObjects = new List<GameObject>();

        /// <summary>
        /// The woken behaviours that have a Start, Update, LateUpdate or OnGUI.
        /// </summary>
        internal static readonly List<MonoBehaviour> Ticking = new List<MonoBehaviour>();

        private static readonly List<KeyValuePair<Object, double>> pendingDestroys = new List<KeyValuePair<Object, double>>();

        internal static double Clock;
        internal static float DeltaTime = 0.05f;
        internal static int FrameCount;

        /// <summary>
        /// Run once a frame after the coroutines; DOTween advances its tweens here.
        /// </summary>
        public static event Action Tweens;

        /// <summary>
        /// Advances the clock by deltaTime and runs one frame: Start, Update, coroutines, tweens,
        /// LateUpdate, OnGUI, then the destroys that are due.
        /// </summary>
        public static void Frame(float deltaTime = 0.05f)
        {
            FrameCount++;
            Clock += deltaTime;
            DeltaTime = deltaTime;
            MonoBehaviour[] live = Ticking.ToArray();
            foreach (MonoBehaviour b in live)
            {
                if (!b.started && b.isActiveAndEnabled)
                {
                    Lifecycle.Start(b);
                }
            }
            RunPhase(live, b => b.updateCall);
            Coroutine.Tick();
            Guard(Tweens, null);
            RunPhase(live, b => b.lateUpdateCall);
            GUILayout.BeginPass();
            RunPhase(live, b => b.guiCall);
            GUILayout.EndPass();
            List<Object> due = pendingDestroys.FindAll(p => p.Value <= Clock + 1e-6).ConvertAll(p => p.Key);
            pendingDestroys.RemoveAll(p => p.Value <= Clock + 1e-6);
            due.ForEach(DestroyNow);
            Ticking.RemoveAll(b => b.destroyed);
        }

        /// <summary>
        /// Runs frames of step seconds until that much time has passed.
        /// </summary>
        public static void Run(float seconds, float step = 0.05f)
        {
            for (double end = Clock + seconds - 1e-6; Clock < end;)
            {
                Frame(step);
            }
        }

        /// <summary>
        /// Clicks a button: its onClick runs only when it is alive, active in the hierarchy,
        /// enabled and interactable. Returns whether it ran.
        /// </summary>
        public static bool Click(Button button)
        {
            if (!button || !button.isActiveAndEnabled || !button.IsInteractable())
            {
                return false;
            }
            button.onClick.Invoke();
            return true;
        }

        /// <summary>
        /// In the next OnGUI pass, GUILayout.Button(label) returns true once.
        /// </summary>
        public static void ClickGui(string label) => GUILayout.PendingClicks.Add(label);

        /// <summary>
        /// The text screen: one line per visible UI object under UIRoot, then the IMGUI windows.
        /// </summary>
        public static string DrawScreen() => TextScreen.Draw();

        /// <summary>
        /// Destroys every scene object at once and drops coroutines, pending destroys, GUI clicks
        /// and loaded resources; the clock goes on.
        /// </summary>
        public static void Reset()
        {
            SceneObjects.FindAll(go => go.transform.parentTransform is null).ForEach(DestroyNow);
            SceneObjects.Clear();
            Ticking.Clear();
            Coroutine.Running.Clear();
            pendingDestroys.Clear();
            GUILayout.ResetState();
            Resources.ClearCache();
        }

        internal static void ScheduleDestroy(Object obj, float delay) => pendingDestroys.Add(new KeyValuePair<Object, double>(obj, Clock + delay));

        /// <summary>
        /// Destroys an object now: a GameObject with its children and components, calling
        /// OnDestroy on the behaviours that were woken.
        /// </summary>
        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                go.transform.parentTransform?.children.Remove(go.transform);
                go.transform.parentTransform = null;
                List<GameObject> tree = new List<GameObject>();
                Flatten(go, tree);
                foreach (GameObject node in tree)
                {
                    Array.ForEach(node.components.ToArray(), c => OnDestroyed(c));
                }
                foreach (GameObject node in tree)
                {
                    node.components.ForEach(c => c.destroyed = true);
                    node.destroyed = true;
                    SceneObjects.Remove(node);
                }
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            }
            else if (obj is Component c)
            {
                c.gameObjectRef.components.Remove(c);
                OnDestroyed(c);
                c.destroyed = true;
            }
            else
            {
                obj.destroyed = true;
            }
        }

        private static void OnDestroyed(Component c)
        {
            if (c.awoken)
            {
                c.OnDestroyed();
            }
        }

        private static void Flatten(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            go.transform.children.ForEach(child => Flatten(child.gameObject, into));
        }

        private static void RunPhase(MonoBehaviour[] live, Func<MonoBehaviour, Action> pick)
        {
            foreach (MonoBehaviour b in live)
            {
                if (pick(b) != null && b.started && b.isActiveAndEnabled)
                {
                    Guard(pick(b), b);
                }
            }
        }

        private static void Guard(Action call, Object context)
        {
            try
            {
                call?.Invoke();
            }
            catch (Exception e)
            {
                Debug.LogException(e, context);
            }
        }
    }
}

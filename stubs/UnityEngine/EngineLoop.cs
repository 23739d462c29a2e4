// The host's frame call (stands in for Unity's player loop): Tick plays one frame (Time, Start, FixedUpdate, Update,
// coroutines, tweens, LateUpdate, end of frame, destroys); Pause puts the application in the background for a time
// (OnApplicationPause true, then false, as Unity sends it); Reset empties the world between runs of the game.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Game objects, coroutines, timed destroys and next-frame actions sit in static lists that
    /// Tick walks in phase order, and Reset empties them together with the static state of time,
    /// input, prefs, scenes, tweens, store and server.
    /// </summary>
    public static class EngineLoop
    {
        private static readonly List<GameObject> Objects = new List<GameObject>();
        private static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        private static readonly List<(Object target, float time)> Destroys = new List<(Object, float)>();
        private static readonly List<(Action action, int frame)> Later = new List<(Action, int)>();

        public static void Tick(float seconds)
        {
            Time.Advance(seconds);
            Input.BeginFrame();

            foreach (MonoBehaviour b in Behaviours())
            {
                if (!b.started && b.awoken && b.isActiveAndEnabled && !b.isDestroyed)
                {
                    b.started = true;
                    b.Invoke("Start");
                }
            }

            // Unity runs FixedUpdate as many times as the fixed time step fits into the frame,
            // possibly none; here it runs exactly once per Tick, whatever seconds is.
            Call("FixedUpdate");
            Resume(Coroutine.EWait.FixedUpdate);
            foreach (GameObject go in AllGameObjects())
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (c is IEngineTicked ticked && go.activeInHierarchy && !c.isDestroyed)
                        ticked.EngineTick(Time.deltaTime);
                }
            }

            Call("Update");
            Resume(Coroutine.EWait.NextFrame);
            RunLater();
            DG.Tweening.DOTween.ManualUpdate(Time.deltaTime);
            Call("LateUpdate");
            Resume(Coroutine.EWait.EndOfFrame);
            ProcessDestroys();
        }

        public static void Pause(float seconds)
        {
            Call("OnApplicationPause", true);
            Time.Pass(seconds);
            Call("OnApplicationPause", false);
        }

        public static void Reset()
        {
            foreach (GameObject go in Objects.ToArray())
                go.isDestroyed = true;
            Objects.Clear();
            Coroutines.Clear();
            Destroys.Clear();
            Later.Clear();
            Time.Reset();
            Random.InitState(0);
            Application.Reset();
            Input.Reset();
            PlayerPrefs.DeleteAll();
            SceneManagement.SceneManager.Reset();
            DG.Tweening.DOTween.Clear();
            Zenject.ProjectContext.Reset();
            Prime31.Store.Reset();
            Server.GameServer.Reset();
            EventSystems.EventSystem.ResetAll();
        }

        internal static void Register(GameObject go) => Objects.Add(go);

        internal static IEnumerable<GameObject> AllGameObjects() => Objects.Where(o => !o.isDestroyed).ToArray();

        private static IEnumerable<MonoBehaviour> Behaviours()
        {
            foreach (GameObject go in AllGameObjects())
            {
                if (!go.activeInHierarchy)
                    continue;
                foreach (Component c in go.components.ToArray())
                {
                    if (c is MonoBehaviour b)
                        yield return b;
                }
            }
        }

        private static void Call(string message, object argument = null)
        {
            foreach (MonoBehaviour b in Behaviours())
            {
                if (b.started && b.isActiveAndEnabled && !b.isDestroyed)
                    b.Send(message, argument);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine(owner, routine);
            Coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in Coroutines.ToArray())
            {
                if (c.owner == owner)
                    c.Stop();
            }
        }

        private static void Resume(Coroutine.EWait phase)
        {
            foreach (Coroutine c in Coroutines.ToArray())
            {
                if (c.owner == null || !c.owner.gameObject.activeInHierarchy)
                    c.Stop();
                else if (c.CanResume(phase))
                    c.Step();
            }

            Coroutines.RemoveAll(c => c.done);
        }

        internal static void HierarchyActiveChanged(GameObject go, bool active)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour b) || b.isDestroyed || go.activeInHierarchy != active)
                    continue;
                if (active)
                {
                    b.Activate();
                }
                else
                {
                    if (b.awoken && b.enabled)
                        b.Invoke("OnDisable");
                    StopCoroutines(b);
                }
            }

            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf)
                    HierarchyActiveChanged(child.gameObject, active);
            }
        }

        /// <summary>
        /// A queued action runs after Update in the first Tick whose frame count is past the one it
        /// was queued in; one that throws is logged and the rest still run.
        /// </summary>
        internal static void NextFrame(Action action) => Later.Add((action, Time.frameCount));

        private static void RunLater()
        {
            var due = Later.Where(l => l.frame < Time.frameCount).ToList();
            Later.RemoveAll(l => l.frame < Time.frameCount);
            foreach ((Action action, int _) in due)
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        internal static void QueueDestroy(Object target, float time) => Destroys.Add((target, time));

        private static void ProcessDestroys()
        {
            var due = Destroys.Where(d => d.time <= Time.time).ToList();
            Destroys.RemoveAll(d => d.time <= Time.time);
            foreach ((Object target, float _) in due)
            {
                if (!Object.IsNull(target))
                    DestroyNow(target);
            }
        }

        internal static void DestroyNow(Object target)
        {
            if (target is GameObject go)
            {
                bool active = go.activeInHierarchy;
                foreach (Transform child in go.transform.children.ToArray())
                    DestroyNow(child.gameObject);
                go.transform.parent?.children.Remove(go.transform);
                foreach (Component c in go.components.ToArray())
                    DestroyComponent(c, active);
                go.isDestroyed = true;
                Objects.Remove(go);
            }
            else if (target is Component component)
            {
                if (component is Transform)
                {
                    Debug.LogError("Can't destroy Transform component of '" + component.name + "'.");
                    return;
                }

                DestroyComponent(component, component.gameObject.activeInHierarchy);
                component.gameObject.components.Remove(component);
            }
            else
            {
                target.isDestroyed = true;
            }
        }

        private static void DestroyComponent(Component c, bool active)
        {
            if (c is MonoBehaviour b)
            {
                if (active && b.enabled && b.awoken)
                    b.Invoke("OnDisable");
                StopCoroutines(b);
                if (b.awoken)
                    b.Invoke("OnDestroy");
            }

            c.isDestroyed = true;
        }
    }
}

// Stand-in for the Unity engine: the player loop, scene loading and cloning, and the host's controls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    /// <summary>For the host alone: scenes, frames, what a scene file sets, the quit flag and a reset.</summary>
    public static class Engine
    {
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        sealed class Routine
        {
            public Component owner;
            public IEnumerator steps;
            public int frame;
            public double until;
        }

        static readonly Dictionary<string, Action> scenes = new();
        static readonly List<Routine> routines = new();
        internal static readonly List<Transform> roots = new();
        internal static readonly List<GameObject> doomed = new();
        internal static string activeScene, pendingScene;
        internal static double now;
        static int frameCount;

        public static bool QuitCalled { get; internal set; }

        public static void Register(string scene, Action build) => scenes[scene] = build;

        /// <summary>Sets a field, private and [SerializeField] ones too, as a scene file would.</summary>
        public static void Set(object target, string field, object value) =>
            Fields(target.GetType()).First(f => f.Name == field).SetValue(target, value);

        /// <summary>Runs one frame lasting realSeconds, scaled by Time.timeScale.</summary>
        public static void Frame(float realSeconds)
        {
            frameCount++;
            Time.deltaTime = realSeconds * Time.timeScale;
            now += Time.deltaTime;
            var live = All(true).SelectMany(g => g.components).OfType<Behaviour>().ToList();
            foreach (var b in live)
                if (Runs(b) && !b.started)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            foreach (var b in live)
                if (Runs(b)) Call(b, "Update");
            foreach (var r in routines.ToList())
            {
                if (r.owner == null || !r.owner.gameObject.activeInHierarchy) routines.Remove(r);
                else if (frameCount > r.frame && now >= r.until && routines.Contains(r)) Step(r);
            }
            if (pendingScene != null)
            {
                activeScene = pendingScene;
                pendingScene = null;
                foreach (var root in roots.Where(t => !t.gameObject.kept).ToList()) Kill(root.gameObject);
                scenes[activeScene]();
            }
            foreach (var g in doomed.ToList()) Kill(g);
            doomed.Clear();
            Input.EndFrame();
        }

        public static void Reset()
        {
            foreach (var root in roots.ToList()) Kill(root.gameObject);
            scenes.Clear();
            routines.Clear();
            doomed.Clear();
            activeScene = pendingScene = null;
            now = frameCount = 0;
            Time.deltaTime = 0;
            Time.timeScale = 1;
            Time.fixedDeltaTime = 0.02f;
            Input.Reset();
            QuitCalled = false;
        }

        static bool Runs(Behaviour b) => b.enabled && !b.destroyed && b.gameObject.activeInHierarchy;

        /// <summary>
        /// Found by name with no parameters: a Start or other message written as an IEnumerator is
        /// called but its result is dropped, where Unity would run it as a coroutine.
        /// </summary>
        internal static void Call(Behaviour b, string method) =>
            b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(b, null);

        internal static IEnumerable<GameObject> All(bool activeOnly) =>
            roots.ToList().SelectMany(t => Tree(t.gameObject, activeOnly));

        internal static IEnumerable<GameObject> Tree(GameObject g, bool activeOnly)
        {
            if (activeOnly && !g.activeSelf) yield break;
            yield return g;
            foreach (var child in g.transform.children.ToList())
                foreach (var d in Tree(child.gameObject, activeOnly)) yield return d;
        }

        /// <summary>The fields a clone copies: everything a script declares but [NonSerialized].</summary>
        static IEnumerable<FieldInfo> Fields(Type t)
        {
            // Takes private fields without [SerializeField] as well, so a clone copies them, where
            // Unity's Instantiate copies only the fields its serializer keeps, the public and
            // [SerializeField] ones.
            for (; t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(Members))
                    if (!f.IsDefined(typeof(NonSerializedAttribute))) yield return f;
        }

        internal static void Attach(GameObject g, Component c)
        {
            c.gameObject = g;
            g.components.Add(c);
            // Unity's serializer leaves no serialized list null.
            foreach (var f in Fields(c.GetType()))
                if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>) && f.GetValue(c) == null
                    && (f.IsPublic || f.IsDefined(typeof(SerializeField))))
                    f.SetValue(c, Activator.CreateInstance(f.FieldType));
        }

        /// <summary>Awake for every behaviour now active in the hierarchy that has not had it.</summary>
        internal static void Wake(GameObject g)
        {
            if (!g.activeInHierarchy) return;
            foreach (var b in Tree(g, true).SelectMany(o => o.components).OfType<Behaviour>().ToList())
                if (!b.awoken)
                {
                    b.awoken = true;
                    Call(b, "Awake");
                }
        }

        static void Kill(GameObject g)
        {
            foreach (var o in Tree(g, false).ToList())
            {
                o.destroyed = true;
                foreach (var c in o.components) c.destroyed = true;
            }
            (g.transform.parent?.children ?? roots).Remove(g.transform);
        }

        internal static void Run(Component owner, IEnumerator steps) => Step(new Routine { owner = owner, steps = steps });

        internal static void Stop(Component owner) => routines.RemoveAll(r => r.owner == owner);

        static void Step(Routine r)
        {
            if (!r.steps.MoveNext())
            {
                routines.Remove(r);
                return;
            }
            r.frame = frameCount;
            // Only WaitForSeconds delays; any other yielded value, a nested IEnumerator or
            // WaitForEndOfFrame included, waits one frame, unlike Unity, which runs a nested
            // coroutine to its end first.
            r.until = r.steps.Current is WaitForSeconds w ? now + w.seconds : 0;
            if (!routines.Contains(r)) routines.Add(r);
        }

        /// <summary>Clones the tree of original, pointing references into it at their clones.</summary>
        internal static Object Clone(Object original, Transform parent)
        {
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var source = original as GameObject ?? ((Component)original).gameObject;
            var copy = Copy(source, parent, map);
            copy.name = source.name + "(Clone)";
            foreach (var pair in map.Where(p => p.Key is Component).ToList())
                foreach (var f in Fields(pair.Key.GetType()))
                    f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), map));
            Wake(copy);
            return (Object)map[original];
        }

        static GameObject Copy(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            var g = new GameObject(source.name) { activeSelf = source.activeSelf };
            g.transform.Move(parent);
            map[source] = g;
            map[source.transform] = g.transform;
            foreach (var c in source.components.Skip(1))
            {
                var clone = (Component)Activator.CreateInstance(c.GetType());
                Attach(g, clone);
                map[c] = clone;
            }
            foreach (var child in source.transform.children) Copy(child.gameObject, g.transform, map);
            return g;
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            if (value == null) return null;
            if (map.TryGetValue(value, out var clone)) return clone;
            if (value is UnityEventBase e) return e.Clone(target => map.GetValueOrDefault(target, target));
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list) copy.Add(Remap(item, map));
                return copy;
            }
            return value;
        }
    }
}

// Stand-in for the Unity player: the part of the engine that the host program (example/) and the
// tests drive. It keeps the live objects, sends the messages by name (Awake, OnEnable, Start,
// Update, LateUpdate, FixedUpdate, OnGUI, trigger messages), runs coroutines, Invoke timers,
// tweens and deferred destruction, and loads the scenes that the host registers. Not a Unity API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FIXED_STEP = 0.02f;

        private class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator e;
            public object wait;
            public float resumeAt;
            public int lastFrame;
            public bool done;
        }

        private class Timer
        {
            public MonoBehaviour owner;
            public string method;
            public float at;
        }

        private static readonly List<GameObject> _objects = new List<GameObject>();
        private static readonly List<Component> _live = new List<Component>();
        private static readonly List<Component> _pending = new List<Component>();
        private static readonly List<Routine> _routines = new List<Routine>();
        private static readonly List<Timer> _timers = new List<Timer>();
        private static readonly List<Object> _toDestroy = new List<Object>();
        private static readonly Dictionary<int, Action> _scenes = new Dictionary<int, Action>();
        private static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();
        private static int _loading;
        private static int _assetDepth;
        private static int _sceneToLoad = -1;
        private static float _fixedTime;

        /// <summary>
        /// Exceptions thrown by the game's messages. As in Unity, they are logged and the frame
        /// goes on; the host and the tests read them here.
        /// </summary>
        public static readonly List<Exception> exceptions = new List<Exception>();

        internal static bool buildingAssets => _assetDepth > 0;

        /// <summary>
        /// Builds an asset, such as a prefab: what the builder creates is never awakened and gets
        /// no messages; Instantiate makes live copies of it.
        /// </summary>
        public static T BuildAsset<T>(Func<T> build)
        {
            _assetDepth++;
            try { return build(); }
            finally { _assetDepth--; }
        }

        public static void RegisterScene(int index, Action build)
        {
            _scenes[index] = build;
        }

        /// <summary>
        /// Destroys every object, timer, coroutine and tween and puts time, input and the
        /// plug-ins' state back to their start, so that a test starts from nothing.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject go in _objects.ToArray()) DestroyNow(go);
            _objects.Clear();
            _live.Clear();
            _pending.Clear();
            _routines.Clear();
            _timers.Clear();
            _toDestroy.Clear();
            _scenes.Clear();
            exceptions.Clear();
            _sceneToLoad = -1;
            _loading = 0;
            _fixedTime = 0;
            Time.Reset();
            Input.Reset();
            Application.Reset();
            Resources.Reset();
            Physics2D.Reset();
            DG.Tweening.DOTween.KillAll();
            Rewired.ReInput.Reset();
        }

        public static void LoadScene(int index)
        {
            foreach (GameObject go in _objects.ToArray())
            {
                if (go.transform.parent == null && !go._dontDestroyOnLoad) DestroyNow(go);
            }
            _loading++;
            try { _scenes[index](); }
            finally { _loading--; }
            List<Component> pending = new List<Component>(_pending);
            _pending.Clear();
            foreach (Component c in pending)
            {
                if (!c._engineDestroyed && c.gameObject.activeInHierarchy) Awaken(c);
            }
        }

        internal static void LoadSceneAtFrameEnd(int index)
        {
            _sceneToLoad = index;
        }

        /// <summary>
        /// One frame: fixed steps (FixedUpdate, physics, triggers, WaitForFixedUpdate), Start and
        /// Update, coroutines, Invoke timers, tweens, LateUpdate, OnGUI, then the scene load asked
        /// for and the destruction queued during the frame.
        /// </summary>
        public static void Frame(float deltaTime = 1f / 60f)
        {
            Input.BeginFrame();
            Time.BeginFrame(deltaTime);

            _fixedTime += Time.deltaTime;
            while (_fixedTime >= FIXED_STEP - 1e-6f)
            {
                _fixedTime -= FIXED_STEP;
                float frameDelta = Time.deltaTime;
                Time.deltaTime = FIXED_STEP;
                SendAll("FixedUpdate");
                Physics2D.Step(FIXED_STEP);
                ResumeRoutines(true);
                Time.deltaTime = frameDelta;
            }

            foreach (Component c in _live.ToArray())
            {
                if (c is MonoBehaviour mb && IsRunning(mb) && !mb._started)
                {
                    mb._started = true;
                    Send(mb, "Start");
                }
                if (c is MonoBehaviour running && IsRunning(running)) Send(running, "Update");
            }

            ResumeRoutines(false);
            FireTimers();
            DG.Tweening.DOTween.Update(Time.deltaTime, Time.unscaledDeltaTime);
            SendAll("LateUpdate");
            // OnGUI is sent once per frame in this stub, whereas Unity calls it once for each GUI
            // event, at least a layout pass and a repaint pass every frame.
            SendAll("OnGUI");

            if (_sceneToLoad >= 0)
            {
                int scene = _sceneToLoad;
                _sceneToLoad = -1;
                LoadScene(scene);
            }

            foreach (Object o in _toDestroy.ToArray()) DestroyNow(o);
            _toDestroy.Clear();
        }

        private static bool IsRunning(MonoBehaviour mb) => !mb._engineDestroyed && mb._awake && mb.enabled && mb.gameObject.activeInHierarchy;

        private static void SendAll(string message)
        {
            foreach (Component c in _live.ToArray())
            {
                if (c is MonoBehaviour mb && IsRunning(mb)) Send(mb, message);
            }
        }

        /// <summary>
        /// Calls the named message on the most derived class that declares it, private ones and
        /// those declared on base classes included. Returns whether there was one.
        /// </summary>
        internal static bool Send(MonoBehaviour mb, string message, params object[] args)
        {
            MethodInfo m = FindMethod(mb.GetType(), message, args.Length);
            if (m == null) return false;
            try
            {
                m.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
            }
            return true;
        }

        internal static void Report(Exception e)
        {
            exceptions.Add(e);
            Debug.Log(e.ToString());
        }

        private static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            if (_methods.TryGetValue((type, name), out MethodInfo found)) return found;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(flags))
                {
                    if (m.Name == name && m.GetParameters().Length == argCount)
                    {
                        found = m;
                        break;
                    }
                }
                if (found != null) break;
            }
            _methods[(type, name)] = found;
            return found;
        }

        internal static void AddObject(GameObject go)
        {
            _objects.Add(go);
        }

        internal static void ComponentAdded(Component c)
        {
            if (c.gameObject._isAsset) return;
            _live.Add(c);
            if (_loading > 0) _pending.Add(c);
            else if (c.gameObject.activeInHierarchy) Awaken(c);
        }

        private static void Awaken(Component c)
        {
            if (c is MonoBehaviour mb && !mb._awake)
            {
                mb._awake = true;
                Send(mb, "Awake");
                if (mb.enabled && !mb._engineDestroyed && mb.gameObject.activeInHierarchy) Send(mb, "OnEnable");
            }
        }

        internal static void ActiveChanged(GameObject go, bool was)
        {
            if (go._isAsset || go._engineDestroyed) return;
            bool now = go.activeInHierarchy;
            if (was == now || _loading > 0) return;
            if (now) Activate(go);
            else Deactivate(go);
        }

        private static void Activate(GameObject go)
        {
            if (!go.activeSelf) return;
            foreach (Component c in go._components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb._engineDestroyed || !go.activeInHierarchy) continue;
                if (!mb._awake) Awaken(mb);
                else if (mb.enabled) Send(mb, "OnEnable");
            }
            foreach (Transform child in go.transform) Activate(child.gameObject);
        }

        /// <summary>
        /// Deactivating here only drops the coroutines of the object and its children; Unity also
        /// sends OnDisable to each enabled behaviour, which is never sent here.
        /// </summary>
        private static void Deactivate(GameObject go)
        {
            foreach (Component c in go._components)
            {
                if (c is MonoBehaviour mb) _routines.RemoveAll(r => r.owner == mb);
            }
            foreach (Transform child in go.transform) Deactivate(child.gameObject);
        }

        internal static void QueueDestroy(Object o)
        {
            if (!ReferenceEquals(o, null) && !_toDestroy.Contains(o)) _toDestroy.Add(o);
        }

        /// <summary>
        /// Destroying sends no OnDisable or OnDestroy in this stub, whereas Unity sends both to
        /// awakened behaviours that are destroyed.
        /// </summary>
        private static void DestroyNow(Object o)
        {
            if (o._engineDestroyed) return;
            if (o is GameObject go)
            {
                if (go._isAsset) return;
                go.transform.DetachSilently();
                DestroyTree(go);
            }
            else if (o is Component c)
            {
                c.gameObject._components.Remove(c);
                Forget(c);
            }
        }

        private static void DestroyTree(GameObject go)
        {
            go._engineDestroyed = true;
            _objects.Remove(go);
            foreach (Component c in go._components) Forget(c);
            foreach (Transform child in go.transform) DestroyTree(child.gameObject);
        }

        private static void Forget(Component c)
        {
            c._engineDestroyed = true;
            _live.Remove(c);
            _pending.Remove(c);
            _routines.RemoveAll(r => r.owner == c);
            _timers.RemoveAll(t => t.owner == c);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator e)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.Log("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Routine r = new Routine { owner = owner, e = e, lastFrame = Time.frameCount };
            _routines.Add(r);
            Step(r);
            return new Coroutine(e);
        }

        internal static void StopCoroutine(MonoBehaviour owner, IEnumerator e)
        {
            foreach (Routine r in _routines)
            {
                if (r.owner == owner && r.e == e) r.done = true;
            }
            _routines.RemoveAll(r => r.done);
        }

        private static void Step(Routine r)
        {
            bool more;
            try
            {
                more = r.e.MoveNext();
            }
            catch (Exception ex)
            {
                Report(ex);
                more = false;
            }
            if (!more)
            {
                r.done = true;
                _routines.Remove(r);
                return;
            }
            r.wait = r.e.Current;
            if (r.wait is WaitForSeconds w) r.resumeAt = Time.time + w.seconds;
        }

        private static void ResumeRoutines(bool fixedStep)
        {
            foreach (Routine r in _routines.ToArray())
            {
                if (r.done || r.owner._engineDestroyed) continue;
                bool ready;
                if (fixedStep) ready = r.wait is WaitForFixedUpdate;
                else if (r.wait is WaitForFixedUpdate) ready = false;
                else if (r.wait is WaitForSeconds) ready = Time.time >= r.resumeAt - 1e-6f;
                else ready = r.lastFrame < Time.frameCount;
                if (!ready) continue;
                r.lastFrame = Time.frameCount;
                Step(r);
            }
        }

        internal static void Invoke(MonoBehaviour owner, string method, float time)
        {
            _timers.Add(new Timer { owner = owner, method = method, at = Time.time + time });
        }

        private static void FireTimers()
        {
            foreach (Timer t in _timers.ToArray())
            {
                if (Time.time < t.at - 1e-6f || t.owner._engineDestroyed) continue;
                _timers.Remove(t);
                if (!Send(t.owner, t.method)) Debug.Log("Trying to Invoke method: " + t.owner.GetType().Name + "." + t.method + " couldn't be called.");
            }
        }

        /// <summary>
        /// The live behaviours of a type, in creation order; physics reads colliders and bodies
        /// through this.
        /// </summary>
        internal static List<T> Live<T>() where T : Component
        {
            List<T> list = new List<T>();
            foreach (Component c in _live)
            {
                if (c is T t && !c._engineDestroyed) list.Add(t);
            }
            return list;
        }

        internal static GameObject Copy(GameObject source)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            List<(Component from, Component to)> pairs = new List<(Component, Component)>();
            GameObject copy = CopyTree(source, null, map, pairs);
            foreach ((Component from, Component to) in pairs) CopyFields(from, to, map);
            List<Component> added = new List<Component>();
            foreach ((Component from, Component to) in pairs)
            {
                if (!(to is Transform)) added.Add(to);
            }
            if (!copy._isAsset)
            {
                foreach (Component c in added) _live.Add(c);
                if (_loading > 0) _pending.AddRange(added);
                else
                {
                    foreach (Component c in added)
                    {
                        if (!c._engineDestroyed && c.gameObject.activeInHierarchy) Awaken(c);
                    }
                }
            }
            return copy;
        }

        private static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            GameObject go = new GameObject(source.name);
            go.tag = source.tag;
            go.layer = source.layer;
            go.SetActiveSilently(source.activeSelf);
            if (parent != null) go.transform.SetParentSilently(parent);
            map[source] = go;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            map[source.transform] = go.transform;
            foreach (Component c in source._components)
            {
                if (c is Transform) continue;
                Component to = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(to);
                map[c] = to;
                pairs.Add((c, to));
            }
            foreach (Transform child in source.transform) CopyTree(child.gameObject, go.transform, map, pairs);
            return go;
        }

        /// <summary>
        /// Copies what Unity serializes: public and [SerializeField] fields of plain values,
        /// strings, enums, the engine's structs, object references (pointed at the copies when
        /// they lie inside the tree) and lists or arrays of these, each list copied anew. The
        /// stand-ins' components keep their state in plain fields, all of which are copied.
        /// </summary>
        private static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour fb) ((Behaviour)to).enabled = fb.enabled;
            for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool serialized = f.IsPublic || f.GetCustomAttribute<SerializeField>() != null || IsStandIn(t);
                    if (!serialized) continue;
                    object value = f.GetValue(from);
                    if (TryCopyValue(value, f.FieldType, map, out object copied)) f.SetValue(to, copied);
                }
            }
        }

        private static bool IsStandIn(Type t) => (t.Namespace ?? "").StartsWith("UnityEngine") || t.Name.StartsWith("tk2d") || t.Name == "GoogleAnalyticsV3";

        private static bool TryCopyValue(object value, Type type, Dictionary<Object, Object> map, out object copied)
        {
            copied = value;
            if (value == null) return !type.IsInterface && !typeof(Delegate).IsAssignableFrom(type);
            if (value is Object o)
            {
                copied = map.TryGetValue(o, out Object inside) ? inside : o;
                return true;
            }
            Type vt = value.GetType();
            // Any struct is copied here, whereas Unity's Instantiate copies fields of custom
            // struct types only when the struct is marked Serializable.
            if (vt.IsPrimitive || vt.IsEnum || value is string || vt.IsValueType) return true;
            if (value is Array array)
            {
                Array a = Array.CreateInstance(vt.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    TryCopyValue(array.GetValue(i), vt.GetElementType(), map, out object e);
                    a.SetValue(e, i);
                }
                copied = a;
                return true;
            }
            if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(vt);
                Type element = vt.GetGenericArguments()[0];
                foreach (object item in (IList)value)
                {
                    TryCopyValue(item, element, map, out object e);
                    list.Add(e);
                }
                copied = list;
                return true;
            }
            // Other objects, such as instances of plain Serializable classes, are not copied here,
            // so the copy keeps what its own constructor set; Unity copies the fields of
            // Serializable classes by value.
            return false;
        }
    }
}

// Stand-in for the Unity player's internals: the scene's objects, messages by name, activation, coroutines,
// Invoke, Destroy, Instantiate (serialized-field copy) and the frame loop that UnityEngine.Headless.Player drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

#pragma warning disable SYSLIB0050 // NotSerialized / Serializable flags: Unity's serialization rules, not formatters

namespace UnityEngine
{
    internal static class Engine
    {
        internal class InvokeEntry
        {
            public MonoBehaviour target;
            public string method;
            public float due;
        }

        // Scene objects (not templates, not destroyed) in creation order.
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<Action> later = new List<Action>();
        static int s_Tick;

        const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        // Removes by reference (Unity objects' Equals makes destroyed ones equal).
        internal static void RemoveRef<T>(List<T> list, T item) where T : class
        {
            int i = list.FindIndex(x => ReferenceEquals(x, item));
            if (i >= 0) list.RemoveAt(i);
        }

        // ---- hierarchy and lookups

        internal static List<GameObject> HierarchyOrder()
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject go in objects.ToArray())
                if ((object)go.m_Transform.m_Parent == null) AddTree(go, list);
            return list;
        }

        static void AddTree(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform child in go.m_Transform.m_Children)
                AddTree(child.m_GameObject, list);
        }

        // "a/b/c" matches an object c whose parent is b whose parent is a; a leading "/" anchors a at a root.
        internal static bool PathMatches(GameObject go, string path)
        {
            bool rooted = path.StartsWith("/");
            string[] parts = path.Trim('/').Split('/');
            Transform t = go.m_Transform;
            for (int i = parts.Length - 1; i >= 0; i--)
            {
                if ((object)t == null || t.m_GameObject.m_Name != parts[i]) return false;
                t = t.m_Parent;
            }
            return !rooted || (object)t == null;
        }

        // Active scene objects (GameObjects or components) of the type, in hierarchy order.
        internal static IEnumerable<Object> FindObjects(Type type)
        {
            foreach (GameObject go in HierarchyOrder())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (Component c in go.m_Components.ToArray())
                    if (type.IsInstanceOfType(c) && !c.m_Destroyed) yield return c;
            }
        }

        internal static RectTransform MakeRectTransform(GameObject go)
        {
            if (go.m_Transform is RectTransform rt) return rt;
            Transform old = go.m_Transform;
            rt = new RectTransform();
            rt.m_GameObject = go;
            rt.m_LocalPosition = old.m_LocalPosition;
            rt.m_LocalRotation = old.m_LocalRotation;
            rt.m_LocalScale = old.m_LocalScale;
            rt.m_Parent = old.m_Parent;
            if ((object)old.m_Parent != null) old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = rt;
            rt.m_Children = old.m_Children;
            foreach (Transform child in rt.m_Children) child.m_Parent = rt;
            go.m_Components[go.m_Components.IndexOf(old)] = rt;
            go.m_Transform = rt;
            old.m_Destroyed = true;
            return rt;
        }

        // ---- messages

        static readonly Dictionary<(Type, string, Type), MethodInfo> s_Methods = new Dictionary<(Type, string, Type), MethodInfo>();

        // The most derived method of that name (private ones too) taking no argument,
        // or one argument of argType's kind when argType is given.
        static MethodInfo FindMethod(Type type, string name, Type argType)
        {
            var key = (type, name, argType);
            if (s_Methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type k = type; k != null && k != typeof(MonoBehaviour) && k != typeof(ScriptableObject); k = k.BaseType)
            {
                MethodInfo zero = null, one = null;
                foreach (MethodInfo m in k.GetMethods(Declared))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 0) zero = zero ?? m;
                    else if (ps.Length == 1 && argType != null && (ps[0].ParameterType.IsAssignableFrom(argType)
                        || (argType == typeof(object) && !ps[0].ParameterType.IsValueType))) one = one ?? m;
                }
                found = one ?? zero;
                if (found != null) break;
            }
            s_Methods[key] = found;
            return found;
        }

        static void Call(object target, MethodInfo m, object arg)
        {
            object result;
            try
            {
                result = m.Invoke(target, m.GetParameters().Length == 1 ? new[] { arg } : null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return;
            }
            if (result is IEnumerator routine && target is MonoBehaviour mb) StartCoroutine(mb, routine);
        }

        // A Unity message to one MonoBehaviour; false when it has no such method.
        internal static bool Send(Component c, string name)
        {
            if (!(c is MonoBehaviour)) return false;
            MethodInfo m = FindMethod(c.GetType(), name, null);
            if (m == null) return false;
            Call(c, m, null);
            return true;
        }

        internal static bool Send(Component c, string name, object arg)
        {
            if (!(c is MonoBehaviour)) return false;
            MethodInfo m = FindMethod(c.GetType(), name, arg == null ? typeof(object) : arg.GetType());
            if (m == null) return false;
            Call(c, m, arg);
            return true;
        }

        internal static void SendToObject(ScriptableObject so, string name)
        {
            MethodInfo m = FindMethod(so.GetType(), name, null);
            if (m != null) Call(so, m, null);
        }

        internal static void SendMessage(GameObject go, string name, object arg, bool hasArg)
        {
            if (!go.IsLive) return;
            bool received = false;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c.m_Destroyed) continue;
                received |= hasArg ? Send(c, name, arg) : Send(c, name);
            }
            if (!received) Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        // The message to every enabled MonoBehaviour on a live object (Start-ed ones only when started is set).
        internal static void Broadcast(string name, bool started)
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (go.m_Destroyed || !go.IsLive) continue;
                List<Component> list = go.m_Components;
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i] is MonoBehaviour mb && mb.m_EnabledCalled && !mb.m_Destroyed && (!started || mb.m_Started))
                        Send(mb, name);
                }
            }
        }

        internal static void BroadcastArg(string name, object arg)
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (go.m_Destroyed || !go.IsLive) continue;
                foreach (Component c in go.m_Components.ToArray())
                    if (c is MonoBehaviour mb && mb.m_EnabledCalled && !mb.m_Destroyed) Send(mb, name, arg);
            }
        }

        static void StartNew()
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (go.m_Destroyed || !go.IsLive) continue;
                foreach (Component c in go.m_Components.ToArray())
                {
                    if (c is MonoBehaviour mb && mb.m_EnabledCalled && !mb.m_Started && !mb.m_Destroyed && go.IsLive)
                    {
                        mb.m_Started = true;
                        Send(mb, "Start");
                    }
                }
            }
        }

        // ---- activation

        internal static void ActivateTree(GameObject go)
        {
            if (!go.IsLive) return;
            foreach (Component c in go.m_Components.ToArray()) ActivateComponent(c);
            foreach (Transform child in go.m_Transform.m_Children.ToArray()) ActivateTree(child.m_GameObject);
        }

        // Awake once, then OnEnable when enabled.
        internal static void ActivateComponent(Component c)
        {
            GameObject go = c.m_GameObject;
            if (c.m_Destroyed || !go.IsLive) return;
            if (!c.m_Awoken)
            {
                c.m_Awoken = true;
                Send(c, "Awake");
            }
            if (c is Behaviour b && b.m_Enabled && !b.m_EnabledCalled && !b.m_Destroyed && go.IsLive)
            {
                b.m_EnabledCalled = true;
                Send(c, "OnEnable");
            }
        }

        internal static void DisableComponent(Behaviour b)
        {
            if (!b.m_EnabledCalled) return;
            b.m_EnabledCalled = false;
            Send(b, "OnDisable");
        }

        // OnDisable for the enabled components of the tree; its coroutines stop.
        internal static void DeactivateTree(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c is Behaviour b) DisableComponent(b);
                if (c is MonoBehaviour mb) StopCoroutines(mb);
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray()) DeactivateTree(child.m_GameObject);
        }

        // ---- destroy

        internal static void Destroy(Object obj, bool immediate)
        {
            if (Object.IsNull(obj)) return;
            if (obj is GameObject go && go.m_IsAsset)
            {
                Debug.LogError("Destroying assets is not permitted to avoid data loss.");
                return;
            }
            if (immediate) DestroyNow(obj);
            else if (!pendingDestroy.Exists(x => ReferenceEquals(x, obj))) pendingDestroy.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed) return;
            if (obj is GameObject go) DestroyGameObject(go, true);
            else if (obj is Transform) Debug.LogError("Can't destroy Transform component of '" + obj.name + "'.");
            else if (obj is Component c)
            {
                if (c is Behaviour b && c.m_GameObject.IsLive) DisableComponent(b);
                if (c.m_Awoken) Send(c, "OnDestroy");
                c.m_Destroyed = true;
                RemoveRef(c.m_GameObject.m_Components, c);
                if (c is MonoBehaviour mb) Forget(mb);
            }
            else obj.m_Destroyed = true;
        }

        internal static void DestroyGameObject(GameObject go, bool messages)
        {
            if (go.m_Destroyed) return;
            if (messages)
            {
                if (go.IsLive) DeactivateTree(go);
                SendOnDestroy(go);
                if (go.m_Destroyed) return;
            }
            Transform t = go.m_Transform;
            if ((object)t.m_Parent != null) RemoveRef(t.m_Parent.m_Children, t);
            t.m_Parent = null;
            MarkDestroyed(go);
        }

        static void SendOnDestroy(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
                if (c.m_Awoken && !c.m_Destroyed) Send(c, "OnDestroy");
            foreach (Transform child in go.m_Transform.m_Children.ToArray()) SendOnDestroy(child.m_GameObject);
        }

        static void MarkDestroyed(GameObject go)
        {
            go.m_Destroyed = true;
            RemoveRef(objects, go);
            foreach (Component c in go.m_Components)
            {
                c.m_Destroyed = true;
                if (c is MonoBehaviour mb) Forget(mb);
            }
            foreach (Transform child in go.m_Transform.m_Children) MarkDestroyed(child.m_GameObject);
        }

        static void Forget(MonoBehaviour mb)
        {
            StopCoroutines(mb);
            invokes.RemoveAll(e => ReferenceEquals(e.target, mb));
        }

        // ---- instantiate

        internal static Object Instantiate(Object original, Transform parent, bool worldStays, bool hasPose, Vector3 pos, Quaternion rot)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject;
            if ((object)src == null && original is Component comp) src = comp.m_GameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            if ((object)src == null)
            {
                Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, map, 0);
                copy.m_Name = original.m_Name + "(Clone)";
                return copy;
            }
            GameObject root = CopyTree(src, map);
            foreach (var pair in map)
                if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map, 0);
            root.m_Name = src.m_Name + "(Clone)";
            Transform rt = root.m_Transform, st = src.m_Transform;
            if (hasPose)
            {
                rt.SetParentRaw(parent);
                rt.position = pos;
                rt.rotation = rot;
            }
            else if ((object)parent != null && !worldStays)
            {
                rt.SetParentRaw(parent);
            }
            else
            {
                Vector3 wp = st.position, ws = st.lossyScale;
                Quaternion wr = st.rotation;
                rt.SetParentRaw(parent);
                rt.position = wp;
                rt.rotation = wr;
                Vector3 ps = (object)parent == null ? Vector3.one : parent.lossyScale;
                rt.m_LocalScale = new Vector3(ws.x / (ps.x == 0 ? 1 : ps.x), ws.y / (ps.y == 0 ? 1 : ps.y), ws.z / (ps.z == 0 ? 1 : ps.z));
            }
            ActivateTree(root);
            return original is GameObject ? root : map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject dst = new GameObject(src.m_Name, false, src.m_Transform.GetType());
            dst.m_ActiveSelf = src.m_ActiveSelf;
            dst.m_Tag = src.m_Tag;
            map[src] = dst;
            map[src.m_Transform] = dst.m_Transform;
            foreach (Component sc in src.m_Components)
            {
                if (sc is Transform || sc.m_Destroyed) continue;
                Component dc = (Component)Activator.CreateInstance(sc.GetType(), true);
                dc.m_GameObject = dst;
                dst.m_Components.Add(dc);
                map[sc] = dc;
            }
            foreach (Transform child in src.m_Transform.m_Children)
                CopyTree(child.m_GameObject, map).m_Transform.SetParentRaw(dst.m_Transform);
            return dst;
        }

        static readonly Dictionary<Type, List<FieldInfo>> s_Fields = new Dictionary<Type, List<FieldInfo>>();

        // Unity's serialized fields: public or [SerializeField], not [NonSerialized], of a serializable type;
        // the stand-in's own engine types keep their whole state in (non-public) fields.
        internal static List<FieldInfo> SerializedFields(Type type)
        {
            if (s_Fields.TryGetValue(type, out List<FieldInfo> list)) return list;
            list = new List<FieldInfo>();
            for (Type k = type; k != null && k != typeof(Object) && k != typeof(object); k = k.BaseType)
            {
                bool engine = k.Namespace != null && k.Namespace.StartsWith("UnityEngine");
                foreach (FieldInfo f in k.GetFields(Declared))
                {
                    if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || f.IsInitOnly || f.IsLiteral) continue;
                    if (!engine && !f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                    if (!IsSerializable(f.FieldType)) continue;
                    list.Add(f);
                }
            }
            s_Fields[type] = list;
            return list;
        }

        static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            // An event is copied with its persistent calls; the listeners code added are not.
            if (typeof(Events.UnityEventBase).IsAssignableFrom(t)) return !t.IsAbstract;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsElement(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsElement(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract || t.IsPointer) return false;
            if (t.Namespace != null && t.Namespace.StartsWith("System")) return false;
            return (t.Attributes & TypeAttributes.Serializable) != 0;
        }

        static bool IsElement(Type t)
        {
            return !t.IsArray && !(t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) && IsSerializable(t);
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in SerializedFields(src.GetType()))
                f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
        }

        // Objects of the copied tree become their copies; lists and [Serializable] classes are copied deeply.
        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            Type t = v.GetType();
            if (t.IsValueType || v is string) return v;
            if (v is Array a)
            {
                Array r = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) r.SetValue(CopyValue(a.GetValue(i), map, depth), i);
                return r;
            }
            if (v is IList list)
            {
                IList r = (IList)Activator.CreateInstance(t);
                foreach (object item in list) r.Add(CopyValue(item, map, depth));
                return r;
            }
            if (depth >= 10) return null;
            object copy = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
            CopyFields(v, copy, map, depth + 1);
            return copy;
        }

        // ---- coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.m_GameObject.IsLive)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { m_Owner = owner, m_Root = routine };
            c.m_Stack.Push(routine);
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (Coroutine c in coroutines)
                if (ReferenceEquals(c.m_Owner, mb)) c.m_Done = true;
        }

        // Runs the routine to its next yield; a yielded IEnumerator runs nested.
        static void Advance(Coroutine c)
        {
            while (!c.m_Done)
            {
                IEnumerator top = c.m_Stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    c.m_Done = true;
                    return;
                }
                if (c.m_Done) return;
                if (!moved)
                {
                    c.m_Stack.Pop();
                    if (c.m_Stack.Count == 0) c.m_Done = true;
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested)
                {
                    c.m_Stack.Push(nested);
                    continue;
                }
                c.m_Wait = y;
                c.m_YieldFrame = Time.s_FrameCount;
                c.m_YieldTick = s_Tick;
                if (y is WaitForSeconds w) c.m_Until = (float)Time.s_Time + w.m_Seconds;
                return;
            }
        }

        const int PhaseUpdate = 0, PhaseFixed = 1, PhaseEndOfFrame = 2;

        static void ResumeCoroutines(int phase)
        {
            int phaseTick = ++s_Tick;
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.m_Done) continue;
                if (c.m_Owner.m_Destroyed || !c.m_Owner.m_GameObject.IsLive)
                {
                    c.m_Done = true;
                    continue;
                }
                if (c.m_YieldTick < phaseTick && Ready(c, phase)) Advance(c);
            }
            coroutines.RemoveAll(c => c.m_Done);
        }

        static bool Ready(Coroutine c, int phase)
        {
            object w = c.m_Wait;
            if (w is WaitForFixedUpdate) return phase == PhaseFixed;
            if (w is WaitForEndOfFrame) return phase == PhaseEndOfFrame;
            if (phase != PhaseUpdate) return false;
            if (w is Coroutine other) return other.m_Done;
            if (w is AsyncOperation op) return op.m_IsDone;
            if (Time.s_FrameCount <= c.m_YieldFrame) return false;
            if (w is WaitForSeconds) return Time.s_Time >= c.m_Until;
            return true;
        }

        static void RunInvokes()
        {
            foreach (InvokeEntry e in invokes.ToArray())
            {
                if (!invokes.Contains(e)) continue;
                if (e.target.m_Destroyed)
                {
                    invokes.Remove(e);
                    continue;
                }
                if (Time.s_Time < e.due) continue;
                invokes.Remove(e);
                MethodInfo m = FindMethod(e.target.GetType(), e.method, null);
                if (m == null) Debug.LogError("Trying to Invoke method: " + e.target.GetType().Name + "." + e.method + " couldn't be called.");
                else Call(e.target, m, null);
            }
        }

        // ---- the frame

        internal static void Step()
        {
            Action[] actions;
            lock (later)
            {
                actions = later.ToArray();
                later.Clear();
            }
            foreach (Action a in actions)
            {
                try { a(); }
                catch (Exception e) { Debug.LogException(e); }
            }

            Time.NextFrame();
            StartNew();
            float fixedStep = Time.s_FixedDeltaTime;
            while (fixedStep > 0 && Time.s_FixedAccumulator >= fixedStep - 1e-7)
            {
                Time.s_FixedAccumulator -= fixedStep;
                Time.s_InFixedStep = true;
                Broadcast("FixedUpdate", true);
                Physics2DWorld.Step(fixedStep);
                ResumeCoroutines(PhaseFixed);
                Time.s_InFixedStep = false;
            }
            StartNew();
            Broadcast("Update", true);
            ResumeCoroutines(PhaseUpdate);
            RunInvokes();
            Broadcast("LateUpdate", true);
            // Nothing is rendered before these end-of-frame coroutines resume, unlike Unity, which
            // renders cameras and GUI between LateUpdate and WaitForEndOfFrame.
            ResumeCoroutines(PhaseEndOfFrame);
            while (pendingDestroy.Count > 0)
            {
                Object[] list = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object o in list) DestroyNow(o);
            }
            SceneManagement.SceneManager.FinishLoads();
            Input.Clear();
        }

        // Forgets every object without messages, and all pending work.
        internal static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) MarkDestroyed(go);
            objects.Clear();
            coroutines.Clear();
            invokes.Clear();
            pendingDestroy.Clear();
            lock (later) later.Clear();
            Physics2DWorld.Reset();
        }
    }
}

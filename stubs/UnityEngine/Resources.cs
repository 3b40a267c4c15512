// Stand-in for UnityEngine.Resources: loads Assets/Resources (root settable through Player.ResourcesRoot) in the
// plain formats of DESIGN.md: text files give a TextAsset, `.asset` a ScriptableObject, `.prefab` a GameObject
// template; art types give blank placeholders. The same path gives the same object.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public sealed class Resources
    {
        internal static string s_Root = "Assets/Resources";
        /// <summary>
        /// Unity also imports other text formats, such as .xml, .yaml and .html, as TextAsset; this
        /// stub finds a text resource only with one of these extensions.
        /// </summary>
        static readonly string[] TextExtensions = { ".txt", ".json", ".csv", ".ini", ".bytes" };
        static readonly Dictionary<string, Object> s_Files = new Dictionary<string, Object>();
        static readonly Dictionary<string, Object> s_Placeholders = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        // A prefab loaded as a component type gives that component of its root; a missing file gives null.
        public static Object Load(string path, Type systemTypeInstance)
        {
            Type type = systemTypeInstance;
            // In Unity a Sprite or AudioClip that has no asset at the path gives null; this stub
            // never looks for a file for these two types. It returns a blank object named after
            // the last path segment, cached per type and path, so even a path with no file gives
            // the same non-null object.
            if (type == typeof(Sprite) || type == typeof(AudioClip)) return Placeholder(path, type);
            Object o = LoadFile(path, type);
            if (o == null) return null;
            if (type.IsInstanceOfType(o)) return o;
            if (o is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            return null;
        }

        static Object Placeholder(string path, Type type)
        {
            string key = type.Name + ":" + path;
            if (!s_Placeholders.TryGetValue(key, out Object o))
            {
                o = (Object)Activator.CreateInstance(type, true);
                o.m_Name = LastSegment(path);
                s_Placeholders[key] = o;
            }
            return o;
        }

        static string LastSegment(string path)
        {
            return path.Substring(path.LastIndexOf('/') + 1);
        }

        static Object LoadFile(string path, Type type)
        {
            string basePath = Path.Combine(Path.GetFullPath(s_Root), path);
            List<string> exts = new List<string>();
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)) exts.Add(".prefab");
            else if (typeof(ScriptableObject).IsAssignableFrom(type)) exts.Add(".asset");
            else if (typeof(TextAsset).IsAssignableFrom(type)) exts.AddRange(TextExtensions);
            else
            {
                exts.Add(".asset");
                exts.Add(".prefab");
                exts.AddRange(TextExtensions);
            }
            foreach (string ext in exts)
            {
                string file = basePath + ext;
                if (s_Files.TryGetValue(file, out Object cached)) return cached;
                if (!File.Exists(file)) continue;
                string name = LastSegment(path);
                if (ext == ".asset") return AssetFormats.ReadAsset(file, name, s_Files);
                if (ext == ".prefab") return AssetFormats.ReadPrefab(file, name, s_Files);
                TextAsset text = new TextAsset { m_Bytes = File.ReadAllBytes(file) };
                text.m_Name = name;
                s_Files[file] = text;
                return text;
            }
            return null;
        }

        internal static void Reset()
        {
            s_Files.Clear();
            s_Placeholders.Clear();
        }
    }

    // The `.asset` and `.prefab` text formats (DESIGN.md "Data formats").
    internal static class AssetFormats
    {
        const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();

        // First line the class name; then `field = value` lines. OnEnable runs once the fields are set.
        internal static ScriptableObject ReadAsset(string file, string name, Dictionary<string, Object> cache)
        {
            string[] lines = File.ReadAllLines(file);
            int i = 0;
            while (i < lines.Length && lines[i].Trim().Length == 0) i++;
            Type type = FindType(lines[i].Trim(), typeof(ScriptableObject), file);
            ScriptableObject so = ScriptableObject.CreateInstance(type);
            so.m_Name = name;
            cache[file] = so;
            for (i++; i < lines.Length; i++)
            {
                string line = lines[i].Trim();
                if (line.Length == 0) continue;
                int eq = line.IndexOf('=');
                if (eq < 0) throw new FormatException(file + ": expected `field = value`: " + line);
                SetMember(so, line.Substring(0, eq).Trim(), line.Substring(eq + 1).Trim(), null, file);
            }
            Engine.SendToObject(so, "OnEnable");
            return so;
        }

        // One object a line, two spaces of indent a level: `Name: Component, Component #tag !inactive`;
        // `Component.member = value` lines at the child level set that object's component members.
        internal static GameObject ReadPrefab(string file, string name, Dictionary<string, Object> cache)
        {
            List<GameObject> stack = new List<GameObject>();
            List<(GameObject go, int lineNo, string comp, string member, string value)> sets = new List<(GameObject, int, string, string, string)>();
            GameObject root = null;
            string[] lines = File.ReadAllLines(file);
            for (int n = 0; n < lines.Length; n++)
            {
                string raw = lines[n].TrimEnd();
                string text = raw.TrimStart();
                if (text.Length == 0) continue;
                int level = (raw.Length - text.Length) / 2;
                string where = file + ":" + (n + 1);
                if (IsMemberLine(text))
                {
                    if (level == 0 || level > stack.Count) throw new FormatException(where + ": a member line belongs under an object");
                    int dot = text.IndexOf('.'), eq = text.IndexOf('=');
                    sets.Add((stack[level - 1], n + 1, text.Substring(0, dot), text.Substring(dot + 1, eq - dot - 1).Trim(), text.Substring(eq + 1).Trim()));
                    continue;
                }
                if (level > stack.Count || (level == 0 && root != null)) throw new FormatException(where + ": bad indent");
                GameObject go = ReadObjectLine(text, where);
                if (level == 0) root = go;
                else go.m_Transform.SetParentRaw(stack[level - 1].m_Transform);
                stack.RemoveRange(level, stack.Count - level);
                stack.Add(go);
            }
            if (root == null) throw new FormatException(file + ": empty prefab");
            cache[file] = root;
            foreach (var s in sets)
            {
                string where = file + ":" + s.lineNo;
                object target = FindComponent(s.go, s.comp);
                if (target == null) throw new FormatException(where + ": " + s.go.m_Name + " has no " + s.comp);
                SetMember(target, s.member, s.value, (v, t) => Local(root, v, t, where), where);
            }
            return root;
        }

        static readonly System.Text.RegularExpressions.Regex MemberLine =
            new System.Text.RegularExpressions.Regex(@"^[A-Za-z_][A-Za-z0-9_]*\.[A-Za-z_][A-Za-z0-9_]*\s*=");

        static bool IsMemberLine(string text)
        {
            return MemberLine.IsMatch(text);
        }

        static GameObject ReadObjectLine(string text, string where)
        {
            int colon = text.IndexOf(':');
            string name = (colon < 0 ? text : text.Substring(0, colon)).Trim();
            string rest = colon < 0 ? "" : text.Substring(colon + 1);
            List<string> comps = new List<string>();
            string tag = null;
            bool inactive = false;
            foreach (string token in rest.Replace(',', ' ').Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (token.StartsWith("#")) tag = token.Substring(1);
                else if (token == "!inactive") inactive = true;
                else comps.Add(token);
            }
            Type transformType = comps.Contains("RectTransform") ? typeof(RectTransform) : typeof(Transform);
            GameObject go = new GameObject(name, true, transformType);
            foreach (string comp in comps)
            {
                if (comp == "Transform" || comp == "RectTransform") continue;
                go.AddComponent(FindType(comp, typeof(Component), where));
            }
            if (tag != null) go.m_Tag = tag;
            go.m_ActiveSelf = !inactive;
            return go;
        }

        // By its class name or the name of a class it derives from.
        static Component FindComponent(GameObject go, string typeName)
        {
            foreach (Component c in go.m_Components)
                for (Type t = c.GetType(); t != null; t = t.BaseType)
                    if (t.Name == typeName) return c;
            return null;
        }

        // `.`, `./Child/Path`: an object of the prefab, given as the field's type wants it.
        static object Local(GameObject root, string value, Type type, string where)
        {
            string path = value == "." ? "" : value.Substring(2);
            Transform t = path.Length == 0 ? root.m_Transform : root.m_Transform.Find(path);
            if ((object)t == null) throw new FormatException(where + ": no object " + value);
            if (type.IsAssignableFrom(typeof(GameObject))) return t.m_GameObject;
            if (typeof(Component).IsAssignableFrom(type))
            {
                Component c = t.m_GameObject.GetComponent(type);
                if ((object)c == null) throw new FormatException(where + ": " + value + " has no " + type.Name);
                return c;
            }
            throw new FormatException(where + ": " + value + " given for a " + type.Name);
        }

        // A field (public or not, inherited too), else a property with a setter. An event (Button.onClick)
        // gets the calls `./Path:Component.Method`, separated by `;`.
        static void SetMember(object target, string member, string value, Func<string, Type, object> local, string where)
        {
            for (Type k = target.GetType(); k != null; k = k.BaseType)
            {
                FieldInfo f = k.GetField(member, Declared);
                PropertyInfo e = k.GetProperty(member, Declared);
                if (f == null && e != null && typeof(Events.UnityEventBase).IsAssignableFrom(e.PropertyType))
                {
                    Events.UnityEventBase unityEvent = (Events.UnityEventBase)e.GetValue(target);
                    foreach (string part in value.Split(';'))
                    {
                        string call = part.Trim();
                        int at = call.LastIndexOf(':');
                        GameObject go = (GameObject)local(call.Substring(0, at), typeof(GameObject));
                        string[] method = call.Substring(at + 1).Split('.');
                        Component c = FindComponent(go, method[0]);
                        if (c == null) throw new FormatException(where + ": " + go.m_Name + " has no " + method[0]);
                        unityEvent.m_PersistentCalls.Add(new Events.PersistentCall { m_Target = c, m_MethodName = method[1] });
                    }
                    return;
                }
                if (f != null)
                {
                    f.SetValue(target, Parse(value, f.FieldType, local, where));
                    return;
                }
                PropertyInfo p = k.GetProperty(member, Declared);
                if (p != null && p.SetMethod != null)
                {
                    p.SetValue(target, Parse(value, p.PropertyType, local, where));
                    return;
                }
            }
            throw new FormatException(where + ": " + target.GetType().Name + " has no member " + member);
        }

        static object Parse(string s, Type type, Func<string, Type, object> local, string where)
        {
            s = s.Trim();
            Type element = type.IsArray ? type.GetElementType()
                : type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
            if (element != null)
            {
                string inner = s.StartsWith("[") && s.EndsWith("]") ? s.Substring(1, s.Length - 2).Trim() : s;
                string[] parts = inner.Length == 0 ? new string[0] : inner.Split(';');
                System.Collections.IList list = type.IsArray
                    ? (System.Collections.IList)Array.CreateInstance(element, parts.Length)
                    : (System.Collections.IList)Activator.CreateInstance(type);
                for (int i = 0; i < parts.Length; i++)
                {
                    object v = Parse(parts[i], element, local, where);
                    if (type.IsArray) list[i] = v;
                    else list.Add(v);
                }
                return list;
            }
            if (s.StartsWith("@"))
            {
                Object o = Resources.Load(s.Substring(1).Trim(), type);
                if ((object)o == null) throw new FormatException(where + ": no resource " + s + " of type " + type.Name);
                return o;
            }
            if (s == "." || s.StartsWith("./"))
            {
                if (local == null) throw new FormatException(where + ": " + s + " outside a prefab");
                return local(s, type);
            }
            if (type == typeof(string)) return s;
            if (type == typeof(bool)) return bool.Parse(s);
            if (type.IsEnum) return Enum.Parse(type, s, true);
            if (type.IsPrimitive || type == typeof(decimal)) return Convert.ChangeType(s, type, CultureInfo.InvariantCulture);
            if (type == typeof(Vector2) || type == typeof(Vector3) || type == typeof(Vector4) || type == typeof(Color) || type == typeof(Quaternion))
            {
                string[] parts = s.Split(',');
                float[] f = new float[4];
                for (int i = 0; i < parts.Length && i < 4; i++) f[i] = float.Parse(parts[i].Trim(), CultureInfo.InvariantCulture);
                if (type == typeof(Vector2)) return new Vector2(f[0], f[1]);
                if (type == typeof(Vector3)) return new Vector3(f[0], f[1], f[2]);
                if (type == typeof(Vector4)) return new Vector4(f[0], f[1], f[2], f[3]);
                if (type == typeof(Color)) return new Color(f[0], f[1], f[2], parts.Length > 3 ? f[3] : 1);
                return parts.Length > 3 ? new Quaternion(f[0], f[1], f[2], f[3]) : Quaternion.Euler(f[0], f[1], f[2]);
            }
            throw new FormatException(where + ": cannot read `" + s + "` as " + type.Name);
        }

        // A class by its simple name in the loaded assemblies (the engine, DOTween and the game).
        static Type FindType(string name, Type baseType, string where)
        {
            string key = baseType.Name + ":" + name;
            if (s_Types.TryGetValue(key, out Type found)) return found;
            foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (asm.IsDynamic) continue;
                Type[] types;
                try { types = asm.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types; }
                foreach (Type t in types)
                {
                    if (t == null || t.Name != name || !baseType.IsAssignableFrom(t) || t.IsAbstract) continue;
                    s_Types[key] = t;
                    return t;
                }
            }
            throw new FormatException(where + ": no class " + name);
        }
    }
}

// Stand-in for UnityEngine's AndroidJavaObject / AndroidJavaClass: each call goes to the C# class whose full name
// is the Java class name (a stand-in in stubs/, e.g. the platform plugin); without one, calls return the default.
using System;
using System.Reflection;
using System.Runtime.Loader;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        internal readonly Type m_Type;
        internal object m_Instance;
        readonly object[] m_Args;

        public AndroidJavaObject(string className, params object[] args)
        {
            // A class name with no matching C# type gives null here, and every later call then
            // returns the default, where Unity throws on a missing Java class.
            m_Type = FindType(className);
            m_Args = args ?? new object[0];
        }

        static Type FindType(string className)
        {
            foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                // Only the assemblies loaded beside the engine (a test may load the game twice).
                if (asm.IsDynamic || AssemblyLoadContext.GetLoadContext(asm) != AssemblyLoadContext.GetLoadContext(typeof(AndroidJavaObject).Assembly)) continue;
                Type t = asm.GetType(className.Replace('$', '+'), false);
                if (t != null) return t;
            }
            return null;
        }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            if (m_Type == null) return default(ReturnType);
            // The instance is made at the first instance call here, not in the constructor as
            // Unity does.
            if (m_Instance == null) m_Instance = Activator.CreateInstance(m_Type, m_Args);
            return Result<ReturnType>(Invoke(m_Type, m_Instance, methodName, args, BindingFlags.Instance));
        }

        public void CallStatic(string methodName, params object[] args)
        {
            if (m_Type != null) Invoke(m_Type, null, methodName, args, BindingFlags.Static);
        }

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
        {
            if (m_Type == null) return default(ReturnType);
            return Result<ReturnType>(Invoke(m_Type, null, methodName, args, BindingFlags.Static));
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            if (m_Type == null) return default(FieldType);
            FieldInfo f = m_Type.GetField(fieldName, BindingFlags.Static | BindingFlags.Public);
            if (f != null) return Result<FieldType>(f.GetValue(null));
            PropertyInfo p = m_Type.GetProperty(fieldName, BindingFlags.Static | BindingFlags.Public);
            return p == null ? default(FieldType) : Result<FieldType>(p.GetValue(null));
        }

        // The public method of that name taking as many arguments; none found gives null.
        static object Invoke(Type type, object target, string name, object[] args, BindingFlags kind)
        {
            args = args ?? new object[0];
            foreach (MethodInfo m in type.GetMethods(kind | BindingFlags.Public))
            {
                if (m.Name != name || m.GetParameters().Length != args.Length) continue;
                try { return m.Invoke(target, args); }
                catch (TargetInvocationException e) { throw e.InnerException ?? e; }
            }
            return null;
        }

        static T Result<T>(object value)
        {
            return value is T t ? t : default(T);
        }

        /// <summary>
        /// Does nothing here, whereas Unity's releases the Java reference.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}

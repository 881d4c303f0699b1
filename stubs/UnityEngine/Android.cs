// Stand-in for Unity's Java bridge: AndroidJavaClass/AndroidJavaObject resolve the C# type whose full name is the
// Java class name (the device stand-ins) and call its members by reflection; UnityPlayer answers plugins.
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        /// <summary>
        /// With IgnoreCase, fields and properties here match a name in any case, though method
        /// names must match exactly; Java names are case-sensitive.
        /// </summary>
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance | BindingFlags.IgnoreCase;
        internal readonly Type type;
        internal readonly object instance;

        public AndroidJavaObject(string className, params object[] args)
        {
            type = Resolve(className);
            instance = Activator.CreateInstance(type, Unwrap(args));
        }
        internal AndroidJavaObject(Type type, object instance) { this.type = type; this.instance = instance; }

        internal static Type Resolve(string className)
        {
            var type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(className.Replace('/', '.'))).FirstOrDefault(t => t != null);
            // Unity raises AndroidJavaException for such errors; here it is a plain Exception
            // carrying the Java error text.
            if (type == null) throw new Exception("java.lang.ClassNotFoundException: " + className);
            return type;
        }

        static object[] Unwrap(object[] args) => (args ?? new object[0]).Select(a => a is AndroidJavaObject j ? j.instance : a).ToArray();

        static object Wrap(object value, Type wanted)
        {
            if (wanted == typeof(AndroidJavaObject) || wanted == typeof(AndroidJavaClass)) return value == null ? null : new AndroidJavaObject(value.GetType(), value);
            if (value == null || wanted.IsInstanceOfType(value)) return value;
            return Convert.ChangeType(value, wanted);
        }

        object Invoke(string name, object[] args, bool isStatic)
        {
            var a = Unwrap(args);
            var method = type.GetMethods(Any).FirstOrDefault(m => m.Name == name && m.IsStatic == isStatic && Fits(m.GetParameters(), a))
                ?? throw new Exception("java.lang.NoSuchMethodError: " + type.FullName + "." + name);
            return method.Invoke(isStatic ? null : instance, a);
        }

        static bool Fits(ParameterInfo[] ps, object[] a) =>
            ps.Length == a.Length && ps.Zip(a, (p, v) => v == null ? !p.ParameterType.IsValueType : p.ParameterType.IsInstanceOfType(v)).All(x => x);

        object Read(string name, bool isStatic)
        {
            var target = isStatic ? null : instance;
            var field = type.GetField(name, Any);
            if (field != null) return field.GetValue(target);
            var prop = type.GetProperty(name, Any) ?? throw new Exception("java.lang.NoSuchFieldError: " + type.FullName + "." + name);
            return prop.GetValue(target);
        }

        public void Call(string methodName, params object[] args) => Invoke(methodName, args, false);
        public void CallStatic(string methodName, params object[] args) => Invoke(methodName, args, true);
        public T CallStatic<T>(string methodName, params object[] args) => (T)Wrap(Invoke(methodName, args, true), typeof(T));
        public T GetStatic<T>(string fieldName) => (T)Wrap(Read(fieldName, true), typeof(T));
        /// <summary>
        /// Does nothing here; Unity's Dispose releases the Java reference.
        /// </summary>
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(Resolve(className), null) { }
    }
}

namespace com.unity3d.player
{
    // The activity plugins receive, and the way they answer scripts: a message to a named object.
    public class UnityPlayer
    {
        public static UnityPlayer currentActivity = new UnityPlayer();

        public static void UnitySendMessage(string objectName, string method, string arg)
        {
            var go = UnityEngine.GameObject.Find(objectName);
            if (go == null) UnityEngine.Debug.LogError("UnitySendMessage: object " + objectName + " not found");
            else go.SendMessage(method, arg);
        }
    }
}

// Stand-in for Unity's Java bridge (AndroidJavaObject, AndroidJavaClass, AndroidJNI): a Java class
// is a C# class in stubs/Android whose namespace is the Java package ('$' names a nested class);
// its members are called by name. An unknown class throws, as on a device.
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        const BindingFlags Static = BindingFlags.Public | BindingFlags.Static;
        const BindingFlags Instance = BindingFlags.Public | BindingFlags.Instance;
        readonly Type type;
        readonly object target;

        public AndroidJavaObject(string className, params object[] args)
        {
            type = JavaClass(className);
            target = Activator.CreateInstance(type, Unwrap(args));
        }

        internal AndroidJavaObject(Type type, object target)
        {
            this.type = type;
            this.target = target;
        }

        internal static Type JavaClass(string className)
        {
            Type type = typeof(AndroidJavaObject).Assembly.GetType(className.Replace('$', '+'));
            if (type == null)
                throw new Exception("java.lang.ClassNotFoundException: " + className);
            return type;
        }

        static object[] Unwrap(object[] args)
        {
            return args.Select(a => a is AndroidJavaObject o ? o.target : a).ToArray();
        }

        object Invoke(BindingFlags flags, string member, object[] args)
        {
            return type.InvokeMember(member, flags, null, (flags & BindingFlags.Static) != 0 ? null : target, Unwrap(args));
        }

        static T Wrap<T>(object value)
        {
            if (typeof(T) == typeof(AndroidJavaObject))
                return (T)(object)(value == null ? null : new AndroidJavaObject(value.GetType(), value));
            return (T)value;
        }

        public void Call(string methodName, params object[] args)
        {
            Invoke(Instance | BindingFlags.InvokeMethod, methodName, args);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return Wrap<T>(Invoke(Instance | BindingFlags.InvokeMethod, methodName, args));
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Invoke(Static | BindingFlags.InvokeMethod, methodName, args);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return Wrap<T>(Invoke(Static | BindingFlags.InvokeMethod, methodName, args));
        }

        public T GetStatic<T>(string fieldName)
        {
            return Wrap<T>(Invoke(Static | BindingFlags.GetField, fieldName, new object[0]));
        }

        /// <summary>
        /// Does nothing here; Unity's Dispose frees the JNI reference held for the Java object.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
            : base(JavaClass(className), null)
        {
        }
    }

    public static class AndroidJNI
    {
        /// <summary>
        /// Attaches nothing and returns 0; Unity's call attaches the calling thread to the Java VM.
        /// </summary>
        public static int AttachCurrentThread()
        {
            return 0;
        }
    }
}

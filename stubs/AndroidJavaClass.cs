// Stand-in for Unity's AndroidJavaClass: calls the public static methods of the C# stand-in (in this assembly) whose full name is the Java class name.
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaClass
    {
        private readonly System.Type type;

        public AndroidJavaClass(string className)
        {
            type = typeof(AndroidJavaClass).Assembly.GetType(className);
            if (type == null) throw new System.Exception("java.lang.ClassNotFoundException: " + className);
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Invoke(methodName, args);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return (T)Invoke(methodName, args);
        }

        private object Invoke(string methodName, object[] args)
        {
            args = args ?? new object[0];
            foreach (MethodInfo m in type.GetMethods(BindingFlags.Public | BindingFlags.Static))
            {
                if (m.Name == methodName && m.GetParameters().Length == args.Length) return m.Invoke(null, args);
            }
            throw new System.Exception("java.lang.NoSuchMethodError: " + type.FullName + "." + methodName);
        }
    }
}

// Stand-in for UnityEngine's AndroidJavaObject, AndroidJavaClass and AndroidJavaProxy. There is no Java VM on this
// platform (the Android branches are never reached): objects keep their class name, calls do nothing and return the
// type's default.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        internal readonly string className;

        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        public void Call(string methodName, params object[] args) { }
        public T Call<T>(string methodName, params object[] args) { return default(T); }
        public void CallStatic(string methodName, params object[] args) { }
        public T CallStatic<T>(string methodName, params object[] args) { return default(T); }
        public T GetStatic<T>(string fieldName) { return default(T); }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    public class AndroidJavaProxy
    {
        internal readonly string javaInterface;

        public AndroidJavaProxy(string javaInterface) { this.javaInterface = javaInterface; }
    }
}

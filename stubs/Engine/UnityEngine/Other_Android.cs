// Stand-in for UnityEngine's AndroidJavaObject, AndroidJavaClass and AndroidJavaProxy. There is no Java VM on this
// platform (the Android branches are never reached): objects keep their class name, calls do nothing and return the
// type's default (a Java object asked for is a blank one).
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        internal readonly string className;

        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        public void Call(string methodName, params object[] args) { }
        public T Call<T>(string methodName, params object[] args) { return Result<T>(); }
        public void CallStatic(string methodName, params object[] args) { }
        public T CallStatic<T>(string methodName, params object[] args) { return Result<T>(); }
        public T GetStatic<T>(string fieldName) { return Result<T>(); }

        // A Java object asked for is an object (of no class known here); any other answer is the type's default.
        static T Result<T>() { return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject("java.lang.Object") : default(T); }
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

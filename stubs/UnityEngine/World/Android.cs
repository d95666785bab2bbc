// Stand-in for Unity's Android Java bridge (UnityEngine): AndroidJavaObject, AndroidJavaClass and
// AndroidJavaRunnable compile and can be created, but off Android they hold no Java object or
// plugin, so every call answers failure: Call does nothing or returns the default, Get returns
// the default. Headless.
using System;

namespace UnityEngine
{
    public delegate void AndroidJavaRunnable();

    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args)
        {
            Debug.LogWarning("AndroidJavaObject " + className + ": no Java runtime off Android; every call fails.");
        }

        public void Call(string methodName, params object[] args) { }
        public ReturnType Call<ReturnType>(string methodName, params object[] args) { return default(ReturnType); }
        public FieldType GetStatic<FieldType>(string fieldName) { return default(FieldType); }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}

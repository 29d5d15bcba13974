// Stand-in for Unity's Java bridge (AndroidJavaObject, AndroidJavaClass), written from the game's callers (the sign-in launcher): no Java here, static fields read as nothing, static calls do nothing.
namespace UnityEngine
{
    public class AndroidJavaObject : System.IDisposable
    {
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }
        public T GetStatic<T>(string fieldName) { return default(T); }
        public void CallStatic(string methodName, params object[] args) { }
        public T CallStatic<T>(string methodName, params object[] args) { return default(T); }
    }
}

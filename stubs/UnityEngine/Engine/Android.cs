// Stand-in for Unity's Java bridge (AndroidJavaObject, AndroidJavaClass), written from the game's callers (the sign-in launcher): no Java here, static fields read as nothing, static calls do nothing
// but are kept by name ("class.method": what the game handed the platform, e.g. the Facebook share).
namespace UnityEngine
{
    public class AndroidJavaObject : System.IDisposable
    {
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public static readonly System.Collections.Generic.List<string> Calls = new System.Collections.Generic.List<string>();
        readonly string m_className;
        public AndroidJavaClass(string className) { m_className = className; }
        public T GetStatic<T>(string fieldName) { return default(T); }
        public void CallStatic(string methodName, params object[] args) { lock (Calls) Calls.Add(m_className + "." + methodName); }
        public T CallStatic<T>(string methodName, params object[] args) { return default(T); }
    }
}

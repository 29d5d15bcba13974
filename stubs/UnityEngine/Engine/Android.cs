// Stand-in for Unity's Java bridge (AndroidJavaObject, AndroidJavaClass), written from the game's callers (the sign-in launcher): no Java here, static fields read as nothing, static calls
// are kept by name ("class.method": what the game handed the platform, e.g. the Facebook share). The GF launcher keeps its sign-in: its login module (no platform screen
// here) signs the device's guest in, a binding makes it a member, a logout signs it out; asked whether the account is a guest, it answers so.
namespace UnityEngine
{
    public class AndroidJavaObject : System.IDisposable
    {
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public static readonly System.Collections.Generic.List<string> Calls = new System.Collections.Generic.List<string>();
        const string LAUNCHER = "com.jaldarex.gfutils.Launcher";
        static bool s_guest;
        readonly string m_className;
        public AndroidJavaClass(string className) { m_className = className; }
        public T GetStatic<T>(string fieldName) { return default(T); }
        public void CallStatic(string methodName, params object[] args)
        {
            lock (Calls) Calls.Add(m_className + "." + methodName);
            if (m_className == LAUNCHER && (methodName == "Login" || methodName == "Binding" || methodName == "LogoutAccount")) s_guest = methodName == "Login";
        }
        public T CallStatic<T>(string methodName, params object[] args)
        {
            return m_className == LAUNCHER && methodName == "getAccountGuestOrNot" ? (T)(object)s_guest : default(T);
        }
    }
}

// Stand-in for Unity's Java bridge (AndroidJavaObject, AndroidJavaClass), written from the game's callers (the sign-in launcher): no Java here, static fields read as nothing, static calls
// are kept by name ("class.method": what the game handed the platform, e.g. the Facebook share); a call that the platform answers with a message to the
// game's object (UnitySendMessage) is answered as for a user who goes through with it: the Facebook invite sent. The GF launcher keeps its sign-in: its login
// module (no platform screen here) signs the device's guest in, a binding makes it a member, a logout signs it out; asked whether the account is a guest, it answers so.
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
        // The platform's answers: by call, the object, its method and the argument that the platform sends back.
        static readonly System.Collections.Generic.Dictionary<string, string[]> s_answers = new System.Collections.Generic.Dictionary<string, string[]>
        {
            { "com.jaldarex.gfutils.Launcher.InviteFBFriend", new[] { "GFModule", "CallbackInviteFBFriend", "sent" } },
        };

        public void CallStatic(string methodName, params object[] args)
        {
            string call = m_className + "." + methodName;
            lock (Calls) Calls.Add(call);
            if (m_className == LAUNCHER && (methodName == "Login" || methodName == "Binding" || methodName == "LogoutAccount")) s_guest = methodName == "Login";
            string[] answer;
            GameObject target;
            if (s_answers.TryGetValue(call, out answer) && (target = GameObject.Find(answer[0])) != null) target.SendMessage(answer[1], answer[2]);
        }
        public T CallStatic<T>(string methodName, params object[] args)
        {
            return m_className == LAUNCHER && methodName == "getAccountGuestOrNot" ? (T)(object)s_guest : default(T);
        }
    }
}

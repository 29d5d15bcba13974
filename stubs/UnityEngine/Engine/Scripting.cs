// Stand-in for Unity's ScriptableObject and MissingReferenceException, written from the game's callers: a data asset class (a blank placeholder where no file is held) and the error type.
namespace UnityEngine
{
    public class ScriptableObject : Object { }

    public class MissingReferenceException : System.SystemException
    {
        public MissingReferenceException() { }
        public MissingReferenceException(string message) : base(message) { }
    }
}

// Stand-in for Unity's Ray, written from the game's callers.
namespace UnityEngine
{
    public struct Ray
    {
        Vector3 m_origin, m_direction;

        public Ray(Vector3 origin, Vector3 direction) { m_origin = origin; m_direction = direction.normalized; }

        public Vector3 origin { get { return m_origin; } }
        public Vector3 direction { get { return m_direction; } }

        public override string ToString() { return "Origin: " + m_origin + ", Dir: " + m_direction; }
    }
}

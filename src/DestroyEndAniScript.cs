/*
 * Destroys this object half a second after EndAni is called.
 */
using UnityEngine;

public class DestroyEndAniScript : MonoBehaviour
{
    public void EndAni()
    {
        Destroy(gameObject, 0.5f);
    }
}

/*
 * Base for view components that each subclass sets up in Init.
 */
using UnityEngine;

public abstract class UI2_View : MonoBehaviour
{
	public abstract void Init () ;
}

/*
 * Base for plain widget wrappers that keep a root object and find their parts in Init.
 */
using UnityEngine ;

public abstract class UI2_ViewComplextWidet
{
	public GameObject _root ;
	public abstract void Init () ;
}

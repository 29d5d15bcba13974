/*
 * Init takes a root GameObject and hands back a T built on it.
 */
using UnityEngine;

public interface IF_View<T>
{
	T Init(GameObject root);
}

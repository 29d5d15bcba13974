/*
 * An empty behaviour: Start and Update do nothing.
 */
using UnityEngine;

public class CsRunPlayerMovements : MonoBehaviour
{

    public CsRunPlayerMovements()
    {
    }

    private void Start()
    {

    }
    private void Update()
    {

    }
}

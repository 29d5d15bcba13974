/*
 * Carries a numeric state and error text, starting at zero and null.
 */
using UnityEngine;

public class IEResult
{
    public int state;
    public string errorText;

    public IEResult()
    {
        state = 0;
        errorText = null;
    }
}

/*
 * Pairs a main code and a sub code with an IEnumerator routine, storing all three exactly as
 * passed in public fields.
 */
using System.Collections;

public class InitSocket
{
    public int _mainCode;
    public int _subCode;

    public IEnumerator _initRoutine;

    public InitSocket( int maincode, int subCode, IEnumerator routine )
    {
        _mainCode = maincode;
        _subCode = subCode;

        _initRoutine = routine;
    }
}

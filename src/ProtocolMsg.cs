/// <summary>
/// 서비스 프로토콜 타입에 관한 정의
/// </summary>


public struct ProtocolMsg
{
    public ProtocolMsg(int code, int subCode, byte[] msg)
    {
        _code = code;
        _subCode = subCode;
        _msg = msg;
    }

    /// <summary>
    /// Reads both codes from the message's own header, so msg needs at least six bytes or an index
    /// exception is thrown.
    /// </summary>
    public ProtocolMsg(byte[] msg)
    {
        _msg = msg;
        _code = GetHeader(0, 0, msg);
        _subCode = GetHeader(0, 2, msg);
    }

    /// <summary>
    /// Reads a little-endian 16-bit value from msg at offset start + id * 2. For example, id 2
    /// reads bytes 4 and 5, and bytes 0x34, 0x12 give 0x1234.
    /// </summary>
    static int GetHeader(int start, int id, byte[] msg)
    {
        id *= 2;
        id += start;
        
        return (int)msg[id + 1] << 8 | (int)msg[id];
    }

    public int _code;
    public int _subCode;
    public byte[] _msg;

    public bool IsCompare(int code, int subCode)
    {
        if ( _code == code && _subCode == subCode )
            return true;

        return false;
    }
}

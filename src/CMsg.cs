// The game's packet writer and reader. One buffer for the packet being written (PushStart .. PushStop,
// GetMsg) and one for the packet being read (SetMsg, PopStart, Read*), as the game uses them: a request
// is written whole before it is sent, and a response is read whole inside its callback on the frame loop.
//
// Framing (all little-endian), one packet on the TCP stream:
//   Int32 code | Int32 subCode (REQID, 0 for init requests and alerts) | Int32 body length | body
// The 12-byte header leads so that ProtocolMsg(byte[]) reads code at byte 0 and subCode at byte 4.
// Body values:
//   byte 1 byte; short Int16; int Int32; long Int64; char 1 byte (an ASCII char, '?' beyond);
//   Write(string)/ReadString: Int16 byte count, then UTF-16LE (wide text: nicknames, chat, mail);
//   WriteChar/ReadCharString: Int16 byte count, then UTF-8 (narrow text: ids, passwords, addresses, URLs);
//   WriteChar(char): 1 byte, as Write(char) (a fixed-size id is written char by char);
//   WriteContryCode: 4 bytes, the ASCII country code padded with 0 (char[4]).
// A read past the end of a packet's body gives 0 / "" (and logs once), as a zero-filled struct would.
using System;
using System.Text;
using UnityEngine;

public static class CMsg
{
    public const int HEADER_SIZE = 12;
    const int COUNTRY_CODE_SIZE = 4;

    static byte[] s_send = new byte[1024];
    static int s_sendLength;
    static byte[] s_recv = new byte[0];
    static int s_recvPos;
    static bool s_overrunLogged;

    public static void Init()
    {
        s_sendLength = 0;
        s_recv = new byte[0];
        s_recvPos = 0;
    }

    // ---- writing ----
    public static void PushStart(int code, int subCode)
    {
        s_sendLength = 0;
        PutInt32(code);
        PutInt32(subCode);
        PutInt32(0);
    }

    public static void PushStop()
    {
        int body = s_sendLength - HEADER_SIZE;
        if (body < 0) return;
        s_send[8] = (byte)body; s_send[9] = (byte)(body >> 8); s_send[10] = (byte)(body >> 16); s_send[11] = (byte)(body >> 24);
    }

    public static byte[] GetMsg()
    {
        byte[] msg = new byte[s_sendLength];
        Buffer.BlockCopy(s_send, 0, msg, 0, s_sendLength);
        return msg;
    }

    public static void Write(byte value) { Reserve(1); s_send[s_sendLength++] = value; }
    public static void Write(char value) { Write(value < 128 ? (byte)value : (byte)'?'); }
    public static void Write(short value) { Reserve(2); s_send[s_sendLength++] = (byte)value; s_send[s_sendLength++] = (byte)(value >> 8); }
    public static void Write(int value) { PutInt32(value); }
    public static void Write(long value) { Write((int)value); Write((int)(value >> 32)); }
    public static void Write(string value) { PutText(Encoding.Unicode.GetBytes(value ?? string.Empty)); }
    public static void WriteChar(string value) { PutText(Encoding.UTF8.GetBytes(value ?? string.Empty)); }
    public static void WriteChar(char value) { Write(value); }

    public static void WriteContryCode(string code)
    {
        Reserve(COUNTRY_CODE_SIZE);
        for (int i = 0; i < COUNTRY_CODE_SIZE; i++)
            s_send[s_sendLength++] = (code != null && i < code.Length && i < COUNTRY_CODE_SIZE - 1 && code[i] < 128) ? (byte)code[i] : (byte)0;
    }

    static void PutInt32(int value)
    {
        Reserve(4);
        s_send[s_sendLength++] = (byte)value; s_send[s_sendLength++] = (byte)(value >> 8);
        s_send[s_sendLength++] = (byte)(value >> 16); s_send[s_sendLength++] = (byte)(value >> 24);
    }

    static void PutText(byte[] bytes)
    {
        int count = Math.Min(bytes.Length, short.MaxValue);
        Write((short)count);
        Reserve(count);
        Buffer.BlockCopy(bytes, 0, s_send, s_sendLength, count);
        s_sendLength += count;
    }

    static void Reserve(int count)
    {
        if (s_sendLength + count > s_send.Length) Array.Resize(ref s_send, Math.Max(s_send.Length * 2, s_sendLength + count));
    }

    // ---- reading ----
    public static void SetMsg(byte[] msg)
    {
        s_recv = msg ?? new byte[0];
        s_recvPos = 0;
        s_overrunLogged = false;
    }

    public static void PopStart() { s_recvPos = Math.Min(HEADER_SIZE, s_recv.Length); }

    public static byte ReadByte() { return Take(1) ? s_recv[s_recvPos - 1] : (byte)0; }
    public static short ReadShort() { return (short)ReadUnsigned(2); }
    public static int ReadInt() { return (int)ReadUnsigned(4); }
    public static long ReadLong() { return (long)ReadUnsigned(8); }
    public static string ReadString() { return ReadText(Encoding.Unicode); }
    public static string ReadCharString() { return ReadText(Encoding.UTF8); }

    static ulong ReadUnsigned(int size)
    {
        ulong value = 0;
        for (int i = 0; i < size; i++) value |= (ulong)ReadByte() << (8 * i);
        return value;
    }

    static string ReadText(Encoding encoding)
    {
        int count = (ushort)ReadShort();
        int start = s_recvPos;
        if (!Take(count)) count = Math.Max(0, s_recv.Length - start);
        return encoding.GetString(s_recv, start, count).TrimEnd('\0');
    }

    static bool Take(int count)
    {
        if (s_recvPos + count <= s_recv.Length) { s_recvPos += count; return true; }
        if (!s_overrunLogged)
        {
            s_overrunLogged = true;
            Debug.LogWarning("CMsg: read past the end of packet 0x" + (s_recv.Length >= 4 ? System.Buffers.Binary.BinaryPrimitives.ReadInt32LittleEndian(s_recv).ToString("X4") : "?") + " (" + s_recv.Length + " bytes); reading zeros");
        }
        s_recvPos = s_recv.Length;
        return false;
    }
}

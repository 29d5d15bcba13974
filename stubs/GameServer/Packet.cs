// The client's packet framing (copied from the game's CMsg, which this program does not reference), all little-endian:
//   Int32 code | Int32 subCode (REQID) | Int32 body length | body
// Body values: byte; short Int16; int Int32; long Int64; char 1 byte; string (wide): Int16 byte count + UTF-16LE;
// char string (narrow): Int16 byte count + UTF-8; country code: 4 bytes.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace GameServer
{
    public class PacketReader
    {
        public readonly int Code, SubCode;
        readonly byte[] m_body;
        int m_pos;

        public PacketReader(int code, int subCode, byte[] body) { Code = code; SubCode = subCode; m_body = body; }

        public int Remaining { get { return m_body.Length - m_pos; } }
        public byte ReadByte() { return m_pos < m_body.Length ? m_body[m_pos++] : (byte)0; }
        public short ReadShort() { return (short)(ReadByte() | ReadByte() << 8); }
        public int ReadInt() { return ReadShort() & 0xFFFF | ReadShort() << 16; }
        public long ReadLong() { return (uint)ReadInt() | (long)ReadInt() << 32; }
        public char ReadChar() { return (char)ReadByte(); }
        public string ReadString() { return ReadText(Encoding.Unicode); }
        public string ReadCharString() { return ReadText(Encoding.UTF8); }
        public string ReadContryCode() { string s = Encoding.ASCII.GetString(Take(4)); return s.TrimEnd('\0'); }

        string ReadText(Encoding encoding) { return encoding.GetString(Take((ushort)ReadShort())); }
        byte[] Take(int count)
        {
            count = Math.Max(0, Math.Min(count, Remaining));
            byte[] bytes = new byte[count];
            Buffer.BlockCopy(m_body, m_pos, bytes, 0, count);
            m_pos += count;
            return bytes;
        }
    }

    public class PacketWriter
    {
        readonly List<byte> m_body = new List<byte>();

        public int Length { get { return m_body.Count; } }
        public PacketWriter Write(byte value) { m_body.Add(value); return this; }
        public PacketWriter Write(short value) { m_body.Add((byte)value); m_body.Add((byte)(value >> 8)); return this; }
        public PacketWriter Write(int value) { Write((short)value); return Write((short)(value >> 16)); }
        public PacketWriter Write(long value) { Write((int)value); return Write((int)(value >> 32)); }
        public PacketWriter Write(string value) { return WriteText(Encoding.Unicode.GetBytes(value ?? "")); }
        public PacketWriter WriteChar(string value) { return WriteText(Encoding.UTF8.GetBytes(value ?? "")); }
        public PacketWriter WriteZeros(int count) { for (int i = 0; i < count; i++) m_body.Add(0); return this; }
        PacketWriter WriteText(byte[] bytes) { Write((short)bytes.Length); m_body.AddRange(bytes); return this; }

        public byte[] ToPacket(int code, int subCode)
        {
            byte[] packet = new byte[12 + m_body.Count];
            BinaryPrimitives.WriteInt32LittleEndian(packet.AsSpan(0), code);
            BinaryPrimitives.WriteInt32LittleEndian(packet.AsSpan(4), subCode);
            BinaryPrimitives.WriteInt32LittleEndian(packet.AsSpan(8), m_body.Count);
            m_body.CopyTo(packet, 12);
            return packet;
        }

        // Reads one packet from the stream; null at its end.
        public static PacketReader Read(Stream stream)
        {
            byte[] header = ReadFully(stream, 12);
            if (header == null) return null;
            int length = BinaryPrimitives.ReadInt32LittleEndian(header.AsSpan(8));
            if (length < 0 || length > 16 * 1024 * 1024) throw new InvalidDataException("bad body length " + length);
            byte[] body = ReadFully(stream, length);
            if (body == null) return null;
            return new PacketReader(BinaryPrimitives.ReadInt32LittleEndian(header), BinaryPrimitives.ReadInt32LittleEndian(header.AsSpan(4)), body);
        }

        static byte[] ReadFully(Stream stream, int count)
        {
            byte[] buffer = new byte[count];
            for (int done = 0, n; done < count; done += n)
                if ((n = stream.Read(buffer, done, count - done)) <= 0) return null;
            return buffer;
        }
    }
}

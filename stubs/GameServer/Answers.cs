// What the stand-in answers. Every request (code C, subCode S) gets the packet (C + 1, S): the game's
// client matches an answer to its request by code + 1 and the same subCode (RequestAsync.CheckCompleteProcess),
// and NetWorkProtocol.CommandCode pairs each *_REQ with *_RES = *_REQ + 1.
// A code listed in ByCode writes its own body (the fields that the client's Response method reads);
// any other code is answered with success: the result byte 1 (RESULT.SUCCESS) and then zeros, which the
// client reads as 0, empty strings and empty lists whether it reads the result as a byte, short or int.
// To add an answer: ByCode[0x102] = (request, answer, server) => { answer.Write((byte)1).Write(accountId)...; };
using System;
using System.Collections.Generic;

namespace GameServer
{
    public static class Answers
    {
        public const byte SUCCESS = 1;
        public const int ZERO_FILL = 256;

        public static readonly Dictionary<int, Action<PacketReader, PacketWriter, Server>> ByCode = new Dictionary<int, Action<PacketReader, PacketWriter, Server>>();

        public static byte[] Answer(PacketReader request, Server server)
        {
            PacketWriter answer = new PacketWriter();
            Action<PacketReader, PacketWriter, Server> write;
            if (ByCode.TryGetValue(request.Code, out write)) write(request, answer, server);
            else answer.Write(SUCCESS).WriteZeros(ZERO_FILL);
            return answer.ToPacket(request.Code + 1, request.SubCode);
        }
    }
}

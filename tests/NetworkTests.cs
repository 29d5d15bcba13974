using System;
using System.Collections;
using System.Diagnostics;
using System.Threading;
using UnityEngine;
using Xunit;

// The network layer: CMsg's packets, and a request through NetworkManager to the server stand-in
// (stubs/GameServer, in-process on a free 127.0.0.1 port) whose answer reaches its callback on the frame loop.
public class NetworkTests : IDisposable
{
    const int TEST_CODE = 0x7F00;   // not a game code: the test's own answer
    readonly GameServer.Server m_server = new GameServer.Server(0) { Log = s => { } };

    public void Dispose()
    {
        PlayerLoop.Reset();
        GameServer.Answers.ByCode.Remove(TEST_CODE);
        Environment.SetEnvironmentVariable(NetworkManager.LOGIN_SERVER_SETTING, null);
        m_server.Dispose();
    }

    [Fact]
    public void CMsgReadsBackEveryTypeItWrites()
    {
        CMsg.PushStart(0x102, 77);
        CMsg.Write((byte)200); CMsg.Write((short)-12345); CMsg.Write(-123456789); CMsg.Write(-1234567890123L);
        CMsg.Write("닉네임 nick"); CMsg.WriteChar("127.0.0.1"); CMsg.Write('A'); CMsg.WriteContryCode("KOR"); CMsg.Write(string.Empty);
        CMsg.PushStop();
        byte[] msg = CMsg.GetMsg();
        ProtocolMsg header = new ProtocolMsg(msg);
        Assert.True(header.IsCompare(0x102, 77));
        // The int at byte offset 8 of the header holds the body length, which is the whole message
        // minus HEADER_SIZE.
        Assert.Equal(msg.Length - CMsg.HEADER_SIZE, BitConverter.ToInt32(msg, 8));

        CMsg.SetMsg(msg);
        CMsg.PopStart();
        Assert.Equal(200, CMsg.ReadByte()); Assert.Equal(-12345, CMsg.ReadShort()); Assert.Equal(-123456789, CMsg.ReadInt());
        Assert.Equal(-1234567890123L, CMsg.ReadLong()); Assert.Equal("닉네임 nick", CMsg.ReadString()); Assert.Equal("127.0.0.1", CMsg.ReadCharString());
        // Write('A') takes one byte, so it is read back with ReadByte.
        Assert.Equal((byte)'A', CMsg.ReadByte());
        // WriteContryCode("KOR") comes back as the three letters followed by a zero byte.
        Assert.Equal(new byte[] { (byte)'K', (byte)'O', (byte)'R', 0 }, new[] { CMsg.ReadByte(), CMsg.ReadByte(), CMsg.ReadByte(), CMsg.ReadByte() });
        Assert.Equal(string.Empty, CMsg.ReadString());
        Assert.Equal(0, CMsg.ReadInt());    // past the end: zeros
    }

    class Asker : MonoBehaviour
    {
        /// <summary>
        /// Each field starts at -1 so the test can tell which ones were never filled; defaultResult
        /// is set last and ends the test's wait.
        /// </summary>
        public int result = -1, echoed = -1, callbackThread, defaultResult = -1;
        public string nick;
        IEnumerator Start()
        {
            int reqID = RequestAsync.GetREQID();
            CMsg.PushStart(TEST_CODE, reqID);
            CMsg.Write("낚시왕");
            CMsg.Write(reqID);
            CMsg.PushStop();
            using (RequestAsync req = RequestAsync.SendAsync(SeverType.LOGIN, TEST_CODE, reqID, CMsg.GetMsg(), Response))
            {
                yield return NetworkManager.WaitRequest(req);
                result = req.GetResult();
            }
            // Any other code: success and zeros, read here through NetworkManager.Request.
            int id2 = RequestAsync.GetREQID();
            CMsg.PushStart(0x100, id2);
            CMsg.Write("someone");
            CMsg.PushStop();
            // The answer is success and zeros, so ReadByte gives 1 and ReadInt gives 0, and their
            // sum of 1 goes to defaultResult.
            NetworkManager.Request(RequestAsync.SendAsync(SeverType.LOGIN, 0x100, id2, CMsg.GetMsg(), () => { CMsg.PopStart(); return CMsg.ReadByte() + CMsg.ReadInt(); }),
                r => defaultResult = r);
        }
        int Response()
        {
            // The thread is recorded so the test can check that the callback ran on the frame
            // loop's thread.
            callbackThread = Thread.CurrentThread.ManagedThreadId;
            CMsg.PopStart();
            byte ok = CMsg.ReadByte();
            nick = CMsg.ReadString();
            echoed = CMsg.ReadInt();
            return ok;
        }
    }

    [Fact]
    public void RequestGoesToTheServerStandInAndItsAnswerRunsTheCallbackOnTheFrameLoop()
    {
        RequestAsync.ReqCount = 0;   // no request of an earlier play is still counted as open
        // The answer is the byte 1, then the request's string and int echoed back, in the order
        // Response reads them.
        GameServer.Answers.ByCode[TEST_CODE] = (req, answer, server) => answer.Write((byte)1).Write(req.ReadString()).Write(req.ReadInt());
        Environment.SetEnvironmentVariable(NetworkManager.LOGIN_SERVER_SETTING, "127.0.0.1:" + m_server.Port);
        Asker asker = new GameObject("Asker").AddComponent<Asker>();
        Stopwatch wall = Stopwatch.StartNew();
        // Pumps frames for up to 10 seconds until the second request's result arrives.
        while (asker.defaultResult == -1 && wall.Elapsed.TotalSeconds < 10) { PlayerLoop.Frame(); Thread.Sleep(2); }

        Assert.Equal((int)NetworkManager.eResult.SUCCESS, asker.result);
        Assert.Equal("낚시왕", asker.nick);
        Assert.True(asker.echoed > 0);
        Assert.Equal(Thread.CurrentThread.ManagedThreadId, asker.callbackThread);
        Assert.Equal(1, asker.defaultResult);
        Assert.Equal(NetworkState.READY, NetworkManager.GetSocketInstance(SeverType.LOGIN).State);
        // Both requests have completed, so the open-request count is back at zero.
        Assert.Equal(0, RequestAsync.ReqCount);
    }
}

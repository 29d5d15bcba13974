// The listening part of the stand-in: accepts the client's connections on 127.0.0.1 (one per server
// type that the client uses) and answers each request on its connection, in order.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace GameServer
{
    public class Server : IDisposable
    {
        public const string HOST = "127.0.0.1";
        public readonly int Port;
        public Action<string> Log = Console.WriteLine;

        readonly TcpListener m_listener;
        readonly List<TcpClient> m_clients = new List<TcpClient>();
        volatile bool m_stopped;

        // The connection whose request is being answered (on that connection's thread): a handler keeps it to send alerts.
        [ThreadStatic] static Connection t_current;
        public static Connection Current { get { return t_current; } }

        public Server(int port)
        {
            m_listener = new TcpListener(IPAddress.Loopback, port);
            m_listener.Start();
            Port = ((IPEndPoint)m_listener.LocalEndpoint).Port;
            new Thread(AcceptLoop) { IsBackground = true, Name = "GameServer accept" }.Start();
        }

        void AcceptLoop()
        {
            while (!m_stopped)
            {
                TcpClient client;
                try { client = m_listener.AcceptTcpClient(); }
                catch (Exception) { return; }
                lock (m_clients) m_clients.Add(client);
                new Thread(() => Serve(client)) { IsBackground = true, Name = "GameServer client" }.Start();
            }
        }

        void Serve(TcpClient client)
        {
            try
            {
                client.NoDelay = true;
                NetworkStream stream = client.GetStream();
                t_current = new Connection(stream);
                for (PacketReader request; (request = PacketWriter.Read(stream)) != null; )
                {
                    byte[] answer = Answers.Answer(request, this);
                    t_current.Answer(answer);
                    Log(string.Format("0x{0:X4} / {1} -> 0x{2:X4} ({3} bytes)", request.Code, request.SubCode, request.Code + 1, answer.Length - 12));
                }
            }
            catch (Exception e) when (e is IOException || e is SocketException || e is ObjectDisposedException || e is InvalidDataException) { }
            finally
            {
                if (t_current != null) t_current.Close();
                lock (m_clients) m_clients.Remove(client);
                client.Close();
            }
        }

        public void Dispose()
        {
            m_stopped = true;
            m_listener.Stop();
            lock (m_clients) foreach (TcpClient c in m_clients.ToArray()) c.Close();
        }
    }
}

// Stand-in for the connection to the game server (the server is not rebuilt). What the client
// sends is printed and kept in Link.sent; nothing answers by itself. What the server would send
// is handed in with Deliver (by a test or the host) and read by the client each frame.
using System.Collections.Generic;

namespace GameServer
{
    public static class Link
    {
        public static readonly List<string> sent = new List<string>();
        private static readonly Queue<string> _inbox = new Queue<string>();

        public static void Send(string request)
        {
            System.Console.WriteLine("[game server] <- " + request);
            lock (sent)
            {
                sent.Add(request);
            }
        }

        public static void Deliver(string message)
        {
            lock (_inbox)
            {
                _inbox.Enqueue(message);
            }
        }

        public static bool TryReceive(out string message)
        {
            lock (_inbox)
            {
                message = _inbox.Count > 0 ? _inbox.Dequeue() : null;
                return message != null;
            }
        }
    }
}

// A stand-in for the product's update server; see Server.cs.
using System;
using System.Threading;

namespace UpdateServer
{
    class Program
    {
        static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: UpdateServer.exe PORT RELEASES_FOLDER");
                return 2;
            }
            new Server(int.Parse(args[0]), args[1]).Start();
            Console.WriteLine("serving " + args[1] + " on http://127.0.0.1:" + args[0] + "/");
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}

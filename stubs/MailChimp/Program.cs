// Stand-in for the newsletter's server: runs MailChimpServer on the port given until stopped (Ctrl+C).
using System;
using System.Threading;

namespace MailChimp
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            new MailChimpServer(int.Parse(args[0]));
            Console.WriteLine("Newsletter stand-in on http://127.0.0.1:" + args[0] + "/");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}

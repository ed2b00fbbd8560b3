// The device stand-in's program: starts the phone with the app's Android head and passes it the
// commands read from standard input (see README, "Starting it").
using System;

namespace AndroidDevice
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            return Phone.Run(typeof(BrileBex.Droid.MainActivity).Assembly, args, Console.In, Console.Out, Console.IsInputRedirected);
        }
    }
}

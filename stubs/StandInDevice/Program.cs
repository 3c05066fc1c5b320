/*
 * Stand-in instrument program: StandInDevice <port> <model> <serial> answers as an instrument on
 * that serial port until it is stopped.
 */
using System;
using System.Threading;

namespace StandInDevice
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 3)
            {
                Console.Error.WriteLine("usage: StandInDevice <port> <model> <serial>");
                return 2;
            }

            StandInInstrument instrument = new StandInInstrument(args[0], args[1], args[2]);
            if (!instrument.OpenConnection())
            {
                Console.Error.WriteLine("Cannot open " + args[0]);
                return 1;
            }

            Console.WriteLine("{0} {1} answers on {2}; Ctrl+C stops it.", args[1], args[2], args[0]);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}

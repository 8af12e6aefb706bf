using System;
using System.IO;

namespace BelsaRix
{
    class Program
    {
        static void Main(string[] args)
        {
            if (args.Length == 0)
            {
                return;
            }
            CmdHelper.DataEventHnd += CmdHelper_DataEventHnd;

            var thisDir = AppDomain.CurrentDomain.BaseDirectory;
            var exePath = Path.Combine(thisDir, "build.exe");
            var cmd_string = string.Join(" ",args);
            CmdHelper.ExecuteAsc(exePath, cmd_string, thisDir);
        }

        private static void CmdHelper_DataEventHnd(string arg1, bool arg2)
        {
            if (arg2)
            {
                Console.WriteLine("[Error!]"+arg1);
            }
            else
            {
                Console.WriteLine(arg1??"");
            }
        }
    }
}

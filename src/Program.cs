/*
 * Forwards its own arguments, re-quoted, to build.exe in this program's folder, and prints that
 * program's output lines as they arrive, with standard error lines prefixed by [Error!].
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace BelsaRix
{
    class Program
    {
        static void Main(string[] args)
        {
            // With no arguments nothing is run.
            if (args.Length == 0)
            {
                return;
            }
            CmdHelper.DataEventHnd += CmdHelper_DataEventHnd;

            var thisDir = AppDomain.CurrentDomain.BaseDirectory;
            var exePath = Path.Combine(thisDir, "build.exe");
            // 每个参数加引号：保留其中的空格、引号和结尾的反斜杠
            var cmd_string = string.Join(" ",args.Select(a => "\"" + Regex.Replace(Regex.Replace(a, @"(\\*)""", @"$1$1\"""), @"(\\+)\z", "$1$1") + "\""));
            CmdHelper.ExecuteAsc(exePath, cmd_string, thisDir);
        }

        private static void CmdHelper_DataEventHnd(string data, bool isError)
        {
            if (isError)
            {
                Console.WriteLine("[Error!]"+data);
            }
            else
            {
                // The null sent at end of stream prints as an empty line.
                Console.WriteLine(data??"");
            }
        }
    }
}

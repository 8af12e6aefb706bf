/*
 * Runs the BelsaRix executable from the test output folder with file paths as arguments and checks
 * what it prints, where error lines carry an "[Error!]" prefix.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace BelsaRix.Tests
{
    /// <summary>
    /// Starts the built BelsaRix as users do, with build.exe beside it
    /// </summary>
    public class ProgramTests
    {
        static string Run(params string[] args)
        {
            var info = new ProcessStartInfo(Path.Combine(AppContext.BaseDirectory, "BelsaRix"), args);
            info.RedirectStandardOutput = true;
            using (var p = Process.Start(info))
            {
                // Reading all output before waiting keeps a full pipe from blocking the child,
                // which would otherwise never exit.
                var output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                return output;
            }
        }

        [Fact]
        public void PrintsBuildLinesAndMarksErrors()
        {
            var file = Path.GetTempFileName();
            File.WriteAllText(file, "one\ntwo\n");
            var missing = file + ".missing";
            // The space in this path checks that it reaches the program as one argument.
            var spaced = file + " spaced";
            File.WriteAllText(spaced, "one\n");

            var output = Run(file, missing, spaced);

            Assert.Contains("build: " + file + " (2 lines)", output);
            Assert.Contains("build: " + spaced + " (1 lines)", output);
            Assert.Contains("[Error!]build: " + missing + " not found", output);
        }

        [Fact]
        public void PrintsNothingWithoutArguments()
        {
            Assert.Equal("", Run());
        }
    }
}

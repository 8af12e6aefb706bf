/*
 * Checks that CmdHelper.Execute returns a program's standard output and hands its error output
 * back through an out parameter, and that CmdHelper.CmdExecute does the reverse, each run in a
 * fresh temporary folder. Each test ends by running a command on a worker task under a 30-second
 * limit, so a hang fails with a timeout instead of stalling the run.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace BelsaRix.Tests
{
    /// <summary>
    /// CmdHelper.Execute and CmdHelper.CmdExecute against the stand-ins in stubs/
    /// </summary>
    public class CmdHelperTests
    {
        [Fact]
        public async Task ExecuteReturnsOutputAndHandsBackErrors()
        {
            var dir = Directory.CreateTempSubdirectory().FullName;
            File.WriteAllText(Path.Combine(dir, "a.txt"), "x\n");
            var buildExe = Path.Combine(AppContext.BaseDirectory, "build.exe");

            // a.txt exists in dir with one line and b.txt does not, so exactly one line is
            // expected on each stream.
            var output = CmdHelper.Execute(buildExe, "a.txt b.txt", out var errInfo, dir);

            Assert.Equal("build: a.txt (1 lines)\n", output);
            Assert.Equal("build: b.txt not found\n", errInfo);

            // more output on both streams than a pipe holds
            var many = string.Join(" ", Enumerable.Repeat("a.txt b.txt", 5000));
            // The 5000 pairs give 5000 lines on each stream, and comparing the whole text shows
            // nothing was dropped or reordered.
            output = await Task.Run(() => CmdHelper.Execute(buildExe, many, out errInfo, dir)).WaitAsync(TimeSpan.FromSeconds(30));
            Assert.Equal(string.Concat(Enumerable.Repeat("build: a.txt (1 lines)\n", 5000)), output);
            Assert.Equal(string.Concat(Enumerable.Repeat("build: b.txt not found\n", 5000)), errInfo);
        }

        [Fact]
        public async Task CmdExecuteRunsInTheGivenFolder()
        {
            var dir = Directory.CreateTempSubdirectory().FullName;
            File.WriteAllText(Path.Combine(dir, "note.txt"), "hello");

            // CmdExecute returns the error text and hands standard output out, the opposite order
            // to Execute.
            var errInfo = CmdHelper.CmdExecute("cat note.txt", out var stInfo, dir);
            Assert.Equal("hello", stInfo);
            Assert.Equal("", errInfo);

            errInfo = CmdHelper.CmdExecute("cat gone.txt", out stInfo, dir);
            Assert.Equal("", stInfo);
            Assert.Contains("gone.txt", errInfo);

            // more standard output than a pipe holds
            errInfo = await Task.Run(() => CmdHelper.CmdExecute("seq 100000", out stInfo, dir)).WaitAsync(TimeSpan.FromSeconds(30));
            Assert.Equal("", errInfo);
            // seq prints 1 to 100000 one per line, so matching the last two lines shows the read
            // reached the end.
            Assert.EndsWith("\n99999\n100000\n", stInfo);
        }
    }
}

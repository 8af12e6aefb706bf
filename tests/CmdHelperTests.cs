using System;
using System.IO;
using Xunit;

namespace BelsaRix.Tests
{
    /// <summary>
    /// CmdHelper.Execute and CmdHelper.CmdExecute against the stand-ins in stubs/
    /// </summary>
    public class CmdHelperTests
    {
        [Fact]
        public void ExecuteReturnsOutputAndHandsBackErrors()
        {
            var dir = Directory.CreateTempSubdirectory().FullName;
            File.WriteAllText(Path.Combine(dir, "a.txt"), "x\n");
            var buildExe = Path.Combine(AppContext.BaseDirectory, "build.exe");

            var output = CmdHelper.Execute(buildExe, "a.txt b.txt", out var errInfo, dir);

            Assert.Equal("build: a.txt (1 lines)\n", output);
            Assert.Equal("build: b.txt not found\n", errInfo);
        }

        [Fact]
        public void CmdExecuteRunsInTheGivenFolder()
        {
            var dir = Directory.CreateTempSubdirectory().FullName;
            File.WriteAllText(Path.Combine(dir, "note.txt"), "hello");

            var errInfo = CmdHelper.CmdExecute("cat note.txt", out var stInfo, dir);
            Assert.Equal("hello", stInfo);
            Assert.Equal("", errInfo);

            errInfo = CmdHelper.CmdExecute("cat gone.txt", out stInfo, dir);
            Assert.Equal("", stInfo);
            Assert.Contains("gone.txt", errInfo);
        }
    }
}

/*
 * Runs external programs with redirected, window-less standard streams in one of three ways:
 * streaming each output line as it arrives, collecting all output after exit, or feeding a command
 * line to cmd.exe. The streaming path sends lines through the shared static DataEventHnd event, so
 * each subscriber of that event receives every line, tagged true when it came from standard error.
 * The collecting paths read both streams at the same time before waiting. Each method blocks until
 * the child exits and then closes it.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace BelsaRix
{
    #region >>>[CmdHelper-class]

    /// <summary>
    /// 执行命令行帮助类
    /// </summary>
    internal class CmdHelper
    {
        #region >>>[CmdHelper-Methods]

        /// <summary>
        /// 执行程序:且可以实时输出文本
        /// </summary>
        /// <param name="exefilePath"></param>
        /// <param name="cmdString"></param>
        /// <param name="workingDir"></param>
        /// <param name="dataHandler">第一个参数为收到的数据，第二个参数为error标识位：true为error, false 正常数据</param>
        public static void ExecuteAsc(string exefilePath,string cmdString, string workingDir = null,Action<string,bool> dataHandler = null)
        {
            var p = new System.Diagnostics.Process();
            p.StartInfo.CreateNoWindow = true;
            p.StartInfo.UseShellExecute = false;
            p.StartInfo.RedirectStandardInput = true;
            p.StartInfo.RedirectStandardOutput = true;
            p.StartInfo.RedirectStandardError = true;
            p.StartInfo.FileName = exefilePath;
            p.StartInfo.WorkingDirectory = workingDir;
            p.StartInfo.Arguments = cmdString;
            if (dataHandler != null)
            {
                // The handler is added to the static event rather than to this process, so it
                // stays attached after this method returns.
                DataEventHnd += dataHandler;
            }
            p.OutputDataReceived += P_OutputDataReceived;
            p.ErrorDataReceived += P_ErrorDataReceived;
            var resut = p.Start();
            if (resut)
            { 
                // Asynchronous reading starts only when Start reported a new process; lines then
                // arrive on other threads through the two handlers below, and each stream ends
                // with one call whose data is null.
                p.BeginOutputReadLine();
                p.BeginErrorReadLine();
            }
            // With asynchronous readers attached, the untimed WaitForExit also waits until the
            // redirected output has been handled, so every line is dispatched before Close.
            p.WaitForExit();
            p.Close();
        }
        /// <summary>
        /// 执行程序：非实时输出文本
        /// </summary>
        /// <param name="exefilePath"></param>
        /// <param name="cmdString"></param>
        /// <param name="workingDir"></param>
        /// <returns></returns>
        public static string Execute(string exefilePath,string cmdString, out string errInfo, string workingDir = null)
        {
            var p = new System.Diagnostics.Process();
            p.StartInfo.CreateNoWindow = true;
            p.StartInfo.UseShellExecute = false;
            p.StartInfo.RedirectStandardInput = true;
            p.StartInfo.RedirectStandardOutput = true;
            p.StartInfo.RedirectStandardError = true;
            p.StartInfo.FileName = exefilePath;
            p.StartInfo.WorkingDirectory = workingDir;
            p.StartInfo.Arguments = cmdString;
            p.Start();
            // Both reads start before WaitForExit so that neither pipe fills up and stalls the
            // child while this thread waits.
            var errTask = p.StandardError.ReadToEndAsync();
            var infoTask = p.StandardOutput.ReadToEndAsync();
            p.WaitForExit();
            // Result blocks until each stream reaches end of file.
            errInfo = errTask.Result;
            var info = infoTask.Result;
            p.Close();

            return info;
        }

        /// <summary>
        /// 第一个参数为收到的数据，第二个参数为error标识位：true为error, false 正常数据
        /// </summary>
        public static event System.Action<string,bool> DataEventHnd;
        /// <summary>
        /// The event is copied to a local first, so an unsubscribe on another thread between the
        /// null check and the call cannot leave a null delegate; with no subscribers the line goes
        /// to debug output.
        /// </summary>
        static void P_ErrorDataReceived(object sender, DataReceivedEventArgs e)
        {
            var da = DataEventHnd;
            if (da != null)
            {
                da(e.Data, true);
            }
            else
            {
                Debug.WriteLine(e.Data);
            }
        }

        static void P_OutputDataReceived(object sender, DataReceivedEventArgs e)
        {
            var da = DataEventHnd;
            if (da != null)
            {
                // False marks standard output, matching the true passed for standard error above.
                da(e.Data, false);
            }
            else
            {
                Debug.WriteLine(e.Data);
            }
        }

        /// <summary>
        /// 执行命令行
        /// </summary>
        /// <param name="cmdString">要执行的cmd语句</param>
        /// <param name="stInfo">返回的标准输出</param>
        /// <param name="workingDir">工作目录</param>
        /// <returns>错误信息</returns>
        public static string CmdExecute(string cmdString, out string stInfo, string workingDir = null)
        {
            var p = new Process();
            p.StartInfo.CreateNoWindow = true;
            p.StartInfo.UseShellExecute = false;
            p.StartInfo.RedirectStandardInput = true;
            p.StartInfo.RedirectStandardOutput = true;
            p.StartInfo.RedirectStandardError = true;
            // cmd.exe runs the commands written to its standard input below.
            p.StartInfo.FileName = "cmd.exe";
            p.Start();
            // Directory.Exists is false for null or missing paths, so the cd is skipped and cmd
            // keeps the inherited working directory.
            if (Directory.Exists(workingDir))
            {
                // /d also switches drive, and the quotes keep a path with spaces as one argument.
                p.StandardInput.WriteLine("cd /d \"" + workingDir + "\"");
            }
            // The unconditional &exit makes cmd quit after the command whether or not it
            // succeeded, so its output streams end.
            p.StandardInput.WriteLine(cmdString + "&exit");
            p.StandardInput.AutoFlush = true;
            p.StandardInput.Close();

            // Standard output drains in the background while standard error is read on this
            // thread, so a full output pipe cannot stall cmd.
            var stTask = p.StandardOutput.ReadToEndAsync();
            string errInfo = p.StandardError.ReadToEnd();
            stInfo = stTask.Result;
            p.WaitForExit();
            p.Close();

            return errInfo;
        }
        #endregion
    }

    #endregion
}

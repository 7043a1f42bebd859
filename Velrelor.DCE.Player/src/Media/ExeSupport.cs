using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using Velrelor.DCE.Player.XML.EVTC;

namespace Velrelor.DCE.Player.Media
{
	public class ExeSupport
	{
		private AppOptions _appOptions { get; set; }
		private string ProgramBaseName { get; set; }
		private string ProgramPath { get; set; }
		public int DefaultProgramTimeoutMs { get; set; }
		private StringBuilder _programStderr;

		public ExeSupport(AppOptions appOptions, string programName)
		{
			_appOptions = appOptions;
			ProgramBaseName = programName;
			ProgramPath = Path.Combine(Path.GetDirectoryName(AppDomain.CurrentDomain.BaseDirectory), "SupportFiles", programName);
			DefaultProgramTimeoutMs = 60000;

			_programStderr = new StringBuilder(1024);
		}

		///<summary>
		///Launch the external program
		///</summary>
		///<exception cref="System.Exception"> whenever things didn't go well</exception>
		public void LaunchProgram(string argumentsIn, int timeoutMs = -1)
		{
			// launch a new process for the external program
			if (timeoutMs < 0)
			{
				timeoutMs = DefaultProgramTimeoutMs;
			}

			using (var process = new Process())
			{
				process.StartInfo.RedirectStandardOutput = true;
				process.StartInfo.RedirectStandardError = true;
				process.StartInfo.UseShellExecute = false;
				process.StartInfo.CreateNoWindow = true;
				process.StartInfo.FileName = ProgramPath;
				process.StartInfo.Arguments = argumentsIn;
				process.EnableRaisingEvents = true;
				process.ErrorDataReceived += ProgramStderrDataReceivedEventHandler;
				_programStderr.Clear();

				// run the process as a child process
				process.Start();

				// wait on the async streams to see
				process.BeginErrorReadLine();
				process.BeginOutputReadLine();

				// wait for the process to complete
				if (!process.WaitForExit(timeoutMs))
				{
					// process didn't complete, kill it
					process.Kill();
					throw new Exception(ProgramBaseName + " did not complete after " + timeoutMs + " ms " + _programStderr.ToString());
				}
				// let the async stderr callbacks finish before reading what they wrote
				process.WaitForExit();

				if (process.ExitCode != 0)
				{
					throw new Exception(ProgramBaseName + " Error: " + _programStderr.ToString());
				}
			}
		}

		private void ProgramStderrDataReceivedEventHandler(object sender, DataReceivedEventArgs e)
		{
			_programStderr.AppendLine(e.Data);
		}
	}
}

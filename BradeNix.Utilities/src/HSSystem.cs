/*
 * Reports whether at least one local process with the given name is running.
 */
using System.Diagnostics;

namespace BradeNix.Utilities
{
	/// <summary>
	/// Summary description for HSSystem.
	/// </summary>
	public class HSSystem
	{
		public HSSystem()
		{
		}

        public static bool IsProcessRunning(string procName)
        {
            // Process names are matched without the ".exe" extension.
            Process[] runningProcesses = Process.GetProcessesByName(procName);
            return ((runningProcesses != null) && (runningProcesses.Length > 0));
        }
	}
}

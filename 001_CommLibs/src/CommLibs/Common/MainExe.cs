/*
 * Starts CommMain.exe from the folder given by DllInvoke.GetModulePath. IsSupport must run first,
 * because it sets FilePath; Launch then starts that path and returns false instead of throwing on
 * failure.
 */
using Microsoft.Win32;
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Security.Cryptography;
using System.ServiceProcess;
using System.Text;
using System.Windows;
using System.Windows.Threading;
using CommLibs.Common;
using System.Windows.Forms;
namespace CommLibs.Common
{
	public sealed class MainExe : ILaunch, ISupport
	{
		private const string COMM_MAIN_EXE = "\\CommMain.exe";
		private string filePath;
		public string FilePath
		{
			get
			{
				return this.filePath;
			}
			private set
			{
				this.filePath = value;
			}
		}
		public bool IsSupport()
		{
			bool result = false;
			StringBuilder modulePath = new StringBuilder(1024);
			if (DllInvoke.GetModulePath(modulePath))
			{
				// COMM_MAIN_EXE starts with a backslash, so the module path is joined as if it had
				// no trailing separator.
				this.FilePath = modulePath.ToString() + COMM_MAIN_EXE;
				if (File.Exists(this.FilePath))
				{
					result = true;
				}
			}
			return result;
		}
		public bool Launch()
		{
			bool result = false;
			try
			{
				Process process = Process.Start(this.FilePath);
				// Disposing only frees the Process handle, while the started program keeps
				// running.
				process?.Dispose();
				result = true;
			}
			catch (Exception)
			{
			}
			return result;
		}
	}
}

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace HandyOutliner.IO
{
	/// <summary>
	/// Reads and writes a DjVu document's outline through DjVuLibre's djvused, in DsedSource's
	/// syntax.
	/// </summary>
	internal class DjVuSource : OutlineSource
	{
		public override void ReadOutline(string fileName, OutlineModel model, params object[] args)
		{
			TraceOutput.Info(Res.GetString("S_StartImporting", "DjVu"));
			TraceOutput.Info(Res.GetString("S_FileNamePref") + fileName);
			DsedSource.Parse(Djvused(fileName, "print-outline", false), model.Nodes, PageNumbers(fileName));
			TraceOutput.Info(Res.GetString("S_BookmarksImported"));
		}

		public override void WriteOutline(string fileName, OutlineModel model, params object[] args)
		{
			TraceOutput.Info(Res.GetString("S_StartWriting", "DjVu"));
			TraceOutput.Info(Res.GetString("S_FileNamePref") + fileName);
			string temp = Path.GetTempFileName();
			try
			{
				File.WriteAllText(temp, DsedSource.Format(model.Nodes), new UTF8Encoding(false));
				// djvused runs in the temp folder, so the file name alone needs no quoting there.
				Djvused(fileName, "set-outline " + Path.GetFileName(temp), true);
			}
			finally
			{
				File.Delete(temp);
			}
			TraceOutput.Info(Res.GetString("S_BookmarksWriten"));
		}

		/// <summary>Returns djvused's full path; throws when it is not found.</summary>
		public static string CheckDjvuInstalled()
		{
			string name = PlatformUtils.IsWindowsOS ? "djvused.exe" : "djvused";
			return PlatformUtils.FindFile(name) ?? throw new Exception(Res.GetString("S_DjvuNotInstalled", name));
		}

		/// <summary>
		/// Returns the page numbers by page id and title, from djvused's ls lines such as
		/// "   2 P       40  p2.djvu T=Intro". An id wins over another page's equal title, as in
		/// DjVuLibre.
		/// </summary>
		private static Dictionary<string, int> PageNumbers(string fileName)
		{
			MatchCollection lines = Regex.Matches(Encoding.UTF8.GetString(Djvused(fileName, "ls", false)),
				@"^ *(\d+) P +\d+  (.*?)(?: T=(.*?))?\r?$", RegexOptions.Multiline);
			var pages = new Dictionary<string, int>();
			foreach (int group in new[] { 3, 2 })
				foreach (Match line in lines)
					if (line.Groups[group].Success)
						pages[line.Groups[group].Value] = int.Parse(line.Groups[1].Value);
			return pages;
		}

		/// <summary>Runs djvused -u on the document with one command and returns its output.</summary>
		private static byte[] Djvused(string fileName, string command, bool save)
		{
			var info = new ProcessStartInfo(CheckDjvuInstalled(),
				"-u \"" + Path.GetFullPath(fileName) + "\" -e \"" + command + "\"" + (save ? " -s" : ""))
			{
				UseShellExecute = false,
				CreateNoWindow = true,
				RedirectStandardOutput = true,
				RedirectStandardError = true,
				WorkingDirectory = Path.GetTempPath()
			};
			using (Process process = Process.Start(info))
			{
				// The error text is read alongside, so neither pipe can fill up and stall djvused.
				var error = process.StandardError.ReadToEndAsync();
				var output = new MemoryStream();
				process.StandardOutput.BaseStream.CopyTo(output);
				process.WaitForExit();
				if (process.ExitCode != 0)
				{
					string message = error.Result.Trim();
					throw new Exception(message.Length > 0 ? message : Res.GetString("S_DjvusedFailed", process.ExitCode));
				}
				return output.ToArray();
			}
		}
	}
}

/*
 * Reads a file's version string and last write time once, in the constructor. On any failure it
 * logs the path through App.LogException and rethrows, so no half-filled instance is returned.
 */
using System;
using System.Diagnostics;
using System.IO;
using Brivevex.Shared;

namespace Brivevex.Wpf.Types
{


	public class FileVersionInfo : IVersionInfo
	{
		public string Version { get; private set; }
		public DateTime DateTime { get; private set; }

		public FileVersionInfo(string filePathName)
		{
			try
			{
				var info = System.Diagnostics.FileVersionInfo.GetVersionInfo(filePathName);

				Version = info.FileVersion;

				DateTime = File.GetLastWriteTime(filePathName);
			}
			catch (Exception exception)
			{
				App.LogException(exception, $"Не удалось получить информацию о версии файла по адресу: '{filePathName}'");
				throw;
			}



		}
	}

}

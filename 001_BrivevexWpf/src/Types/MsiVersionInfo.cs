/*
 * Builds on FileVersionInfo; the base constructor reads the file's version and write time.
 */
using System;

namespace Brivevex.Wpf.Types
{
	public class MsiVersionInfo : FileVersionInfo
	{
		public string Version { get; private set; }
		public MsiVersionInfo(string filePathName):base(filePathName)
		{
		}
	}
}

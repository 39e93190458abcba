using System;
using Brivevex.Core.Common;

namespace Brivevex.Wpf.Types
{
	/// <summary>
	/// Результат операции скачивания новой версии, если всё прошло удачно - в <see cref="DownloadedPathName"/> будет путь скачанного файла
	/// </summary>
	public class DownloadNewVersionResult : OperationResult
	{
		public string DownloadedPathName { get; set; }


		/// <summary>
		/// A failure is always reported as UnKnown, and DownloadedPathName stays null.
		/// </summary>
		public DownloadNewVersionResult(Exception exception) : base(exception, OperationResultState.UnKnown)
		{
			
		}

		/// <summary>
		/// Success, with the path of the downloaded file.
		/// </summary>
		public DownloadNewVersionResult(string downloadedPathName) : base(OperationResultState.Success)
		{
			DownloadedPathName = downloadedPathName;
		}
	}
}

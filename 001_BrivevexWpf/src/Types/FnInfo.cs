/*
 * Holds a required KktHostInfo. Each UpdateData call runs an FnStateCommand against that host and
 * stores the response data in LastFnResponse.
 */
using Brivevex.Core;
using Brivevex.Core.Kkt;
using Brivevex.Core.Kkt.Commands;
using Brivevex.Wpf.ViewModel;
using NLog;
using System;

namespace Brivevex.Wpf.Types
{
	public class FnInfo : ViewModelBase
	{
		#region Fields
		private static NLog.ILogger Logger = LogManager.GetLogger(nameof(FnInfo));
		#endregion Fields

		#region Properties

		public KktHostInfo HostInfo { get; private set; }

		public FnStateResponseData LastFnResponse { get; private set; }

		#endregion Properties

		#region C-Tor
		public FnInfo(KktHostInfo kktHostInfo)
		{
			if (kktHostInfo == null) throw new ArgumentNullException(nameof(kktHostInfo));

			HostInfo = kktHostInfo;
		}
		#endregion C-Tor

		#region Methods

		public void UpdateData()
		{
			LastFnResponse = FnStateRequest();
		}

		/// <summary>
		/// Returns null both when the command reports not OK and when it throws (the exception is
		/// logged). In either case the previous LastFnResponse is overwritten with null.
		/// </summary>
		private FnStateResponseData FnStateRequest()
		{
			try
			{
				var result = new FnStateCommand(HostInfo).Execute();

				if (result.IsOK)
				{
					return result.DATA;
				}

				return null;
			}
			catch (Exception exception)
			{
				Logger.Error(exception, $"{nameof(FnStateRequest)} exception");
				return null;
			}
		}
		#endregion Methods
	}
}

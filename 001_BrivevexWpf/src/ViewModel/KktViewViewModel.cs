/*
 * Holds the display state for one selected KKT entry. SetListItem copies the host and KktInfo from
 * a list item and pulls status values from App.Context.SelectedKkt. It then moves the four KktInfo
 * event subscriptions from the previously shown info to the new one. Those events refresh
 * registration, shift, FN fill and last-document fields. The FFD combo box handler, attached in
 * the constructor, mirrors the selected version into FfdVersion and App.Context. Commands open
 * popups or restart the device on a worker task, and Dispose detaches both kinds of handler.
 */
using Brivevex.Core;
using Brivevex.Core.Kkt;
using Brivevex.Core.Kkt.Commands;
using Brivevex.Core.Kkt.ENUMS;
using Brivevex.Wpf.Commands;
using Brivevex.Wpf.Model;
using Brivevex.Wpf.Types;
using Brivevex.Wpf.View.Pages;
using NLog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace Brivevex.Wpf.ViewModel
{
	[DebuggerDisplay("{DebugDisplay()}")]
	public class KktViewViewModel : ViewModelBase, IDisposable
	{

		/// <summary>
		/// Used only by RestartKkt to record failures.
		/// </summary>
		NLog.Logger Logger = LogManager.GetCurrentClassLogger();

		/// <summary>
		/// The KktInfo whose events are currently subscribed. SetListItem and Dispose detach
		/// handlers from it, so it must always name the last info passed to SubscribeInfo(…, true).
		/// </summary>
		KktInfo m_LastKktInfo;


		KktInfo m_SelectedKkt;
		public KktInfo SelectedKkt
		{
			get => m_SelectedKkt;
			set
			{
				if (m_SelectedKkt == value)
				    return;


				m_SelectedKkt = value;
				OnPropertyChanged(nameof(SelectedKkt));
			}
		}

		string m_LastDocNumber;

		public string LastDocNumber
		{
			get => m_LastDocNumber;
			set
			{
				if (m_LastDocNumber == value) return;

				m_LastDocNumber = value;
				OnPropertyChanged(nameof(LastDocNumber));
			}
		}

		DateTime m_LastDocDateTime;

		public DateTime LastDocDateTime
		{
			get => m_LastDocDateTime;
			set
			{
				if (m_LastDocDateTime == value) return;
				m_LastDocDateTime = value;
				OnPropertyChanged(nameof(LastDocDateTime));
			}
		}

		string m_LastDocSumm;

		public string LastDocSumm
		{
			get => m_LastDocSumm;
			set
			{
				if (m_LastDocSumm == value) return;
				m_LastDocSumm = value;
				OnPropertyChanged(nameof(LastDocSumm));
			}
		}

		string m_KktName;

		public string KktName
		{
			get => m_KktName;

			// Unlike the setters guarded by an equality check, this one and most that follow raise
			// PropertyChanged on every assignment, even with the same value.
			set
			{

				m_KktName = value;
				OnPropertyChanged(nameof(KktName));
			}
		}

		string m_Rnm;

		public string Rnm
		{
			get => m_Rnm;
			set
			{
				m_Rnm = value;
				OnPropertyChanged(nameof(Rnm));
			}
		}

		DateTime m_KktTime;

		public DateTime KktTime
		{
			get => m_KktTime;
			set
			{
				m_KktTime = value;
				OnPropertyChanged(nameof(KktTime));
			}
		}

		bool m_KktHightlight;

		public bool KktHightlight
		{
			get => m_KktHightlight;
			set
			{
				m_KktHightlight = value;
				OnPropertyChanged(nameof(KktHightlight));
			}
		}

		LastDocInfo m_LastDocInfo;

		public LastDocInfo LastDocInfo
		{
			get => m_LastDocInfo;
			set
			{
				// HasLastDocInfo follows this value, so assigning null also clears it.
				m_LastDocInfo = value;
				HasLastDocInfo = value != null;
				OnPropertyChanged(nameof(LastDocInfo));
			}
		}


		/// <summary>
		/// -1 is the value UpdateFnInfo assigns when no fill figure can be computed, and the
		/// initial value matches it.
		/// </summary>
		int m_FnLoadedPercent = -1;
		public int FnLoadedPercent
		{
			get => m_FnLoadedPercent;
			set
			{
				m_FnLoadedPercent = value;
				OnPropertyChanged(nameof(FnLoadedPercent));
			}
		}

		bool m_HasFnInfo;

		public bool HasFnInfo
		{
			get => m_HasFnInfo;

			set
			{
				m_HasFnInfo = value;
				OnPropertyChanged(nameof(HasFnInfo));
			}
		}

		bool m_HasLastDocInfo;

		public bool HasLastDocInfo
		{
			get => m_HasLastDocInfo;

			set
			{
				m_HasLastDocInfo = value;
				OnPropertyChanged(nameof(HasLastDocInfo));
			}
		}

		ShiftStatus m_ShiftStatus;

		public ShiftStatus ShiftStatus
		{
			get => m_ShiftStatus;

			set
			{
				m_ShiftStatus = value;
				OnPropertyChanged(nameof(ShiftStatus));
			}
		}

		string m_FnNumber;

		public string FnNumber
		{
			get => m_FnNumber;

			set
			{
				m_FnNumber = value;
				OnPropertyChanged(nameof(FnNumber));
			}
		}

		string m_Zn;

		public string Zn
		{
			get => m_Zn;

			set
			{
				m_Zn = value;
				OnPropertyChanged(nameof(Zn));
			}
		}

		KktFnState m_KktStatus;

		public KktFnState KktStatus
		{
			get => m_KktStatus;

			set
			{
				m_KktStatus = value;
				OnPropertyChanged(nameof(KktStatus));
			}
		}

		FfdVersion m_FfdVersion;

		public FfdVersion FfdVersion
		{
			get => m_FfdVersion;

			set
			{
				m_FfdVersion = value;
				OnPropertyChanged(nameof(FfdVersion));
			}
		}

		string m_KktMac;

		public string KktMac
		{
			get => m_KktMac;

			set
			{
				m_KktMac = value;
				OnPropertyChanged(nameof(KktMac));
			}
		}

		string m_KktVersion;

		public string KktVersion
		{
			get => m_KktVersion;

			set
			{
				m_KktVersion = value;
				OnPropertyChanged(nameof(KktVersion));
			}
		}

		string m_KktIp;

		public string KktIp
		{
			get => m_KktIp;

			set
			{
				if (m_KktIp == value) return;
				m_KktIp = value;
				OnPropertyChanged(nameof(KktIp));
			}
		}

		DateTime? m_FnEndDate;

		public DateTime? FnEndDate
		{
			get => m_FnEndDate;

			set
			{
				m_FnEndDate = value;
				OnPropertyChanged(nameof(FnEndDate));
			}
		}

		bool m_KktHasRnm;

		public bool KktHasRnm
		{
			get => m_KktHasRnm;

			set
			{
				if (m_KktHasRnm == value) return;
				m_KktHasRnm = value;
				OnPropertyChanged(nameof(KktHasRnm));
			}
		}

		bool m_IsRegistred;

		public bool IsRegistred
		{
			get => m_IsRegistred;

			set
			{
				if (m_IsRegistred == value) return;
				m_IsRegistred = value;
				OnPropertyChanged(nameof(IsRegistred));
			}
		}

		bool m_IsReceipt;

		public bool IsReceipt
		{
			get => m_IsReceipt;

			set
			{
				if (m_IsReceipt == value) return;
				m_IsReceipt = value;
				OnPropertyChanged(nameof(IsReceipt));
			}
		}

		bool m_KktIsRebooting=false;

		public bool KktIsRebooting
		{
			get => m_KktIsRebooting;

			set
			{
				if (m_KktIsRebooting == value) return;
				m_KktIsRebooting = value;
				OnPropertyChanged(nameof(KktIsRebooting));
			}
		}

		/// <summary>
		/// Index 0 is v_1_2, and empty input is disallowed, so a selection is expected to exist
		/// from the start.
		/// </summary>
		ComboBoxInputData m_FfdRegisterVersion = new ComboBoxInputData {
			Title = "Выбор версии ФФД",
			ValuesCollection = new ComboBoxBoolParamsCollection {
				new ComboBoxBoolValueParam{
					Title = "ФФД 1.2",
					Value = FfdVersion.v_1_2
					},
				new ComboBoxBoolValueParam{
					Title = "ФФД 1.1",
					Value = FfdVersion.v_1_1
					}							
			},
			SelectedIndex=0,
			AllowEmptyInput=false
		};

		public ComboBoxInputData FfdRegisterVersion
		{
			get => m_FfdRegisterVersion;

			set
			{
				m_FfdRegisterVersion = value;
				OnPropertyChanged(nameof(FfdRegisterVersion));
			}
		}


		public KktViewViewModel()
		{
			InitInputs();
		}

		/// <summary>
		/// The handler is attached before SelectedIndex changes, and the shared context is also
		/// written directly. That way App.Context holds the chosen version whether or not the index
		/// change raises SelectedValue. Calling this again adds a second handler, because += does
		/// not deduplicate.
		/// </summary>
		public void InitInputs()
		{
			SubscribeFfdVersionChanged(m_FfdRegisterVersion, true);
			int ffdVersionSelectedIndex = m_FfdRegisterVersion.FindIndexByValue(FfdVersion.v_1_2);
			if (ffdVersionSelectedIndex >= 0)
			{
				m_FfdRegisterVersion.SelectedIndex = ffdVersionSelectedIndex;
				App.Context.KktViewSelectedFfdVersion = m_FfdRegisterVersion.TryGetSelectedStruct<FfdVersion>().GetValueOrDefault();
			}
		}

		public void SetListItem(KktListItemModel itemModel)
		{
			ClearVM();

			if (itemModel == null)
				return;
			// The port is appended only when both parts are non-empty. For example, Ip X and Port
			// 80 give "X:80"; a null KktHost leaves KktIp null.
			KktHost = itemModel.KktHost;
			KktIp = itemModel.KktHost?.Ip;
			if (!string.IsNullOrEmpty(itemModel.KktHost?.Port.ToString()) && !string.IsNullOrEmpty(KktIp))
				KktIp += $":{itemModel.KktHost?.Port.ToString()}";

			KktName = itemModel?.Info.Name;
			SelectedKkt = itemModel.Info;
			// A null HasRegNumber counts as having no registration number.
			KktHasRnm= itemModel?.Info.HasRegNumber?? false;

			// Register events are rewired only when the item has a read response; an item without
			// one only detaches the previous register's handlers.
			if (itemModel.KktReadResponse != null)
			{
				// The values are read from App.Context.SelectedKkt, not from itemModel, so they
				// match this item only when the context already selects it.
				UpdateKktInfo();

				// Detaching before attaching keeps each handler attached at most once, even when
				// the same info is selected again.
				if (m_LastKktInfo != null)
				{
					SubscribeInfo(m_LastKktInfo, false);
				}

				SubscribeInfo(itemModel?.Info, true);
				m_LastKktInfo = itemModel?.Info;
			}
			else if (m_LastKktInfo != null)
			{
				SubscribeInfo(m_LastKktInfo, false);
				m_LastKktInfo = null;
			}
		}

		private void UpdateKktInfo()
		{
			// Every value falls back to null or default when no response exists; KktTime becomes
			// DateTime.MinValue in that case.
			ReadResponseData statusResp = App.Context.SelectedKkt?.LastResponse;
			KktVersion = statusResp?.FW_VERSION;
			FnNumber = statusResp?.FN_SERIAL;
			KktMac = statusResp?.KKT_MAC;
			Rnm = App.Context?.SelectedKkt?.KktRegNumber;
			Zn = statusResp?.KKT_SERIAL;
			KktStatus = statusResp?.KKT_STATE ?? default(KktFnState);
			KktTime = statusResp != null ? Brivevex.Core.Global.ParseUnixTime(statusResp.KKT_TIME) : DateTime.MinValue; 
			ShiftStatus = statusResp?.SHIFT_STATE?.ParseShiftStatus() ?? default(ShiftStatus);

			var fnStatus = App.Context?.SelectedKkt?.FnStatus;

			// A null FnStatus is checked as default(KktFnState). When the register is not counted
			// as registered, FfdVersion keeps its current value, such as the combo box choice.
			if (CheckRegistred(fnStatus.GetValueOrDefault()))
			{
				FfdVersion = statusResp?.ParseFfdVersion() ?? default(FfdVersion);
			}

			

			UpdateFnInfo();
		}

		/// <summary>
		/// The value is a day count added to the local current time. For example, "30" gives now
		/// plus 30 days, and empty or non-numeric text gives null. The result therefore shifts with
		/// the moment of the call.
		/// </summary>
		DateTime? ParseFnEndDate(string value)
		{
			if (string.IsNullOrEmpty(value))
				return null;

			if (int.TryParse(value, out var days))
			{
				return DateTime.Now.AddDays(days);
			}

			return null;
		}

		/// <summary>
		/// Returns null for empty or non-integer text rather than throwing.
		/// </summary>
		int? ParseDocId(string strDocId)
		{
			if (string.IsNullOrEmpty(strDocId))
				return null;

			if (int.TryParse(strDocId, out var docId))
				return docId;

			return null;
		}

		/// <summary>
		/// Subscribe and unsubscribe calls must be made with the same info instance so that the
		/// four -= calls remove what += added.
		/// </summary>
		void SubscribeInfo(KktInfo info, bool subscribe)
		{
			if (info == null) return;

			if (subscribe)
			{
				info.RegNumberUpdated += Info_RegNumberUpdated;
				info.ShiftStatusChanged += OnShiftStatusChanged;
				info.FnStateUpdated += Info_FnStateUpdated;
				info.NewDocId += Info_NewDocId;
			}
			else
			{
				info.RegNumberUpdated -= Info_RegNumberUpdated;
				info.ShiftStatusChanged -= OnShiftStatusChanged;
				info.FnStateUpdated -= Info_FnStateUpdated;
				info.NewDocId -= Info_NewDocId;
			}
		}

		void SubscribeFfdVersionChanged(ComboBoxInputData ffdVersionInput, bool subscribe)
		{
			if (ffdVersionInput == null) { return; }
			if (subscribe)
			{
				ffdVersionInput.PropertyChanged += M_FfdRegisterVersion_PropertyChanged;
			}
			else
			{
				ffdVersionInput.PropertyChanged -= M_FfdRegisterVersion_PropertyChanged;
			}
		}

		/// <summary>
		/// Only SelectedValue changes are handled. A null SelectedValue, a non-combo sender or a
		/// failed cast is swallowed and leaves FfdVersion and the context unchanged.
		/// </summary>
		private void M_FfdRegisterVersion_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == nameof(ComboBoxInputData.SelectedValue))
			{
				var input = sender as ComboBoxInputData;
				try
				{
					var selectedFfdVersion = (FfdVersion)input.SelectedValue.Value;
					FfdVersion = selectedFfdVersion;
					App.Context.KktViewSelectedFfdVersion = selectedFfdVersion;


				}
				catch { }
			}
		}

		/// <summary>
		/// Fetches the new document first, then recomputes the FN fill from the context.
		/// </summary>
		private void Info_NewDocId(int lastDocId)
		{
			UpdateLastDocInfo(lastDocId);
			UpdateFnInfo();
		}

		private void Info_FnStateUpdated(KktFnState fnState)
		{
			IsRegistred = CheckRegistred(fnState);
			UpdateFnInfo();
		}


		/// <summary>
		/// Re-reads everything from App.Context.SelectedKkt, so it can be called after any change
		/// to refresh FnEndDate, IsRegistred and FnLoadedPercent together.
		/// </summary>
		public void UpdateFnInfo()
		{
			FnInfo fnInfo = App.Context?.SelectedKkt?.FnInfo;
			RegDataResponseData registrationResp = App.Context.SelectedKkt?.RegistrationInfo?.LastRegistrationResponse;
			FnEndDate = ParseFnEndDate(registrationResp?._1213);

			int? lastDocId;

			var fnStatus = App.Context?.SelectedKkt?.FnStatus;
			IsRegistred = CheckRegistred(fnStatus.GetValueOrDefault());
			lastDocId = ParseDocId(fnInfo?.LastFnResponse?.LAST_DOC_ID);
			// Integer division is used. When registered, LAST_DOC_ID "5000" gives 2 and "1200"
			// gives 0. "0", a negative or missing id, or an unregistered state gives -1.
			FnLoadedPercent = IsRegistred ? (lastDocId.HasValue ? (lastDocId.Value > 0 ? lastDocId.Value / 2500 : -1) : -1) : -1;
		}


		/// <summary>
		/// The receipt request runs on the calling thread and its result is read directly. Any
		/// exception is swallowed. When the response is not OK, the previous document fields stay
		/// as they were.
		/// </summary>
		private void UpdateLastDocInfo(int? docId)
		{
			try
			{
				if (!docId.HasValue)
					return;

				GetReceiptCommand GetReceiptCommand = new GetReceiptCommand(KktHost);
				GetReceiptRequestData GetReceiptRequestData = new GetReceiptRequestData { FD_ID = docId.Value.ToString() };
				var receiptCommandResponse = GetReceiptCommand.Execute(GetReceiptRequestData);

				if (receiptCommandResponse.IsOK)
				{
					IsReceipt = CheckIsReceipt(receiptCommandResponse?.DATA?.Type);

					var receiptData = receiptCommandResponse.DATA;
					// Set directly, so LastDocInfo itself stays untouched.
					HasLastDocInfo = true;

					LastDocNumber = receiptData.FD_ID;
					LastDocDateTime = Brivevex.Core.Global.ParseUnixTime(receiptData._1012);
					// Reset before summing, so a non-receipt document or one with no usable
					// payment tags shows an empty sum.
					LastDocSumm = string.Empty;

					if (IsReceipt)
					{
						var itags = receiptData.GetTags();
						// The receipt was paid by these tags together, so their sums (in kopecks)
						// add up to the sum shown.
						long paid = 0;
						foreach (var tag in itags)
						{
							switch (tag.Number)
							{
								case 1031:
								case 1081:
								case 1215:
								case 1216:
								case 1217:
									{
										var stringTag = tag as IStringTag;
										// Zero and non-numeric parts are skipped. For example,
										// 1031 "1000" and 1081 "500" give "1500".
										if ((stringTag != null) && long.TryParse(stringTag.Value, out long part) && (part != 0))
										{
											paid += part;
											LastDocSumm = paid.ToString();
										}
									}
									break;
							}
						}
					}
				}
			}
			catch { }
		}

		/// <summary>
		/// Only these two states count as registered; every other state, including the default,
		/// returns false.
		/// </summary>
		private bool CheckRegistred(KktFnState fnState)
		{
			switch (fnState)
			{
				case KktFnState.KktRegistred:
				case KktFnState.CanReadFn:
					return true;
			}
			return false;
		}

		private bool CheckIsReceipt(string docType)
		{
			if (docType == null)
				return false;
			// String switch matching is ordinal and case-sensitive, so "receipt" returns false.
			switch (docType)
			{
				case "BSO":
				case "RECEIPT":
				case "CORRECTION_RECEIPT":
				case "CORRECTION_BSO":
					return true;
			}
			return false;
		}

		void ClearVM()
		{

		}

		private void Info_RegNumberUpdated(string obj)
		{
			UpdateKktInfo();
		}

		void OnShiftStatusChanged()
		{
			// A null Context yields 0, which is cast to ShiftStatus.
			ShiftStatus = (ShiftStatus) ((int?)App.Context?.SelectedKkt.ShiftStatus ?? 0);
		}

		/// <summary>
		/// Each read of this property builds a new ActionCommand, as do the other command
		/// properties below.
		/// </summary>
		public ActionCommand OpenShiftCommand => new ActionCommand(OpenShift);

		void OpenShift() {

			// The page cast gives null when the selected page is not a KktView.
			App.ShowPopUp(new ShiftActionContext(App.Context.SelectedPage as KktView, ShiftActionContext.ActionType.Open) , nameof(OpenShift));
		}

	public ActionCommand CloseShiftCommand => new ActionCommand(CloseShift);

		void CloseShift()
		{

			App.ShowPopUp(new ShiftActionContext(App.Context.SelectedPage as KktView, ShiftActionContext.ActionType.Close), nameof(CloseShift));

		}


		public ActionCommand SetRnmCommand => new ActionCommand(SetRnm);

		/// <summary>
		/// Pre-fills the popup input with the trimmed existing number; an empty number leaves the
		/// input as created.
		/// </summary>
		void SetRnm()
		{
			AddRnmPopUpContext rnmContext = new AddRnmPopUpContext();


			var kktRnm = App.Context?.SelectedKkt?.KktRegNumber;
			if (!string.IsNullOrEmpty(kktRnm))
			{
				rnmContext.RnmInput.Data = kktRnm.Trim();
			}

			App.ShowPopUp(rnmContext , nameof(SetRnm));
		}

		public ActionCommand RestartKktCommand => new ActionCommand(RestartKkt);

		/// <summary>
		/// Execute runs on a thread-pool task so the caller is not blocked. After the await,
		/// execution resumes on the captured context, and finally always clears KktIsRebooting,
		/// including after a logged exception.
		/// </summary>
		async void RestartKkt()
		{
			try
			{
				KktIsRebooting = true;
				RestartCommand rebootCommand = new RestartCommand(KktHost);
				await Task.Run(()=> {
					rebootCommand.Execute();
				});
			}
			catch (Exception ex)
			{
				Logger.Error(ex, "Возникло исключение при перезагрузке ККТ");
			}
			finally
			{
				KktIsRebooting = false;
			}
		}

		/// <summary>
		/// Set by SetListItem and used by the receipt and restart commands.
		/// </summary>
		public KktHostInfo KktHost { get; set; }


	/// <summary>
	/// Detaches the register events and the combo box handler; any exception during detaching is
	/// ignored.
	/// </summary>
	public void Dispose()
		{
			try
			{
				SubscribeInfo(m_LastKktInfo, false);
				SubscribeFfdVersionChanged(m_FfdRegisterVersion, false);
			}
			catch { }
		}


	}
}

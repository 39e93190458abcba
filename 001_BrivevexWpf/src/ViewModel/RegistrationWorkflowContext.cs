/*
 * Drives a four-tab wizard that fiscally registers a cash register (KKT): organisation details,
 * register parameters, OFD information, then a report. The three input step contexts are created
 * once in the constructor, and tab selection maps each title to one of them. On submit, the code
 * first writes the device clock and the OFD address. It then builds a registration request whose
 * tag set depends on the FFD version, optionally writes the OISM address, and executes the
 * registration. Finally it fills SubmitResult and refreshes the selected KKT. Any exception shows
 * an error message and moves back one step.
 */
using System;
using System.Collections.Generic;
using Brivevex.Core;
using Brivevex.Core.Kkt;
using Brivevex.Core.Kkt.Commands;
using Brivevex.Wpf.Types;
using System.Threading.Tasks;
using Brivevex.Core.Kkt.ENUMS;
using Brivevex.Wpf.ViewModel.TabItemModels;
using System.Linq;
using Brivevex.Core.Constants;
using Tags = Brivevex.Core.Constants.Tags;

namespace Brivevex.Wpf.ViewModel
{
	public class RegistrationWorkflowContext : TabWorkflowContext<RegistrationStepTitle>, IKktContext, IDisposable,
		IKktParamsStepContext, IOrgParamsStepContext, IOfdParamsStepContext
	{
		private KktParamsStepContext m_KktParamsContext;
		private OfdParamsStepContext m_OfdParamsContext;
		private OrgParamsStepContext m_OrgParamsContext;
		private RegistrationStep m_SelectedRegistrationStep;

		public KktHostInfo KktHost { get; set; }

		protected override string OnSubmitButtonText => "Фискализировать ККТ";

		/// <summary>
		/// These three setters skip notification when the same instance is assigned. Dispose
		/// assigns null, which does raise a change.
		/// </summary>
		public KktParamsStepContext KktParamsContext
		{
			get => m_KktParamsContext;
			set
			{
				if (m_KktParamsContext == value)
					return;
				m_KktParamsContext = value;
				OnPropertyChanged( nameof(KktParamsContext) );
			}
		}

		public OfdParamsStepContext OfdParamsContext
		{
			get => m_OfdParamsContext;
			set
			{
				if (m_OfdParamsContext == value)
					return;
				m_OfdParamsContext = value;
				OnPropertyChanged( nameof(OfdParamsContext) );
			}
		}

		public OrgParamsStepContext OrgParamsContext
		{
			get => m_OrgParamsContext;
			set
			{
				if (m_OrgParamsContext == value)
					return;
				m_OrgParamsContext = value;
				OnPropertyChanged( nameof(OrgParamsContext) );
			}
		}

		public RegistrationStep SelectedRegistrationStep
		{
			get => m_SelectedRegistrationStep;
			set
			{
				// There is no equality check here, so every assignment raises PropertyChanged,
				// even when the value is unchanged.
				m_SelectedRegistrationStep = value;
				OnPropertyChanged( nameof(SelectedRegistrationStep) );
			}
		}

		public RegistrationWorkflowContext()
		{
			InitParamsCollections();
		}

		/// <summary>
		/// Each context is built and then has InitInputs called. The OFD scenario is set in the
		/// initializer so it is already in place when its InitInputs runs.
		/// </summary>
		private void InitParamsCollections()
		{
			OrgParamsContext = new OrgParamsStepContext();
			OrgParamsContext.InitInputs();

			KktParamsContext = new KktParamsStepContext();
			KktParamsContext.InitInputs();

			OfdParamsContext = new OfdParamsStepContext
			{
				Scenario = RegistrationScenario.Registration,
			};
			OfdParamsContext.InitInputs();
		}

		protected override void OnStepSelected( SelectedTitle title )
		{
			base.OnStepSelected( title );
			// A null title or null TitleData maps to UnKnown rather than throwing.
			SelectedRegistrationStep = title?.TitleData?.Step ?? RegistrationStep.UnKnown;
		}

		protected override void OnSubmit()
		{
			ResponseJson<FiscalDocResponseData> response = null;

			try
			{
				//если все обязательные параметры заполнены корректно - регистрируем ККТ
				KktParamsViewModel kktParams = KktParamsContext.SelectedValues;
				OrgParams orgParams = OrgParamsContext.SelectedValues;
				OfdParams ofdParams = OfdParamsContext.Selectedvalues;

				// Falls back to a fixed administrator name when there is no current cashier or its
				// FIO is empty.
				string cashierName = string.IsNullOrEmpty( App.Context?.CurrentCashier?.FIO )
					? "СИС. АДМИНИСТРАТОР"
					: App.Context.CurrentCashier.FIO;

				// This single timestamp feeds the device clock write, tag 1012 and the report's
				// RegDate, so all three agree.
				DateTime regDate = DateTime.Now;

				string ofdSite = OfdParamsContext.GetSitePort();

				var writeCommandResponse = new WriteParamsCommand( KktHost ).Execute(
					new WriteParamsRequestData
					{
						KKT_TIME = Brivevex.Core.Global.ToUnixTime( regDate ),
						OFD_URL = ofdSite
					} );

				// A null WRITE response counts as failure. The throw lands in the catch, which
				// shows the generic message and steps back.
				if (!(writeCommandResponse?.IsOK ?? false))
					throw new InvalidOperationException( "UnExpected WRITE response" );

				var last = App.Context.SelectedKkt?.LastResponse;

				var ffdVer = App.Context.FfdVersion ?? FfdVersion.v_1_2;

				bool isFFD_1_2 = ffdVer == FfdVersion.v_1_2;
				string reportOfdSite = last?.OFD_URL?.RawSitePort?.Trim();
				// After this check reportOfdSite equals the site entered by the user in every
				// case, whatever the device last reported.
				if (ofdSite != reportOfdSite)
				{
					reportOfdSite = ofdSite;
				}

				var registerCommand = new RegisterKktCommand( KktHost );
				var requestData = new RegistrationRequestData();

				// Agent flags are sent only for FFD 1.05 and 1.1.
				if (ffdVer == FfdVersion.v_1_05 || ffdVer == FfdVersion.v_1_1)
				{
					requestData.SetTag( KktParamsContext.AgentFlags );
				}

				requestData._1021 = cashierName;
				requestData._1012 = Brivevex.Core.Global.ToUnixTime( regDate );
				requestData._1209 = ffdVer.ToPostValue();
				requestData._1060 = Tags._1060; //сайт ФНС России

				//юридический адрес организации
				requestData._1009 = orgParams.Address;

				//адрес места расчетов
				requestData._1187 = orgParams.Place;

				//Наименование организации
				requestData._1048 = orgParams.Name;

				//ИНН организации
				requestData._1018 = orgParams.INN;

				//Регистрационный номер ККТ (на момент регистрации - поле пустое)
				requestData._1037 = App.Context.SelectedKkt.KktRegNumber;

				//Признак режима "Автономный режим"
				requestData._1002 = kktParams.AutonomusMode ? "1" : "0";

				// In automatic mode, tag 1009 is replaced by the automatic device address,
				// overwriting the organisation address set above.
				if (kktParams.AutomaticMode)
				{
					requestData._1036 = kktParams.AutomaticDeviceNumber;
					requestData._1009 = kktParams.AutomaticAddress;
				}

				// FFD 1.2 sends the usage-sign array (an empty array when null), whereas older
				// versions send separate "1"/"0" flags.
				if (isFFD_1_2)
				{
					requestData._1290 = kktParams.KktUsageSigns ?? new string[0];
				}
				else
				{
					requestData._1108 = kktParams.Intenet ? "1" : "0";

					requestData._1056 = ofdParams.IsEncodeData ? "1" : "0";

					requestData._1207 = kktParams.Aktsiz ? "1" : "0";
					requestData._1193 = kktParams.Azart ? "1" : "0";
					requestData._1126 = kktParams.Loto ? "1" : "0";
				}

				requestData.MODE = KktParamsContext.SelectedValues.MODE;

				// With encryption on, a copy of MODE gets "0" inserted at the front in both FFD
				// branches; for example ["1","3"] becomes ["0","1","3"].
				if (ofdParams.IsEncodeData)
				{
					//Заменить информацию что данные отправлены в ОФД в зашифрованном виде
					//добавить в массив бит “1: признак шифрования”
					var list = new List<string>( requestData.MODE );

					if (ffdVer == FfdVersion.v_1_2)
					{
						if (ofdParams.IsEncodeData)
						{
							list.Insert( 0, "0" );
						}
					}
					else
					{
						list.Insert( 0, "0" );
					}

					requestData.MODE = list.ToArray();
				}

				requestData._1017 = ofdParams.INN;
				requestData._1046 = ofdParams.Name;

				requestData.SetTag( KktParamsContext.TaxionFlagsCollection );

				requestData._1117 = orgParams.SenderEmail;

				if (isFFD_1_2)
				{
					string site = ofdParams.Get_OISM_URL();
					// OISM is written only for FFD 1.2, when a site is given and it differs from
					// the last reported one. A failure here is only logged and registration
					// continues.
					if (!string.IsNullOrEmpty(site) && last?.OISM_URL?.Get_URL() != site)
					{
						var oismResult = new WriteParamsCommand( KktHost ).Execute(
							new WriteParamsRequestData
							{
								OISM_URL = site
							} );

						if (!oismResult.IsOK)
						{
							Logger.Error( $"Registration WRITE OISM_URL '{site}' failed.\r\nResponse: '{oismResult.RESULT}'" );
						}
					}
				}

				// A non-OK result throws with RESULT as its message, but the catch prefers the
				// response's ErrorDescription for display.
				response = registerCommand.Execute( requestData );
				if (response.IsOK == false)
					throw new InvalidOperationException( response.RESULT );

				SubmitResult.TableTitle = orgParams?.Name ?? "Результат";
				SubmitResult.RegDate = regDate;
				SubmitResult.FD_ID = response.DATA.FD_ID;
				SubmitResult.FPD = response.DATA.FPD;
				SubmitResult.Address = orgParams.Address;
				SubmitResult.Place = orgParams.Place;
				SubmitResult.CashierName = cashierName;
				SubmitResult.OrgInn = orgParams.INN;
				SubmitResult.OFD = ofdParams.Name;
				SubmitResult.OfdSite = reportOfdSite;
				SubmitResult.KktRegNumber = App.Context.SelectedKkt.KktRegNumber;
				SubmitResult.FnRegNumber = last?.FN_SERIAL;

				// Pauses half a second before re-reading registration info, so the KKT
				// registration number shown above comes from the state before this refresh.
				Task.Delay( 500 ).Wait();
				App.Context.SelectedKkt.RefreshRegistrationInfo();

				// The back-button action is set only when execution reaches here.
				App.SetPreviosButtonAction( PreviosPageAction );
				if (response.IsOK)
				{
					// Repeats the pause and refresh, then stores FD_ID as LastDocId only if it
					// parses as an integer.
					Task.Delay( 500 ).Wait();
					App.Context.SelectedKkt.RefreshRegistrationInfo();
					if (Int32.TryParse( response?.DATA?.FD_ID ?? string.Empty, out int lastDocId ))
					{
						App.Context.SelectedKkt.LastDocId = lastDocId;
					}
				}
			}
			catch (Exception exception)
			{
				Logger.Error( exception, "RegistrationWorkflowContext OnSubmit exception" );
				var msg = "Не удалось зарегистрировать ККТ с указанными параметрами." +
						"\r\nПожалуйста, повторите процедуру регистрации и проверьте корректность вводимых данных";

				if (!string.IsNullOrEmpty( response?.ErrorDescription ))
				{
					msg = response.ErrorDescription;
				}

				App.ShowErrorMessage( msg, "Ошибка", "OK",
					nameof(OnSubmit) );

				// The user is returned to the previous tab so the inputs can be corrected.
				PreviosStep();
			}
		}

		/// <summary>
		/// Returns the OFD site:port when the internet flag is set, otherwise the OFD name as
		/// typed.
		/// </summary>
		public string Get_1046()
		{
			if (KktParamsContext.SelectedValues.Intenet)
			{
				return OfdParamsContext.GetSitePort();
			}

			return OfdParamsContext.Name.TypedData;
		}

		/// <summary>
		/// Disposes each step context and nulls it, raising a change notification for each. Any
		/// exception during disposal is swallowed.
		/// </summary>
		public void Dispose()
		{
			try
			{
				OfdParamsContext?.Dispose();
				OfdParamsContext = null;

				OrgParamsContext?.Dispose();
				OrgParamsContext = null;

				KktParamsContext?.Dispose();
				KktParamsContext = null;
			}
			catch { }
		}

		/// <summary>
		/// Defines the four tabs in wizard order, with the organisation tab selected at start.
		/// </summary>
		protected override WorkflowStepsTitlesCollection<RegistrationStepTitle> InitTabPages()
		{
			return new RegistrationWorkflowTitles
			{
				new RegistrationStepTitle( RegistrationStep.OrgProps )
				{
					Title = "Реквизиты организации",
					IsSelected = true
				},
				new RegistrationStepTitle( RegistrationStep.KktParams )
				{
					Title = "Параметры кассы"
				},
				new RegistrationStepTitle( RegistrationStep.OfdInfo )
				{
					Title = "Информация об ОФД"
				},
				new RegistrationStepTitle( RegistrationStep.RegistrationReport )
				{
					Title = "Отчет о регистрациии"
				},
			};
		}

		protected override IStepDataContext GetSelectedStepContext( RegistrationStepTitle registrationStepTitle )
		{
			// The report tab, a null title and any unknown step have no input context, so they
			// return null.
			switch (registrationStepTitle?.Step ?? RegistrationStep.UnKnown)
			{
				case RegistrationStep.OrgProps:
					return OrgParamsContext;
				case RegistrationStep.KktParams:
					return KktParamsContext;
				case RegistrationStep.OfdInfo:
					return OfdParamsContext;
			}

			return null;
		}
	}
}

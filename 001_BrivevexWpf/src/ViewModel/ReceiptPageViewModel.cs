/*
 * Builds and submits a fiscal receipt for a WPF page: the view model holds the inputs for receipt
 * type, client, tax, correction, cashier, supplier, product rows and payment parts, validates
 * them, and turns them into a tagged request for the selected KKT. Product rows raise amount
 * changes that update the total. With a single payment part, the total is copied into it, and the
 * payment sum is compared with the total. SendReceipt locks the controls, checks marker codes in
 * parallel under FFD 1.2, builds the request through SetDefaultValues, SetClientInfo,
 * MapProductInfo and SetSumm, and runs a product or correction command. Popup closes, checkbox
 * toggles and validator changes arrive through event handlers that Dispose detaches.
 */
using Brivevex.Core;
using Brivevex.Core.Kkt;
using Brivevex.Core.Kkt.Commands;
using Brivevex.Core.Kkt.Commands.Correction;
using Brivevex.Core.Kkt.Commands.Receipt;
using Brivevex.Core.Kkt.ENUMS;
using Brivevex.Shared;
using Brivevex.Wpf;
using Brivevex.Wpf.Commands;
using Brivevex.Wpf.Types;
using Brivevex.Wpf.Types.Files;
using Brivevex.Wpf.Types.InputParams;
using Brivevex.Wpf.Types.OperationResults;
using NLog;

using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace Brivevex.Wpf.ViewModel
{
	/// <summary>
	/// Acts as the KKT context for the receipt page and owns every input, validator and event
	/// subscription it creates, so Dispose must be called to detach them.
	/// </summary>
	public class ReceiptPageViewModel : ViewModelBase, IKktContext, IDisposable
	{
		/// <summary>
		/// Класс параметров по клиенту (покупателю) 
		/// </summary>
		public class ClientParams 
		{
			/// <summary>
			/// Имя клиента 
			/// </summary>
			public string Name { get; set; }

			/// <summary>
			/// Телефон клиента
			/// </summary>
			public string Phone { get; set; }

			/// <summary>
			/// Инн клиента 
			/// </summary>
			public string INN { get; set; }

			/// <summary>
			/// Электронная почта клиента 
			/// </summary>
			public string Email { get; set; }
		}

		/// <summary>
		/// Параметры базовых данных по коррекции
		/// </summary>
		public class CorrectionBaseInfo
		{
			/// <summary>
			/// Признак выбора для коррекции 
			/// </summary>
			public bool IsChecked { get; set; }

			/// <summary>
			/// Дата операции коррекции
			/// </summary>
			public DateTime Date { get; set; }

			/// <summary>
			/// Описание коррекции
			/// </summary>
			public string Decription { get; set; }

			/// <summary>
			/// ФПД коррекции
			/// </summary>
			public string FPD { get; set; }

			/// <summary>
			/// Коррекция по базовым данным
			/// </summary>
			public string Base { get; set; }
		}

		/// <summary>
		/// Параметры кассира
		/// </summary>
		public class CashierParams
		{
			/// <summary>
			/// Признак выбора кассира для операции
			/// </summary>
			public bool IsChecked { get; set; }

			/// <summary>
			/// ФИО кассира 
			/// </summary>
			public string FIO { get; set; }

			/// <summary>
			/// Информация об ИНН кассира  
			/// </summary>
			public string INN { get; set; }


			/// <summary>
			/// Copies only FIO and INN into a CashierInfo, which SendReceipt passes to
			/// TagHelper.MapTags when the cashier section is checked.
			/// </summary>
			public CashierInfo AsInfo()
			{
				return new CashierInfo()
				{
					FIO = FIO,
					INN = INN
				};
			}
		}

		/// <summary>
		/// Holds the supplier fields written by the supplier inputs; IsChecked decides whether
		/// BoolInput_DataChanged makes the name and INN required.
		/// </summary>
		public class SupplierInfo
		{
			/// <summary>
			/// Признак выбора поставщика
			/// </summary>
			public bool IsChecked { get; set; }

			/// <summary>
			/// Наименование поставщика
			/// </summary>
			public string Name { get; set; }

			/// <summary>
			/// ИНН поставщика
			/// </summary>
			public string INN { get; set; }

			/// <summary>
			/// Телефон поставщика
			/// </summary>
			public string Phone { get; set; }
		}

		/// <summary>
		/// One payment type and its integer value, raising PropertyChanged only when a set actually
		/// changes the stored value.
		/// </summary>
		public class PaymentTypeInfo : ViewModelBase
		{
			PaymentType m_Type;

			public PaymentType Type
			{
				get { return m_Type; }
				set
				{
					if (m_Type == value) return;
					m_Type = value;
					OnPropertyChanged(nameof(Type));
				}
			}

			int m_Value;

			public int Value
			{
				get { return m_Value; }
				set
				{
					if (m_Value == value) return;
					m_Value = value;
					OnPropertyChanged(nameof(Value));
				}
			}
		}

		static NLog.Logger Logger = LogManager.GetLogger(nameof(ReceiptPageViewModel));

		/// <summary>
		/// Структура информации о задаваемом типе чека
		/// </summary>
		class ReceiptTypeInfo
		{
			/// <summary>
			/// Признак авансового чека
			/// </summary>
			public bool IsAdvance { get; set; }


			/// <summary>
			/// Set on the BSO entries of the receipt type list built in InitInputs.
			/// </summary>
			public bool IsBso { get; set; }


			/// <summary>
			/// Chooses the command path in SendReceipt (product or correction) and, through
			/// SelectedReceiptType, switches off the total and product checks for correction
			/// receipts.
			/// </summary>
			public ReceiptType ReceiptType { get; set; }


			/// <summary>
			/// Converted with ToPostValue and sent as _1054 of the request.
			/// </summary>
			public OPERATION_TYPE OperationType { get; set; }
		}

		Dictionary<int, IStringArrayTag> m_tagsCollection = new Dictionary<int, IStringArrayTag>();

		public ClientParams Client { get; } = new ClientParams();
		public CorrectionBaseInfo Correction { get; } = new CorrectionBaseInfo();
		public CashierParams Cashier { get; } = new CashierParams();
		public SupplierInfo Supplier { get; } = new SupplierInfo();

		/// <summary>
		/// Raised right after AddProduct appends a new empty row, so a listener can react to the
		/// new row.
		/// </summary>
		public event Action ProductAdded;
		public ActionCommand SendReceiptCommand => new ActionCommand(() => SendReceipt(), true);

		/// <summary>
		/// Класс результата проверки маркирвоки товаров на чеке
		/// </summary>
		class CheckMarkResult
		{
			/// <summary>
			/// Число ошибок проверки маркировки товаров
			/// </summary>
			public int ErrorsCount { get; set; } = 0;
		}

		/// <summary>
		/// async void, so every failure must be caught here; each exception becomes a log entry and
		/// a failure popup, and finally always unlocks the controls.
		/// </summary>
		async void SendReceipt()
		{
			ResponseJson<FiscalDocResponseData> commandResponse = null;
			try
			{
				LockControls = true;
				// Resets the status shown to the user before CheckMarkerCodes moves it to
				// CheckingMark and BuildingCheck; Done is set in finally.
				SubmitStatus = ReceiptBuildingStatus.None;

				ReceiptTypeInfo receiptTypeInfo = ReceiptTypeInput.GetSelectedValue<ReceiptTypeInfo>();
				ReceiptType receiptType = SelectedReceiptType;

				// An unregistered or missing KKT throws here, and the catch below turns this into
				// a failure popup without sending anything.
				if (App.Context?.SelectedKkt?.RegistrationInfo?.IsRegistred != true)
				{
					throw new InvalidOperationException("Kkt registration state required");
				}

				// The FFD version from the last KKT response decides both whether marker codes are
				// checked before sending and whether MapProductInfo attaches mark data to
				// products.
				bool is_ffd_1_2 = App.Context.SelectedKkt.LastResponse.ParseFfdVersion() == FfdVersion.v_1_2;
				if (is_ffd_1_2)
				{
					CheckMarkResult cm_check = await CheckMarkerCodes();
					if (cm_check.ErrorsCount > 0)
					{
						KM_CheckHasErrors marksWarningPopupContext = new KM_CheckHasErrors() { ErrorsCount = cm_check.ErrorsCount };
						App.ShowPopUp(marksWarningPopupContext, nameof(SendReceipt));
						// Waits until the user closes the warning; if the user declines, the
						// method returns early and the finally block still unlocks the controls.
						await marksWarningPopupContext.WhileNotClosed;
						if (!marksWarningPopupContext.Accepted)
						{
							commandResponse = null;
							return;
						}
					}
				}

				RegDataResponseData regData = App.Context.SelectedKkt.RegistrationInfo.LastRegistrationResponse;

				// A correction receipt needs the CorrectionRequestData subtype so that the cast
				// passed to MakeCorrectionReceipt below is not null.
				ReceiptRequestData receiptRequestData = receiptType == ReceiptType.Correction ? new CorrectionRequestData() : new ReceiptRequestData();

				// Defaults go in first so that later steps can overwrite them; SetSumm replaces
				// _1020 with the total, and any of these tags not set later is sent as "0".
				SetDefaultValues(receiptRequestData);

				SetClientInfo(receiptRequestData);

				receiptRequestData._1054 = receiptTypeInfo.OperationType.ToPostValue();

				// The selected tax system is sent as a one-element array.
				receiptRequestData._1055 = new[] { TaxTypeInput.TryGetSelectedStruct<TAX_TYPE>().Value.ToPostValue() };
				receiptRequestData._1057 = regData._1057;
				// Rows are mapped in display order; a row with no NDS, subject or payment method
				// selected throws inside MapProductInfo and aborts the whole send.
				receiptRequestData._1059 = Products
					.Select(p => MapProductInfo(p, is_ffd_1_2))
					.ToArray();

				SetSumm(receiptRequestData);

				// The receipt time is taken at send time, not when the page was filled in.
				receiptRequestData._1012 = Core.Global.ToUnixTime(DateTime.Now);

				//Если кассира не выбрали
				CashierInfo cashierInfo = Cashier.IsChecked ? Cashier.AsInfo() : App.Context.CurrentCashier;
				// Falls back to the application's current cashier when the chosen cashier data is
				// empty; tags are mapped only if some cashier data remains.
				if (Types.Global.IsNullOrEmpty(cashierInfo))
				{
					cashierInfo = App.Context?.CurrentCashier;
				}
				if (!Types.Global.IsNullOrEmpty(cashierInfo))
					TagHelper.MapTags(cashierInfo, receiptRequestData);

				switch (receiptType)
				{
					case ReceiptType.Product: commandResponse = MakeProductReceipt(receiptRequestData); break;
					case ReceiptType.Correction: commandResponse = MakeCorrectionReceipt(receiptRequestData as CorrectionRequestData); break;
					default: throw new NotImplementedException($"Receipt type '{receiptType}' has not implemented");
				}

				// The error text is shown only for a failed command; a success popup gets null.
				App.ShowPopUp(new MakeReceiptResult(commandResponse.IsOK, commandResponse.IsOK ? null : commandResponse.ErrorDescription), nameof(SendReceipt));

				if (commandResponse.IsOK)
				{
					// LastDocId is updated only when FD_ID parses as an int, e.g. "125" sets 125,
					// while a missing or non-numeric value leaves the previous id.
					if (int.TryParse(commandResponse?.DATA?.FD_ID ?? string.Empty, out int fd_id))
					{
						App.Context.SelectedKkt.LastDocId = fd_id;
					}
				}
			}
			catch (Exception ex)
			{
				Logger.Error(ex, "Make receipt error");
				// If the exception came before a command ran, commandResponse is still null and
				// the popup gets no error description.
				App.ShowPopUp(new MakeReceiptResult(false, commandResponse?.ErrorDescription), nameof(SendReceipt));
			}
			finally
			{
				// Runs on every exit path, including the early return after a declined mark
				// warning.
				SubmitStatus = ReceiptBuildingStatus.Done;
				LockControls = false;
			}
		}

		
		/// <summary>
		/// Runs the receipt command synchronously on the calling thread against KktHost.
		/// </summary>
		ResponseJson<FiscalDocResponseData> MakeProductReceipt(ReceiptRequestData request)
		{
			ReceiptCommand command = new ReceiptCommand(KktHost);
			return command.Execute(request);
		}


		/// <summary>
		/// Fills the correction block from the Correction object, which the correction inputs write
		/// to; the date is converted with ToUnixTime and the FPD is written both in the block and
		/// on the request.
		/// </summary>
		ResponseJson<FiscalDocResponseData> MakeCorrectionReceipt(CorrectionRequestData request)
		{
			ReceiptCommand command = new ReceiptCommand(KktHost);
			CorrectionInfo correction = new CorrectionInfo();
			correction._1177 = Correction.Decription;
			correction._1178 = Core.Global.ToUnixTime(Correction.Date);
			correction._1179 = Correction.FPD;

			request._1174 = correction;
			request._1179 = Correction.FPD;

			// KktTagValue is "0" or "1" for the two items built in InitInputs, and null when no
			// base is selected.
			request._1173 = CorrectionBaseInput.SelectedValue?.KktTagValue;

			return command.Execute(request);
		}

		/// <summary>
		/// These tags start at "0"; SetSumm replaces _1020 with the receipt total, and the payment
		/// tags it sets can replace the others.
		/// </summary>
		void SetDefaultValues(ReceiptRequestData requestData)
		{
			requestData._1081 = "0";
			requestData._1031 = "0";//Сумма оплаты наличными
			requestData._1020 = "0";
			requestData._1215 = "0";//Предоплата
			requestData._1216 = "0";//Постоплата
			requestData._1217 = "0";
		}

		public ActionCommand AddProductCommand => new ActionCommand(() => AddProduct(), true);
		/// <summary>
		/// Appends an empty row; Products_CollectionChanged subscribes to its amount changes, so
		/// the total updates once the row's amount is edited.
		/// </summary>
		void AddProduct()
		{
			Products.Add(new ProductRowDataContext());
			ProductAdded?.Invoke();
		}

		public ActionCommand ChangePaymentCommand => new ActionCommand(() => ChangePayment(), true);
		void ChangePayment()
		{
			// The popup receives the live PartialSumms collection; App_PopUpHided rechecks the
			// totals when it closes with Save.
			App.ShowPopUp(new EditPaymentContext(PartialSumms), nameof(ChangePayment));
		}

		public ActionCommand SelectCashierCommand => new ActionCommand(() => SelectCashier(), true);
		void SelectCashier()
		{
			// The chosen cashier is read back in App_PopUpHided and written into the cashier
			// inputs.
			App.ShowPopUp(new SelectCashierPopUp(), nameof(SelectCashier));
		}

		public RelayCommand<ProductRowDataContext> DeleteProductCommand => new RelayCommand<ProductRowDataContext>(productRow => DeleteProduct(productRow), true);

		/// <summary>
		/// Removes the row only if it is in Products; removing it raises CollectionChanged, which
		/// unsubscribes the row and recomputes the total, and the row is then disposed.
		/// </summary>
		void DeleteProduct(ProductRowDataContext productRow)
		{
			if (productRow == null) return;

			ProductRowDataContext foundProduct = Products.FirstOrDefault(r => r == productRow);

			if (foundProduct != null)
			{
				Products.Remove(foundProduct);
				foundProduct.Dispose();
			}
		}

		/// <summary>
		/// Reads the receipt type from the selected combo box item and returns default(ReceiptType)
		/// when nothing is selected or the input is null.
		/// </summary>
		public ReceiptType SelectedReceiptType
		{
			get
			{
				ReceiptTypeInfo receiptType = ReceiptTypeInput?.GetSelectedValue<ReceiptTypeInfo>();
				return receiptType?.ReceiptType ?? default(ReceiptType);
			}
		}

		public KktHostInfo KktHost { get; set; }

		/// <summary>
		/// The header validator holds the receipt type, product type, client name, client email and
		/// tax checks; the correction, cashier and supplier validators are filled only while their
		/// checkboxes are checked.
		/// </summary>
		readonly Validator m_HeaderValidator = new Validator();
		readonly Validator m_CorrectionValidator = new Validator();
		readonly Validator m_CashierValidator = new Validator();
		readonly Validator m_SupplierValidator = new Validator();
		readonly Validator m_ProductsValidator = new Validator();

		/// <summary>
		/// Aggregates the sub-validators, the product rule and the total rule; its IsValidChanged
		/// event is the only one that drives IsValidInput.
		/// </summary>
		readonly Validator m_MainValidator = new Validator();

		bool m_IsValidInput = false;
		public bool IsValidInput
		{
			get { return m_IsValidInput; }
			set
			{
				if (m_IsValidInput == value) return;
				m_IsValidInput = value;
				OnPropertyChanged(nameof(IsValidInput));
			}
		}

		bool m_LockControls = false;
		public bool LockControls
		{
			get { return m_LockControls; }
			set
			{
				if (m_LockControls == value) return;
				m_LockControls = value;
				OnPropertyChanged(nameof(LockControls));
			}
		}

		ComboBoxInputData m_ReceiptTypeInput = new ComboBoxInputData() { Title = "Тип чека" };

		public ComboBoxInputData ReceiptTypeInput
		{
			get { return m_ReceiptTypeInput; }
			set
			{
				if (m_ReceiptTypeInput == value) return;
				m_ReceiptTypeInput = value;
				OnPropertyChanged(nameof(ReceiptTypeInput));
			}
		}

		ComboBoxInputData m_ProductInput = new ComboBoxInputData() { Title = "Тип операции" };
		public ComboBoxInputData ProductInput
		{
			get { return m_ProductInput; }
			set
			{
				if (m_ProductInput == value) return;
				m_ProductInput = value;
				OnPropertyChanged(nameof(ProductInput));
			}
		}

		StringInputParam m_ClientNameInput;
		public StringInputParam ClientNameInput
		{
			get { return m_ClientNameInput; }
			set
			{
				if (m_ClientNameInput == value) return;
				m_ClientNameInput = value;
				OnPropertyChanged(nameof(ClientNameInput));
			}
		}

		StringInputParam m_ClientPhoneInput;
		public StringInputParam ClientPhoneInput
		{
			get { return m_ClientPhoneInput; }
			set
			{
				if (m_ClientPhoneInput == value) return;
				m_ClientPhoneInput = value;
				OnPropertyChanged(nameof(ClientPhoneInput));
			}
		}

		INN_Input m_ClientINNInput;
		public INN_Input ClientINNInput
		{
			get { return m_ClientINNInput; }
			set
			{
				if (m_ClientINNInput == value) return;
				m_ClientINNInput = value;
				OnPropertyChanged(nameof(ClientINNInput));
			}
		}

		StringInputParam m_ClientEmailInput;
		public StringInputParam ClientEmailInput
		{
			get { return m_ClientEmailInput; }
			set
			{
				if (m_ClientEmailInput == value) return;
				m_ClientEmailInput = value;
				OnPropertyChanged(nameof(ClientEmailInput));
			}
		}

		ComboBoxInputData m_TaxTypeInput = new ComboBoxInputData() { Title = "Налогообложение" };
		public ComboBoxInputData TaxTypeInput
		{
			get { return m_TaxTypeInput; }
			set
			{
				if (m_TaxTypeInput == value) return;
				m_TaxTypeInput = value;
				OnPropertyChanged(nameof(TaxTypeInput));
			}
		}

		BoolInputParam m_CorrectionCheckedInput;
		public BoolInputParam CorrectionCheckedInput
		{
			get { return m_CorrectionCheckedInput; }
			set
			{
				if (m_CorrectionCheckedInput == value) return;
				m_CorrectionCheckedInput = value;
				OnPropertyChanged(nameof(CorrectionCheckedInput));
			}
		}

		ComboBoxTagValuesContext m_CorrectionBaseInput;
		public ComboBoxTagValuesContext CorrectionBaseInput
		{
			get { return m_CorrectionBaseInput; }
			set
			{
				if (m_CorrectionBaseInput == value) return;
				m_CorrectionBaseInput = value;
				OnPropertyChanged(nameof(CorrectionBaseInput));
			}
		}

		DateTimeInputParam m_CorrectionDateInput;
		public DateTimeInputParam CorrectionDateInput
		{
			get { return m_CorrectionDateInput; }
			set
			{
				if (m_CorrectionDateInput == value) return;
				m_CorrectionDateInput = value;
				OnPropertyChanged(nameof(CorrectionDateInput));
			}
		}

		StringInputParam m_CorrectionNumberInput;
		public StringInputParam CorrectionDescriptionInput
		{
			get { return m_CorrectionNumberInput; }
			set
			{
				if (m_CorrectionNumberInput == value) return;
				m_CorrectionNumberInput = value;
				OnPropertyChanged(nameof(CorrectionDescriptionInput));
			}
		}

		StringInputParam m_FpdCorrectionInput;
		public StringInputParam FpdCorrectionInput
		{
			get { return m_FpdCorrectionInput; }
			set
			{
				if (m_FpdCorrectionInput == value) return;
				m_FpdCorrectionInput = value;
				OnPropertyChanged(nameof(FpdCorrectionInput));
			}
		}

		BoolInputParam m_CashierCheckedInput;
		public BoolInputParam CashierCheckedInput
		{
			get { return m_CashierCheckedInput; }
			set
			{
				if (m_CashierCheckedInput == value) return;
				m_CashierCheckedInput = value;
				OnPropertyChanged(nameof(CashierCheckedInput));
			}
		}

		StringInputParam m_CashierFioInput;
		public StringInputParam CashierFioInput
		{
			get { return m_CashierFioInput; }
			set
			{
				if (m_CashierFioInput == value) return;
				m_CashierFioInput = value;
				OnPropertyChanged(nameof(CashierFioInput));
			}
		}

		INN_Input m_CashierInnInput;
		public INN_Input CashierInnInput
		{
			get { return m_CashierInnInput; }
			set
			{
				if (m_CashierInnInput == value) return;
				m_CashierInnInput = value;
				OnPropertyChanged(nameof(CashierInnInput));
			}
		}

		BoolInputParam m_SupplierCheckedInput;
		public BoolInputParam SupplierCheckedInput
		{
			get { return m_SupplierCheckedInput; }
			set
			{
				if (m_SupplierCheckedInput == value) return;
				m_SupplierCheckedInput = value;
				OnPropertyChanged(nameof(SupplierCheckedInput));
			}
		}

		StringInputParam m_SupplierNameInput;
		public StringInputParam SupplierNameInput
		{
			get { return m_SupplierNameInput; }
			set
			{
				if (m_SupplierNameInput == value) return;
				m_SupplierNameInput = value;
				OnPropertyChanged(nameof(SupplierNameInput));
			}
		}

		INN_Input m_SupplierInnInput;
		public INN_Input SupplierInnInput
		{
			get { return m_SupplierInnInput; }
			set
			{
				if (m_SupplierInnInput == value) return;
				m_SupplierInnInput = value;
				OnPropertyChanged(nameof(SupplierInnInput));
			}
		}

		StringInputParam m_SupplierPhoneInput;
		public StringInputParam SupplierPhoneInput
		{
			get { return m_SupplierPhoneInput; }
			set
			{
				if (m_SupplierPhoneInput == value) return;
				m_SupplierPhoneInput = value;
				OnPropertyChanged(nameof(SupplierPhoneInput));
			}
		}

		ReceiptTotalSummContext m_Total = null;

		public ReceiptTotalSummContext Total
		{
			get { return m_Total; }
			set
			{
				if (m_Total == value) return;
				m_Total = value;
				OnPropertyChanged(nameof(Total));
			}
		}

		PartialSummCollection m_PartialSumms = null;

		public PartialSummCollection PartialSumms
		{
			get { return m_PartialSumms; }
			set
			{
				if (m_PartialSumms == value) return;
				m_PartialSumms = value;
				OnPropertyChanged(nameof(PartialSumms));
			}
		}

		bool m_IsTotalMatch = false;

		public bool IsTotalMatch
		{
			get { return m_IsTotalMatch; }
			set
			{
				if (m_IsTotalMatch == value) return;
				m_IsTotalMatch = value;
				OnPropertyChanged(nameof(IsTotalMatch));
			}
		}

		bool m_IsTotalValid = true;

		public bool IsTotalValid
		{
			get { return m_IsTotalValid; }
			set
			{
				if (m_IsTotalValid == value) return;
				m_IsTotalValid = value;
				OnPropertyChanged(nameof(IsTotalValid));
			}
		}

		bool m_SubmitButtonEnabled = true;

		public bool SubmitButtonEnabled
		{
			get { return m_SubmitButtonEnabled; }
			set
			{
				if (m_SubmitButtonEnabled == value) return;
				m_SubmitButtonEnabled = value;
				OnPropertyChanged(nameof(SubmitButtonEnabled));
			}
		}


		ProductsCollection m_Products;
		public ProductsCollection Products
		{
			get { return m_Products; }
			set
			{
				if (m_Products == value) return;
				m_Products = value;
				OnPropertyChanged(nameof(Products));
			}
		}

		/// <summary>
		/// Goes from None through CheckingMark and BuildingCheck to Done during SendReceipt.
		/// </summary>
		ReceiptBuildingStatus m_SubmitStatus = ReceiptBuildingStatus.None;

		public ReceiptBuildingStatus SubmitStatus
		{
			get { return m_SubmitStatus; }
			set
			{
				if (m_SubmitStatus == value) return;
				m_SubmitStatus = value;
				OnPropertyChanged(nameof(SubmitStatus));
			}
		}

		/// <summary>
		/// The order matters: the inputs, Products and PartialSumms must exist before the
		/// validators are built and DefaultChecking computes the totals and the submit state.
		/// </summary>
		public ReceiptPageViewModel()
		{
			InitInputs();
			SubscribeApp(true);

			InitValidators();
			DefaultChecking();
		}

		void InitValidators()
		{
			// Subscribed before the sub-validators and rules are added so that every validity
			// change of the main validator reaches IsValidInput.
			SubscribeValidator(m_MainValidator, true);

			m_MainValidator.AddSubValidator(m_HeaderValidator);
			m_MainValidator.AddSubValidator(m_CorrectionValidator);
			m_MainValidator.AddSubValidator(m_CashierValidator);
			m_MainValidator.AddSubValidator(m_SupplierValidator);
			ValidateProducts(m_MainValidator, true);
			// The total rule reports NonValid only for non-correction receipts whose payment sum
			// differs from the total, as computed in CheckTotalMatch.
			m_MainValidator.Add(this, nameof(IsTotalValid), (npc, pName) =>
			{
				if (pName == nameof(IsTotalValid))
				{
					if (npc is ReceiptPageViewModel receiptVM)
					{
						if (SelectedReceiptType == ReceiptType.Correction) return PropertyValidationResult.Valid;
						else if (!receiptVM.IsTotalValid) return PropertyValidationResult.NonValid;
						else return PropertyValidationResult.Valid;
					}
					else return PropertyValidationResult.UnKnown;

				}
				else return PropertyValidationResult.Skip;
			});
		}

		/// <summary>
		/// Creates each input, ties it to a field of Client, Correction, Cashier or Supplier by
		/// property name, and registers the checks that are always required.
		/// </summary>
		void InitInputs()
		{
			//Тип чека 
			ReceiptTypeInput.ValuesCollection = new ComboBoxBoolParamsCollection
			{
				new ComboBoxBoolValueParam()
				{
					Title = "Получение денежных средств от покупателя",
					Value = new ReceiptTypeInfo{ ReceiptType = ReceiptType.Product , OperationType = OPERATION_TYPE.INCOME }
				},
				new ComboBoxBoolValueParam()
				{
					Title = "Возврат денежных средств, полученных от покупателя",
					Value = new ReceiptTypeInfo{ ReceiptType =ReceiptType.Product , OperationType = OPERATION_TYPE.INCOME_RETURN }
				},
				new ComboBoxBoolValueParam()
				{
					Title = "БСО приход",
					Value = new ReceiptTypeInfo{ IsBso = true, ReceiptType = ReceiptType.Product, OperationType = OPERATION_TYPE.INCOME}
				},
				new ComboBoxBoolValueParam()
				{
					Title = "БСО расход",
					Value = new ReceiptTypeInfo{ IsBso = true, ReceiptType = ReceiptType.Product, OperationType = OPERATION_TYPE.EXPENSE}
				},
				new ComboBoxBoolValueParam()
				{
					Title = "Авансовый платеж от покупателя",
					Value = new ReceiptTypeInfo{ IsAdvance = true, ReceiptType = ReceiptType.Product, OperationType = OPERATION_TYPE.INCOME}
				},
				new ComboBoxBoolValueParam()
				{
					Title = "Возврат аванса",
					Value = new ReceiptTypeInfo{ IsAdvance = true, ReceiptType = ReceiptType.Product, OperationType = OPERATION_TYPE.INCOME_RETURN}
				},
				new ComboBoxBoolValueParam()
				{
					Title = "Чек коррекции/приход",
					Value = new ReceiptTypeInfo{ ReceiptType = ReceiptType.Correction, OperationType = OPERATION_TYPE.INCOME}
				},
				new ComboBoxBoolValueParam()
				{
					Title = "Чек коррекции/расход",
					Value = new ReceiptTypeInfo{ ReceiptType = ReceiptType.Correction, OperationType = OPERATION_TYPE.EXPENSE}
				},
				new ComboBoxBoolValueParam()
				{
					Title = "БСО коррекции/приход",
					Value = new ReceiptTypeInfo{ IsBso = true, ReceiptType = ReceiptType.Correction, OperationType = OPERATION_TYPE.INCOME }
				},
				new ComboBoxBoolValueParam()
				{
					Title = "БСО коррекции/расход",
					Value = new ReceiptTypeInfo{IsBso = true, ReceiptType = ReceiptType.Correction, OperationType = OPERATION_TYPE.EXPENSE }
				},
				new ComboBoxBoolValueParam()
				{
					Title = "Выдача денежных средств покупателю",
					Value = new ReceiptTypeInfo{ ReceiptType = ReceiptType.Product, OperationType = OPERATION_TYPE.EXPENSE }
				},
				new ComboBoxBoolValueParam()
				{
					Title = "Возврат денежных средств, выданных покупателю",
					Value = new ReceiptTypeInfo{ ReceiptType = ReceiptType.Product, OperationType = OPERATION_TYPE.EXPENSE_RETURN }
				},



			};
			// Empty input is disallowed and the header validator requires a receipt type to be
			// selected.
			ReceiptTypeInput.AllowEmptyInput = false;
			m_HeaderValidator.AddNotEmptyComboBox(ReceiptTypeInput);
			// Must follow the assignment of ValuesCollection, because the handler is attached to
			// that collection instance; assigning a new collection later would not raise
			// OnReceiptTypeChanged.
			SubscribeReceiptTypeChanged(true);

			//Режимы работы
			ProductInput.ValuesCollection = new ComboBoxBoolParamsCollection
			{
				new ComboBoxBoolValueParam()
				{
					Title = "Товар",
				},
				new ComboBoxBoolValueParam()
				{
					Title = "Подакцизный товар",
				},
				new ComboBoxBoolValueParam()
				{
					Title = "Работа",
				},
				new ComboBoxBoolValueParam()
				{
					Title = "Услуга",
				},
				new ComboBoxBoolValueParam()
				{
					Title = "Ставка азартной игры",
				},
				new ComboBoxBoolValueParam()
				{
					Title = "Выигрыш азартной игры",
				},
				new ComboBoxBoolValueParam()
				{
					Title = "Лотерейный билет",
				},
				new ComboBoxBoolValueParam()
				{
					Title = "Предоставление РИД",
				},
				new ComboBoxBoolValueParam()
				{
					Title = "Платеж",
				},
				 new ComboBoxBoolValueParam()
				{
					Title = "Агентское вознаграждение",
				},
				 new ComboBoxBoolValueParam()
				{
					Title = "Составной предмет расчета",
				},
				 new ComboBoxBoolValueParam()
				{
					Title = "Иной предмет расчета",
				},
				 new ComboBoxBoolValueParam()
				{
					Title = "Имущественное право",
				},
				 new ComboBoxBoolValueParam()
				{
					Title = "Внереализационный доход",
				},
				 new ComboBoxBoolValueParam()
				{
					Title = "Страховые взносы",
				},
				 new ComboBoxBoolValueParam()
				{
					Title = "Торговый сбор",
				},
				 new ComboBoxBoolValueParam()
				{
					Title = "Курортный сбор",
				},
				 new ComboBoxBoolValueParam()
				{
					Title = "Залог",
				},

			};
			// These items carry no Value; the validator only requires that one of them is
			// selected.
			m_HeaderValidator.AddNotEmptyComboBox(ProductInput);

			//Покупатель
			//Имя
			ClientNameInput = new StringInputParam(Client, nameof(Client.Name)) { Title = "Покупатель (клиент)" };
			// The client name is required, while phone and INN may stay empty.
			m_HeaderValidator.AddNotEmptyInputCheck(ClientNameInput);
			//Телефон
			ClientPhoneInput = new StringInputParam(Client, nameof(Client.Phone)) { Title = "Телефон покупателя (клиента)" };
			//ИНН
			ClientINNInput = new INN_Input(Client, nameof(Client.INN)) { Title = "ИНН покупателя (клиента)" };
			//Email
			ClientEmailInput = new StringInputParam(Client, nameof(Client.Email)) { Title = "E-mail покупателя (клиента)" };
			ClientEmailInput.AllowEmptyInput = false;

			// Email is also required, even though SetClientInfo uses it only when the phone is
			// blank.
			m_HeaderValidator.AddNotEmptyInputCheck(ClientEmailInput);

			TaxTypeInput.ValuesCollection = new ComboBoxBoolParamsCollection
			{
				new ComboBoxBoolValueParam()
				{
					Title = "Общая система налогообложения",
					Value = TAX_TYPE.COMMON
				},
				new ComboBoxBoolValueParam()
				{
					Title = "Упрощенная система налогообложения (доход)",
					Value = TAX_TYPE.SIMPLIFIED_INCOME
				},
				new ComboBoxBoolValueParam()
				{
					Title = "Упрощенная система налогообложения (доход минус расход)",
					Value = TAX_TYPE.SIMPLIFIED_INCOME_OUTGO
				},
				new ComboBoxBoolValueParam()
				{
					Title = "Единый налог на вмененный доход",
					Value = TAX_TYPE.UTII
				},
				new ComboBoxBoolValueParam()
				{
					Title = "Единый сельскохозяйственный налог",
					Value = TAX_TYPE.SINGLE_AGRI_TAX
				},
				new ComboBoxBoolValueParam()
				{
					Title = "Патентная система налогообложения",
					Value = TAX_TYPE.PATENT
				},
			};
			// A selected tax type is required because SendReceipt reads it unconditionally.
			TaxTypeInput.AllowEmptyInput = false;
			m_HeaderValidator.AddNotEmptyComboBox(TaxTypeInput);

			//Коррекция
			//выбор коррекции
			CorrectionCheckedInput = new BoolInputParam(Correction, nameof(Correction.IsChecked)) { Title = "Основание коррекции" };
			// The user cannot toggle this box; OnReceiptTypeChanged checks it whenever a
			// correction receipt type is selected.
			CorrectionCheckedInput.IsEnabled = false;
			SubscribeCheckBoxes(CorrectionCheckedInput, true);

			CorrectionBaseInput = new ComboBoxTagValuesContext(1173)
			{
				Title = "Основание коррекции"
			};
			// Both items write to Correction.Base; the KktTagValue of the selected item is what
			// MakeCorrectionReceipt sends.
			CorrectionBaseInput.ValuesCollection = new ComboBoxTagValuesCollection()
			{
				new TagValueStringInputComboboxItem(1173, Correction, nameof(Correction.Base))
				{
					Title = "Самостоятельно",
					KktTagValue = "0"
				},
				new TagValueStringInputComboboxItem(1173, Correction, nameof(Correction.Base))
				{
					Title = "По предписанию",
					KktTagValue = "1"
				}
			};
			CorrectionBaseInput.AllowEmptyInput = false;

			//Дата коррекции
			CorrectionDateInput = new DateTimeInputParam(Correction, nameof(Correction.Date))
			{
				Title = "Дата корректируемого чека",
			};
			// The corrected receipt's date defaults to the moment the page is created.
			CorrectionDateInput.Data = DateTime.Now;
			//Описание коррекции 
			CorrectionDescriptionInput = new StringInputParam(Correction, nameof(Correction.Decription))
			{
				Title = "Описание коррекции",
			};
			CorrectionDescriptionInput.AllowEmptyInput = false;
			//Фискальный признак
			FpdCorrectionInput = new StringInputParam(Correction, nameof(Correction.FPD))
			{
				Title = "ФПД корректируемого чека",
			};
			FpdCorrectionInput.AllowEmptyInput = false;

			// Кассир
			CashierCheckedInput = new BoolInputParam(Cashier, nameof(Cashier.IsChecked))
			{
				Title = "Кассир",
			};
			// Hooks the cashier checkbox so that checking it makes FIO and INN required.
			SubscribeCheckBoxes(CashierCheckedInput, true);
			// Prefilled from the application's current cashier, or left null when there is no
			// current cashier.
			CashierFioInput = new StringInputParam(Cashier, nameof(Cashier.FIO))
			{
				Title = "ФИО кассира",
				Data = App.Context?.CurrentCashier?.FIO
			};

			CashierFioInput.AllowEmptyInput = false;

			CashierInnInput = new INN_Input(Cashier, nameof(Cashier.INN))
			{
				Title = "ИНН кассира",
				Data = App.Context?.CurrentCashier?.INN
			};
			CashierInnInput.AllowEmptyInput = false;


			// Поставщик
			SupplierCheckedInput = new BoolInputParam(Supplier, nameof(Supplier.IsChecked))
			{
				Title = "Поставщик",
			};
			// Hooks the supplier checkbox; checking it requires name and INN, while the phone
			// stays optional.
			SubscribeCheckBoxes(SupplierCheckedInput, true);


			SupplierNameInput = new StringInputParam(Supplier, nameof(Supplier.Name))
			{
				Title = "Наименование",
			};
			SupplierNameInput.AllowEmptyInput = false;

			SupplierInnInput = new INN_Input(Supplier, nameof(Supplier.INN))
			{
				Title = "ИНН",
			};
			SupplierInnInput.AllowEmptyInput = false;

			SupplierPhoneInput = new StringInputParam(Supplier, nameof(Supplier.Phone))
			{
				Title = "Телефоны",
			};

			// The page starts with one empty product row, and its AmountChanged is hooked by
			// SubscribeProductsChanges.
			Products = new ProductsCollection() { new ProductRowDataContext() };
			Total = new ReceiptTotalSummContext();
			SubscribeProductsChanges(Products, true);

			// A single cashless part, so EnrichPartialSumm keeps it equal to the total until the
			// user adds more parts.
			PartialSumms = new PartialSummCollection()
			{
				new PartialSumm(PaymentType.Cashless),
			};
		}

		/// <summary>
		/// Computes the initial total match and submit state once after construction.
		/// </summary>
		void DefaultChecking()
		{
			CheckTotalMatch();
			SubmitButtonEnabled = CheckMakeReceiptIsEnabled();
		}

		/// <summary>
		/// Name and INN are copied as they are, even when empty.
		/// </summary>
		void SetClientInfo(ReceiptRequestData request)
		{
			request._1227 = Client.Name;
			request._1228 = Client.INN;
			//В поле телефон клиен может предоставить телефон или почту
			//Если указано одно из значений то передача заполняем первым осмысленным значением 
			string phone = string.IsNullOrWhiteSpace(Client?.Phone) ? Client.Email : Client.Phone;
			request._1008 = string.IsNullOrWhiteSpace(phone) ? null : phone;
		}

		/// <summary>
		/// Returns null for a null row. Each required selection that is missing throws
		/// ArgumentNullException, which SendReceipt catches as a failed receipt.
		/// </summary>
		ProductData MapProductInfo(ProductRowDataContext productRow, bool is_ffd_1_2)
		{
			if (productRow == null) return null;
			ProductData product = new ProductData();
			product._1030 = productRow.Name.TypedData;//Наименование
			product._1079 = productRow.Price.AsTagValue();//Цена не включающая в себя скидки и надбавки
			product._1023 = productRow.Count.AsTagValue();//Количество
			string nds = productRow.NDS.GetSelectedValue<string>();
			if (nds == null) throw new ArgumentNullException(nameof(nds));
			product._1198 = productRow.NDS_Summ.AsTagValue();//Cумма НДС за предмет расчета  
			product._1199 = nds;//Ставка НДС 

			string subject = productRow.Subject.GetSelectedValue<string>();
			if (subject == null) throw new ArgumentNullException(nameof(subject));
			product._1212 = subject;

			string payment = productRow.PayMethod.GetSelectedValue<string>();
			if (payment == null) throw new ArgumentNullException(nameof(payment));
			product._1214 = payment;

			// Mark data is attached only under FFD 1.2 to rows flagged SetMark with a non-empty
			// code, matching the rows that CheckMarkerCodes checked.
			if (is_ffd_1_2 && productRow.SetMark && !string.IsNullOrEmpty(productRow.MarkerCode.TypedData))
			{
				MarkInfo markInfo = new MarkInfo();
				markInfo._2000 = productRow.MarkerCode.AsTagValue();
				markInfo._2110 = "2";
				// A failed check sends _2100 "0", an empty _2101 and a product code with an empty
				// _1300, instead of using the KKT response.
				if (productRow.CheckMCSTatus == ItemCheckMCStatus.Failed)
				{
					markInfo._2100 = "0";
					markInfo._2101 = string.Empty;
					product._1163 = new ProductCode() { _1300 = string.Empty };
				}
				else
				{
					// Otherwise the KKT's check response is copied. _2101 goes into _1306 when
					// _2100 is "1", into _1305 for "2" to "5", and for any other value no product
					// code is set.
					markInfo._2100 = productRow.CheckMKResponse._2100;
					markInfo._2101 = productRow.CheckMKResponse._2101;
					if (productRow.CheckMKResponse._2100 == "1")
					{
						product._1163 = new ProductCode() { _1306 = productRow.CheckMKResponse._2101 };
					}
					else if (productRow.CheckMKResponse._2100 == "2" || productRow.CheckMKResponse._2100 == "3" || productRow.CheckMKResponse._2100 == "4" || productRow.CheckMKResponse._2100 == "5")
					{
						product._1163 = new ProductCode() { _1305 = productRow.CheckMKResponse._2101 };
					}
				}
				product._2007 = markInfo;
			}

			return product;
		}

		/// <summary>
		/// Attaching and detaching go through one method so that Subscribe and Unsubscribe always
		/// touch the same handler.
		/// </summary>
		public void SubscribeRow(ProductRowDataContext dataRow, bool subscribe)
		{
			if (dataRow == null) return;
			if (subscribe)
				dataRow.AmountChanged += DataRow_AmountChanged;
			else
				dataRow.AmountChanged -= DataRow_AmountChanged;
		}

		public void SubscribeReceiptTypeChanged(bool subscribe)
		{
			if (ReceiptTypeInput == null) return;
			if (subscribe)
				ReceiptTypeInput.ValuesCollection.SelectedIndexChanged += OnReceiptTypeChanged;
			else
				ReceiptTypeInput.ValuesCollection.SelectedIndexChanged -= OnReceiptTypeChanged;
		}

		/// <summary>
		/// Switches between correction and product mode: it toggles the correction checkbox, resets
		/// the total flags, and adds or removes the product rule.
		/// </summary>
		void OnReceiptTypeChanged(object obj)
		{
			bool isCorrection = SelectedReceiptType == ReceiptType.Correction;
			CorrectionCheckedInput.IsChecked = isCorrection;

			CheckTotalMatch();

			// Removing the product rule for correction receipts lets an empty product list pass
			// validation.
			ValidateProducts(m_MainValidator, !isCorrection);
		}

		void DataRow_AmountChanged(ProductRowDataContext firedRow)
		{
			HandleTotalChanges();
		}

		/// <summary>
		/// Recomputes the total from scratch on every change, e.g. row amounts 1000 and 250 give a
		/// total of 1250, then updates a single payment part and rechecks the match.
		/// </summary>
		void HandleTotalChanges()
		{
			if (Total == null) return;

			long products_amount = 0;
			foreach (var product in Products)
			{
				products_amount += product.Amount;
			}

			Total.Total.SetLong(products_amount);
			EnrichPartialSumm(products_amount);

			CheckTotalMatch();
		}

		/// <summary>
		/// Only a single payment part follows the total; with two or more parts the user's split is
		/// left unchanged and CheckTotalMatch reports any mismatch.
		/// </summary>
		void EnrichPartialSumm(long newTotal)
		{
			if (PartialSumms.Count == 1)
			{
				PartialSumms[0].Value.SetLong(newTotal);
			}
		}

		void SetSumm(ReceiptRequestData requestData)
		{
			// Payment parts with the same tag number are merged before being set, so two cash
			// parts of "1000" and "500" become one tag of "1500".
			foreach (IStringTag summTag in ConcatTagSumms(PartialSumms.GetTags().OfType<IStringTag>()))
			{
				requestData.SetTag(summTag);
			}

			foreach (KeyValuePair<NDS, decimal> ndsSumm in GetNdsSumms())
			{

				// Rounds to two places and removes the point, e.g. 15.5 becomes "15.50" and then
				// "1550", and 0.5 becomes ".50" and then "50"; an NDS kind with no case below
				// throws.
				string ndsPostValue = decimal.Round(ndsSumm.Value, 2).ToString("#.00", CultureInfo.InvariantCulture).Replace(".", string.Empty);

				switch (ndsSumm.Key)
				{
					case NDS._20: requestData._1102 = ndsPostValue; break;

					case NDS._10: requestData._1103 = ndsPostValue; break;

					case NDS._0: requestData._1104 = ndsPostValue; break;

					case NDS.No: requestData._1105 = ndsPostValue; break;

					case NDS._20_120: requestData._1106 = ndsPostValue; break;

					case NDS._10_110: requestData._1107 = ndsPostValue; break;

					default: throw new NotImplementedException($"NDS type '{ndsSumm.Key}' is not implemented");
				}
			}

			// Overwrites the "0" default from SetDefaultValues with the receipt total.
			requestData._1020 = Total.Total.AsTagValue();
		}

		string DecimalToTagvalue(decimal rawValue)
		{
			// Rounds to two places and removes the decimal point, e.g. 12.34 becomes "1234".
			return decimal.Round(rawValue, 2).ToString(CultureInfo.InvariantCulture).Replace(".", string.Empty);
		}

		/// <summary>
		/// Adds the NDS amounts per rate, e.g. two rows at NDS._20 with 10.00 and 5.50 give 15.50;
		/// rows with a zero NDS amount are skipped, and a row with an amount but no rate throws.
		/// </summary>
		Dictionary<NDS, decimal> GetNdsSumms()
		{
			Dictionary<NDS, decimal> ndsSummsCollection = new Dictionary<NDS, decimal>();
			foreach (ProductRowDataContext productRow in Products)
			{
				if (productRow.NDS_Summ.IsZero) continue;

				NDS? nds = productRow.SelectedNDS;
				if (nds == null)
					throw new ArgumentNullException("Product nds");

				if (ndsSummsCollection.ContainsKey(nds.Value))
				{
					ndsSummsCollection[nds.Value] += productRow.NDS_Summ.AsDecimal();
				}
				else
				{
					ndsSummsCollection.Add(nds.Value, productRow.NDS_Summ.AsDecimal());
				}
			}
			return ndsSummsCollection;
		}

		/// <summary>
		/// Null tags are skipped. The first tag with a given number keeps the combined value, and a
		/// value that is not a valid long throws FormatException, which ends the send as a failure.
		/// </summary>
		IEnumerable<IStringTag> ConcatTagSumms(IEnumerable<IStringTag> stringTags)
		{
			var arr_stringTags = new List<IStringTag>();

			foreach (IStringTag incTag in stringTags)
			{
				if (incTag == null) continue;
				var existTag = arr_stringTags.FirstOrDefault((t) => t.Number == incTag.Number);
				if (existTag == null)
				{
					arr_stringTags.Add(incTag);
				}
				else
				{
					var leftSumm = long.Parse(existTag.Value);
					var rightSumm = long.Parse(incTag.Value);

					existTag.Value = (leftSumm + rightSumm).ToString();
				}

			}
			return arr_stringTags;
		}

		/// <summary>
		/// Attaches or detaches both the collection handler and every current row's AmountChanged,
		/// so rows added before subscribing are covered too.
		/// </summary>
		public void SubscribeProductsChanges(ProductsCollection products, bool subscribe)
		{
			if (products == null) return;
			if (subscribe)
				products.CollectionChanged += Products_CollectionChanged;
			else
				products.CollectionChanged -= Products_CollectionChanged;

			foreach (var product in products)
			{
				SubscribeRow(product, subscribe);
			}
		}

		/// <summary>
		/// Only the first item of each change is handled; an Add only subscribes the new row, while
		/// Remove and Replace also recompute the total.
		/// </summary>
		void Products_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			switch (e.Action)
			{
				case NotifyCollectionChangedAction.Add:
					{
						SubscribeRow(e.NewItems[0] as ProductRowDataContext, true);
						break;
					}
				case NotifyCollectionChangedAction.Remove:
					{
						SubscribeRow(e.OldItems[0] as ProductRowDataContext, false);

						HandleTotalChanges();
						break;
					}

				case NotifyCollectionChangedAction.Replace:
					{
						SubscribeRow(e.NewItems[0] as ProductRowDataContext, true);
						SubscribeRow(e.OldItems[0] as ProductRowDataContext, false);


						HandleTotalChanges();
						break;
					}
			}

		}

		/// <summary>
		/// Unsubscribing in Dispose stops popups closed later from reaching this instance.
		/// </summary>
		public void SubscribeApp(bool subscribe)
		{
			if (subscribe)
				App.PopUpHided += App_PopUpHided;
			else
				App.PopUpHided -= App_PopUpHided;
		}

		void App_PopUpHided(IPopUpContext popUp)
		{
			switch (popUp)
			{
				case EditPaymentContext editPayment:
					// Only a saved payment edit changes PartialSumms, so only then are the totals
					// checked again.
					if (editPayment.Handled == EditPaymentContext.HandledAction.Save)
						CheckTotalMatch();
					break;

				case SelectCashierPopUp selectCashier:
					{
						if (selectCashier.HasSelected)
						{
							CashierInfo receive = selectCashier.SelectedCashier;
							if (receive != null)
							{
								// Writing the inputs also fills the Cashier fields they are tied
								// to.
								CashierFioInput.Data = receive.FIO;
								CashierInnInput.Data = receive.INN;
							}

						}

					}
					break;
			}
		}

		/// <summary>
		/// Correction receipts always match. Otherwise the total is compared with the payment
		/// parts, leaving out prepayment, e.g. total 1500 with cashless 1000 and cash 500 matches,
		/// while an extra prepayment of 300 does not change the result.
		/// </summary>
		void CheckTotalMatch()
		{
			if (SelectedReceiptType == ReceiptType.Correction)
			{
				IsTotalMatch = true;
				IsTotalValid = true;
				return;
			}

			long total = Total?.AsLong() ?? 0L;
			long products = PartialSumms.Where(s => s.SelectedType != PaymentType.PrePayment).Sum(s => s.Value.AsLong());

			IsTotalMatch = products == total;
			IsTotalValid = IsTotalMatch;
		}

		/// <summary>
		/// Needs a receipt type, a matching total and a product type, plus all four correction
		/// fields when the correction section is checked.
		/// </summary>
		bool CheckMakeReceiptIsEnabled()
		{
			if (m_ReceiptTypeInput.IsEmpty)
				return false;

			if (!m_IsTotalMatch)
				return false;

			if (ProductInput.IsEmpty)
				return false;

			if (Correction.IsChecked)
			{
				if (CorrectionBaseInput.IsEmpty || CorrectionDateInput.IsEmpty || CorrectionDescriptionInput.IsEmpty || FpdCorrectionInput.IsEmpty)
					return false;
			}

			return true;
		}

		ReceiptJsonFile m_jsonFile = null;

		/// <summary>
		/// The first call creates the file from AsJson; later calls update and save the same file
		/// object, so repeated saves go to the same FileInfo. Errors are logged and returned inside
		/// the result instead of being thrown.
		/// </summary>
		public SaveReceiptToJsonResult SaveToJson()
		{
			try
			{
				if (m_jsonFile == null)
					m_jsonFile = new ReceiptJsonFile(AsJson());
				else
					m_jsonFile.Data.UpdateByViewModel(this);

				m_jsonFile.Save();
				return new SaveReceiptToJsonResult(m_jsonFile.FileInfo.FullName);
			}
			catch (Exception ex)
			{
				Logger.Error(ex, "ReceiptPageViewModel SaveToJson exception");
				return new SaveReceiptToJsonResult(ex);
			}
		}

		/// <summary>
		/// Reuses the data object of the existing file when there is one, so the next save writes
		/// the updated values.
		/// </summary>
		public ReceiptJsonData AsJson()
		{
			ReceiptJsonData receiptJson = null;
			if (m_jsonFile != null)
				receiptJson = m_jsonFile.Data;
			if (receiptJson == null)
				receiptJson = new ReceiptJsonData();
			receiptJson.UpdateByViewModel(this);
			return receiptJson;
		}

		void SubscribeCheckBoxes(BoolInputParam boolInput, bool subscribe)
		{
			if (boolInput == null) return;
			if (subscribe)
				boolInput.DataChanged += BoolInput_DataChanged;
			else
				boolInput.DataChanged -= BoolInput_DataChanged;
		}

		void SubscribeValidator(Validator validator, bool subscribe)
		{
			if (validator == null) return;
			if (subscribe)
				validator.IsValidChanged += Validator_IsValidChanged;
			else
				validator.IsValidChanged -= Validator_IsValidChanged;
		}

		void Validator_IsValidChanged(Validator validator)
		{
			if (validator == m_MainValidator)
				IsValidInput = validator.IsValid;
		}

		/// <summary>
		/// Checking a section adds not-empty checks for its inputs to that section's sub-validator,
		/// and unchecking clears that sub-validator, so an unchecked section never makes the main
		/// validator invalid.
		/// </summary>
		void BoolInput_DataChanged(InputParamData input)
		{
			if ((input is BoolInputParam boolInput))
			{
				if (boolInput == CorrectionCheckedInput)
				{
					if (boolInput.IsChecked)
					{
						m_CorrectionValidator.AddNotEmptyComboBox(CorrectionBaseInput);
						m_CorrectionValidator.AddNotEmptyInputCheck(CorrectionDateInput);
						m_CorrectionValidator.AddNotEmptyInputCheck(CorrectionDescriptionInput);
						m_CorrectionValidator.AddNotEmptyInputCheck(FpdCorrectionInput);
					}
					else
					{
						m_CorrectionValidator.Clear();
					}
				}
				else if (boolInput == CashierCheckedInput)
				{
					if (boolInput.IsChecked)
					{
						m_CashierValidator.AddNotEmptyInputCheck(CashierFioInput);
						m_CashierValidator.AddNotEmptyInputCheck(CashierInnInput);
					}
					else
					{
						m_CashierValidator.Clear();
					}
				}
				else if (boolInput == SupplierCheckedInput)
				{
					if (boolInput.IsChecked)
					{
						m_SupplierValidator.AddNotEmptyInputCheck(SupplierInnInput);
						m_SupplierValidator.AddNotEmptyInputCheck(SupplierNameInput);
					}
					else
					{
						m_SupplierValidator.Clear();
					}
				}
			}
		}

		/// <summary>
		/// The rule reports NonValid for an empty or invalid product list unless the receipt is a
		/// correction; passing false removes the rule for Products.
		/// </summary>
		void ValidateProducts(Validator validator, bool validate)
		{
			if (validate)
			{
				validator.Add(Products, nameof(Products.IsValid), (npc, pName) =>
				{
					if (pName == nameof(Products.IsEmpty) || pName == nameof(Products.IsValid))
					{
						if (npc is ProductsCollection product)
						{
							if (SelectedReceiptType == ReceiptType.Correction) return PropertyValidationResult.Valid;
							else if (product.IsEmpty || !product.IsValid) return PropertyValidationResult.NonValid;
							else return PropertyValidationResult.Valid;
						}
						else return PropertyValidationResult.UnKnown;

					}
					else return PropertyValidationResult.Skip;
				});
			}
			else
			{
				validator.Remove(Products);
			}
		}

		/// <summary>
		/// Releases the validators and products and detaches every handler that this class
		/// attached; any exception is logged rather than thrown, so disposal never fails for the
		/// caller.
		/// </summary>
		public void Dispose()
		{
			try
			{
				SubscribeValidator(m_MainValidator, false);
				m_HeaderValidator.Dispose();
				m_CorrectionValidator.Clear();
				m_CashierValidator.Dispose();
				m_SupplierValidator.Dispose();
				m_ProductsValidator.Dispose();
				m_MainValidator.Dispose();

				Products.Dispose();

				SubscribeApp(false);
				SubscribeProductsChanges(Products, false);
				SubscribeCheckBoxes(CorrectionCheckedInput, false);
				SubscribeCheckBoxes(CashierCheckedInput, false);
				SubscribeCheckBoxes(SupplierCheckedInput, false);
				SubscribeReceiptTypeChanged(false);
			}
			catch (Exception ex)
			{
				Logger.Error(ex, "ReceiptPageViewModel Dispose exception");
			}
		}

		/// <summary>
		/// Returns zero errors without any KKT call when no row carries a marker code; finally sets
		/// BuildingCheck on every path, including that early return.
		/// </summary>
		async Task<CheckMarkResult> CheckMarkerCodes()
		{
			int markedItemsCount = 0;
			try
			{
				// Selects the same rows that MapProductInfo later treats as marked: SetMark is on
				// and the code is not empty.
				List<ProductRowDataContext> markedItems = (from p in Products where (p.SetMark && !string.IsNullOrEmpty(p.MarkerCode.TypedData)) select p).ToList();

				if (markedItems.Count == 0)
				{
					return new CheckMarkResult() { ErrorsCount = 0 };
				}

				markedItemsCount = markedItems.Count;

				SubmitStatus = ReceiptBuildingStatus.CheckingMark;

				CheckmarkerCodesResult result = await CheckMarkerCodesAsync(markedItems);
				return new CheckMarkResult() {  ErrorsCount = result.ErrorsCount };
			}
			catch(Exception ex)
			{
				Logger.Error(ex, "CheckMarkerCodes exception");
				// An unexpected failure counts every marked item as an error, so SendReceipt shows
				// the warning instead of sending unchecked marks silently.
				return new CheckMarkResult() { ErrorsCount = markedItemsCount};
			}
			finally
			{
				SubmitStatus = ReceiptBuildingStatus.BuildingCheck;
			}
			
		}

		class CheckmarkerCodesResult
		{
			/// <summary>
			/// Число ошибок проверки маркировки товаров
			/// </summary>
			public int ErrorsCount { get; set; }
		}

		/// <summary>
		/// Runs the checks off the UI thread and in parallel, up to one per processor, and counts
		/// the failures.
		/// </summary>
		async Task<CheckmarkerCodesResult> CheckMarkerCodesAsync(IReadOnlyList<ProductRowDataContext> itemsWithMarkerCode)
		{
			return await Task.Run(() =>
			{
				System.Threading.Tasks.ParallelOptions options = new System.Threading.Tasks.ParallelOptions()
				{
					MaxDegreeOfParallelism = Environment.ProcessorCount
				};
				int errorsCount = 0;
				// Each item is handled on its own; a failure is counted and the loop continues
				// with the other items.
				Parallel.ForEach(itemsWithMarkerCode, options, item =>
				{
					try
					{
						item.CheckMCSTatus = ItemCheckMCStatus.Checking;

						CheckMCCommand command = new CheckMCCommand(KktHost);

						//переменные для обхода ошибки - обращения к Application.Current.Dispatcher за пределами UI потока
						string markerCodeVal = string.Empty;
						string CountVal = string.Empty;

						decimal decimalCountVal = 0;

						// The row inputs are read through the UI dispatcher, and their values are
						// copied into locals for the request.
						Application.Current.Dispatcher.Invoke(new Action(() => {
							markerCodeVal = item.MarkerCode.AsTagValue();
							CountVal = item.Count.AsTagValue();
							decimalCountVal = item.Count.AsDecimal();
						}));

						// _2003 is "1" for a whole count and "2" for a fractional one, e.g. a
						// count of 3 gives "1" and 1.5 gives "2".
						var response = command.Execute(new CheckMCRequestData()
						{
							_1023 = CountVal,
							_2000 = markerCodeVal,
							_2108 = "0",
							_2003 = ((decimalCountVal % 1) == 0) ? "1" : "2",
							_2100 = "0",
						});

						//Запись ответа в товар
						item.CheckMKResponse = response.DATA;



						// Only an OK response with _2106 equal to "15" counts as success; every
						// other response marks the row Failed, and MapProductInfo then sends fixed
						// mark values for that row.
						if (response.IsOK && response.DATA._2106 == "15")
						{
							App.Current.Dispatcher.Invoke(() => item.CheckMCSTatus = ItemCheckMCStatus.Success);
						}
						else
						{
							App.Current.Dispatcher.Invoke(() => item.CheckMCSTatus = ItemCheckMCStatus.Failed);
							// Interlocked keeps the shared counter correct while several items
							// finish at the same time.
							Interlocked.Increment(ref errorsCount);
						}
					}
					catch (Exception ex)
					{
						Application.Current.Dispatcher.Invoke(() => item.CheckMCSTatus = ItemCheckMCStatus.Failed);
						// An exception during one check marks that row Failed and counts it, in
						// the same way as a rejected response.
						Logger.Error(ex, $"CheckMarker on product '{item.Name}' on index '{Products.IndexOf(item)}' exception");
						Interlocked.Increment(ref errorsCount);
					}

				});

				// The count is read only after Parallel.ForEach has returned, so every increment
				// is included.
				return new CheckmarkerCodesResult() { ErrorsCount = errorsCount};
			});
		}
	}
}

/*
 * Drives the cash register (KKT) re-registration wizard. The user picks a reason, the reason
 * decides which step tabs are shown, and on submit a re-registration request is sent to the
 * register. The constructor first builds every input and step context. It then loads the
 * register's last registration data and pushes its tags into those contexts as the starting
 * values. OnSubmit copies that last registration into a new request and overlays only the fields
 * the chosen reason changes. It may first write a new OFD or OISM address to the register, then
 * sends the request and fills SubmitResult from the reply.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using Brivevex.Core;
using Brivevex.Core.Kkt;
using Brivevex.Core.Kkt.Commands;
using Brivevex.Core.Kkt.ENUMS;
using Brivevex.DataBase;
using Brivevex.DataBase.IO;
using Brivevex.Wpf.Types;
using Brivevex.Wpf.ViewModel.TabItemModels;
using NLog;
using ENUMS = Brivevex.Core.Kkt.ENUMS;

namespace Brivevex.Wpf.ViewModel
{
    /// <summary>
    /// Wizard context that is also the data context for the steps with no dedicated context
    /// (Reason, FnInfo, DeviceParams, ReRegReport), as GetSelectedStepContext shows.
    /// </summary>
    public class ReRegistratonWorkflowContext : TabWorkflowContext<ReRegistrationStepTitle>, IKktContext, IKktTagsCollection, IStepDataContext, IKktParamsStepContext, IOrgParamsStepContext, IOfdParamsStepContext
    {
        /// <summary>
        /// Register connection used by every command sent from OnSubmit and ChangeOfdUrl; it is not
        /// assigned in this class, so it must be set before submit.
        /// </summary>
        public KktHostInfo KktHost { get; set; }

        /// <summary>
        /// Holds only the checks for the currently selected step, because OnStepSelected clears it
        /// and refills it on every tab change.
        /// </summary>
        public Validator Validator { get; private set; } = new Validator();

        /// <summary>
        /// Set only through the SelectedReasonData setter; OnStepSelected uses it to enable fields
        /// and OnSubmit uses it to choose which contexts are mapped into the request.
        /// </summary>
        public ReRegistrionReason SelectedReason { get; set; }

        protected override string OnSubmitButtonText => "Перерегистрировать кассу";

        /// <summary>
        /// Payload of one entry in the Reason combo box: the reason, the code sent to the register
        /// and the tabs that reason shows.
        /// </summary>
        [DebuggerDisplay("{DebugDisplay()}")]
        public class ReasonDataContext
        {
            public ReRegistrionReason Reason { get; set; }

            /// <summary>
            /// Sent in tag 1205 on every submit and also in tag 1101 when the register uses FFD
            /// 1.0.
            /// </summary>
            public string KktReasonCode { get; set; }
           
            /// <summary>
            /// Steps whose tabs become visible when this reason is chosen; the order here does not
            /// matter because visibility follows tab order.
            /// </summary>
            public ReRegistrationStep[] VisibleSteps { get; set; }

            private string DebugDisplay()
            {
                // Debugger text such as "FnChanged : Reason | FnInfo | ReRegReport".
                return $"{this.Reason} : {(this.VisibleSteps == null ? "NULL" : string.Join<ReRegistrationStep>(" | ", (IEnumerable<ReRegistrationStep>) this.VisibleSteps))}";
            }
        }

        /// <summary>
        /// InitInputs must run first, because UpdateRegistrationInfo writes tags into the step
        /// contexts and trims the Reason list that InitInputs creates.
        /// </summary>
        public ReRegistratonWorkflowContext()
        {
            InitInputs();
            UpdateRegistrationInfo();
        }

        /// <summary>
        /// Last registration read from the register or from history; OnSubmit uses it as the base
        /// of the new request, and null makes both loading and submit report
        /// NoRegistrationInfoMessage.
        /// </summary>
        private RegDataResponseData m_currentRegistrationInfo;

        private const string NoRegistrationInfoMessage = "Не найдены данные последней регистрации ККТ, перерегистрация невозможна";

        private ReasonDataContext m_SelectedReasonData;

        /// <summary>
        /// Written by the Reason combo box items, which name this property, so choosing an entry
        /// updates the tabs and the selected reason at once.
        /// </summary>
        public ReasonDataContext SelectedReasonData
        {
            get => m_SelectedReasonData;
            set
            {
                // Reference comparison, so choosing the same entry again changes nothing and
                // raises no notification.
                if (m_SelectedReasonData == value)
                {
                    return;
                }

                m_SelectedReasonData = value;
                // A null value leaves tab visibility as it was, because the VisibleSteps setter
                // ignores null.
                this.VisibleSteps = value?.VisibleSteps;
                // Clearing the selection maps to UnKnown, which OnSubmit rejects with
                // NotSupportedException.
                this.SelectedReason = value?.Reason ?? ReRegistrionReason.UnKnown;

                // After a real reason is chosen, the wizard goes back to the first tab, which is
                // the Reason title in InitTabPages.
                if (this.SelectedReason != ReRegistrionReason.UnKnown)
                {
                    this.SwitchTab(0);
                }
               
                OnPropertyChanged();
            }
        }

        public ReRegistrationStep[] VisibleSteps
        {
            // Reads visibility back from the tabs, so the result is in tab order and not in the
            // order the setter received.
            get => this.TabItems.Where(s => s.IsVisible).Select(s => s.Step).ToArray();
            set
            {
                if (value == null)
                {
                    return;
                }

                // Visible tabs are numbered from 1 in tab order. For FnChanged (Reason, FnInfo,
                // ReRegReport) they get 1, 2 and 3, and hidden tabs keep their old VisibleIndex.
                int index = 1;

                foreach (var tab in this.TabItems)
                {
                    // Only membership is tested; duplicates or order in the array have no effect.
                    var status = value.Any(v => tab.Step == v);

                    tab.IsVisible = status;

                    if (status)
                    {
                        tab.VisibleIndex = index++;
                    }
                }
            }
        }

        private OrgParamsStepContext m_OrgParamsContext;

        public OrgParamsStepContext OrgParamsContext
        {
            get => m_OrgParamsContext;
            set
            {
                if (m_OrgParamsContext == value)
                {
                    return;
                }

                m_OrgParamsContext = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Runs on every tab change: records the step, resets validation, and sets field state and
        /// checks for that step.
        /// </summary>
        override protected void OnStepSelected(SelectedTitle title)
        {
            base.OnStepSelected(title);
            // A null title or title data selects UnKnown, which falls through the switch and
            // leaves the validator empty.
            this.SelectedStep = title?.TitleData?.Step ?? ReRegistrationStep.UnKnown;

            // Without clearing, checks from an earlier step would still block moving on from this
            // one.
            Validator.Clear();

            switch (SelectedStep)
            {
                case ReRegistrationStep.OrgParams:

                    switch (this.SelectedReason)
                    {
                        // Address change keeps name, INN and e-mail locked; only address and place
                        // of installation can be edited.
                        case ReRegistrionReason.KKtAddressChanged:

                            OrgParamsContext.OrgName.IsEnabled = false;
                            OrgParamsContext.OrgInn.IsEnabled = false;
                            OrgParamsContext.Email.IsEnabled = false;
                            OrgParamsContext.Address.IsEnabled = true;
                            OrgParamsContext.Place.IsEnabled = true;

                            break;

                        // Name change allows name and INN, and locks e-mail, address and place.
                        case ReRegistrionReason.KktNameChanged:

                            OrgParamsContext.OrgName.IsEnabled = true;
                            OrgParamsContext.OrgInn.IsEnabled = true;
                            OrgParamsContext.Email.IsEnabled = false;
                            OrgParamsContext.Address.IsEnabled = false;
                            OrgParamsContext.Place.IsEnabled = false;

                            break;

                        // Every other reason (Other in practice) unlocks all five organization
                        // fields.
                        default:

                            OrgParamsContext.OrgName.IsEnabled = true;
                            OrgParamsContext.OrgInn.IsEnabled = true;
                            OrgParamsContext.Email.IsEnabled = true;
                            OrgParamsContext.Address.IsEnabled = true;
                            OrgParamsContext.Place.IsEnabled = true;

                            break;
                    }

                    break;
                case ReRegistrationStep.FnInfo:

                    // Refills the FN serial from the register's last FN reply each time the tab
                    // opens, so earlier typing on this step is replaced; a missing reply gives
                    // null.
                    FnNumberInput.TypedData = App.Context.SelectedKkt?.FnInfo?.LastFnResponse?.FN_SERIAL;

                    // Blocks leaving the step while the FN number is empty.
                    Validator.AddNotEmptyInputCheck(FnNumberInput);

                    break;
                case ReRegistrationStep.DeviceParams:

                    // Device number must be filled before leaving the DeviceParams step.
                    Validator.AddNotEmptyInputCheck(DeviceNumber);

                    break;
            }
        }

        private ReRegistrationStep m_SelectedStep;

        public ReRegistrationStep SelectedStep
        {
            get => m_SelectedStep;
            set
            {
                if (m_SelectedStep == value)
                {
                    return;
                }

                m_SelectedStep = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The order of this list is the tab order used by VisibleSteps and VisibleIndex; only the
        /// Reason tab is visible and selected until a reason is chosen.
        /// </summary>
        override protected WorkflowStepsTitlesCollection<ReRegistrationStepTitle> InitTabPages()
        {
            var result = new ReRegistrationStepsTitles()
                             {
                                 new ReRegistrationStepTitle(ReRegistrationStep.Reason)
                                     {
                                         Title = "Причина перерегистрации",
                                         IsSelected = true
                                     },
                                 new ReRegistrationStepTitle(ReRegistrationStep.OrgParams)
                                     {Title = "Реквизиты организации", IsVisible = false},
                                 new ReRegistrationStepTitle(ReRegistrationStep.KktParams)
                                     {Title = "Параметры касс", IsVisible = false},
                                 new ReRegistrationStepTitle(ReRegistrationStep.FnInfo)
                                     {Title = "Информация о ФН", IsVisible = false},
                                 new ReRegistrationStepTitle(ReRegistrationStep.DeviceParams)
                                     {Title = "Параметры автоматического устройства", IsVisible = false},
                                 new ReRegistrationStepTitle(ReRegistrationStep.OfdInfo)
                                     {Title = "Информация об ОФД", IsVisible = false},
                                 new ReRegistrationStepTitle(ReRegistrationStep.ReRegReport)
                                     {Title = "Отчет о Перерегистрациии", IsVisible = false},
                             };

            return result;
        }

        /// <summary>
        /// Starts as "Далее"; nothing in this class changes it.
        /// </summary>
        private string m_SubmitButtonText = "Далее";
        public string SubmitButtonText
        {
            get => m_SubmitButtonText;
            set
            {
                if (m_SubmitButtonText == value)
                {
                    return;
                }

                m_SubmitButtonText = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Maps a tag number to the input that receives it; SetTag writes incoming tags through it
        /// and GetTags reads it. InitInputs registers only tag 1041.
        /// </summary>
        private readonly Dictionary<int, ITag> m_tagPropertyMapping = new Dictionary<int, ITag>();



        /// <summary>
        /// Combo box bound to tag 1209, titled as the FFD version selector.
        /// </summary>
        private ComboBoxTagValuesContext m_FfdVersion;

        public ComboBoxTagValuesContext FfdVersion
        {
            get => this.m_FfdVersion;

            set
            {
                if (this.m_FfdVersion == value)
                {
                    return;
                }

                this.m_FfdVersion = value;
                this.OnPropertyChanged();
            }
        }

        /// <summary>
        /// Combo box of re-registration reasons; UpdateRegistrationInfo may remove entries from its
        /// collection.
        /// </summary>
        private ComboBoxInputData m_Reason;
        public ComboBoxInputData Reason
        {
            get => this.m_Reason;

            set
            {
                if (this.m_Reason == value)
                {
                    return;
                }

                this.m_Reason = value;
                this.OnPropertyChanged();
            }
        }

        private KktParamsStepContext m_KktParamsContext;

        public KktParamsStepContext KktParamsContext
        {
            get => this.m_KktParamsContext;

            set
            {
                if (this.m_KktParamsContext == value)
                {
                    return;
                }

                this.m_KktParamsContext = value;
                this.OnPropertyChanged();
            }
        }

        private OfdParamsStepContext m_OfdParamsContext;
        public OfdParamsStepContext OfdParamsContext
        {
            get => this.m_OfdParamsContext;

            set
            {
                if (this.m_OfdParamsContext == value)
                {
                    return;
                }

                this.m_OfdParamsContext = value;
                this.OnPropertyChanged();
            }
        }

        private FnNumberInput m_FnNumberInput;
        public FnNumberInput FnNumberInput
        {
            get => this.m_FnNumberInput;

            set
            {
                if (this.m_FnNumberInput == value)
                {
                    return;
                }

                this.m_FnNumberInput = value;
                this.OnPropertyChanged();
            }
        }

        private StringInputParam m_DeviceNumber;
        public StringInputParam DeviceNumber
        {
            get => this.m_DeviceNumber;

            set
            {
                if (this.m_DeviceNumber == value)
                {
                    return;
                }

                this.m_DeviceNumber = value;
                this.OnPropertyChanged();
            }
        }

        /// <summary>
        /// Creates all inputs and step contexts; each step context gets InitInputs before
        /// UpdateRegistrationInfo sends it any tags.
        /// </summary>
        private void InitInputs()
        {
            this.FfdVersion = new ComboBoxTagValuesContext(1209)
            {
                Title = "Версия ФФД"
            };

            // Two choices whose tag values are "3" and "4", shown as "1.1" and "1.2".
            this.FfdVersion.ValuesCollection = new ComboBoxTagValuesCollection
                                             {
                                                 new Types.InputParams.TagValueStringInputComboboxItem(1209)
                                                     { Title = "1.1", KktTagValue = "3" },
                                                 new Types.InputParams.TagValueStringInputComboboxItem(1209)
                                                     { Title = "1.2", KktTagValue = "4" }
                                             };
            // Null when no register is selected or it has no last reply.
            var ffdVersion = App.Context.SelectedKkt?.LastResponse?.ParseFfdVersion();

            switch (ffdVersion)
            {
                case ENUMS.FfdVersion.v_1_0:
                    this.FfdVersion.ValuesCollection.SelectedIndex = 0;
                    break;
                case ENUMS.FfdVersion.v_1_1:
                    this.FfdVersion.ValuesCollection.SelectedIndex = 1;
                    break;
                case ENUMS.FfdVersion.v_1_2:
                    this.FfdVersion.ValuesCollection.SelectedIndex = 2;
                    break;

                case ENUMS.FfdVersion.UnKnown:
                default:
                    this.FfdVersion.ValuesCollection.SelectedIndex = 1;
                    break;
            }

            // The selection that stays: index 1 ("1.2") when the register reports FFD 1.2,
            // otherwise index 0 ("1.1"), including for an unknown version.
            if (ffdVersion == ENUMS.FfdVersion.v_1_2)
            {
                this.FfdVersion.ValuesCollection.SelectedIndex = 1;
            }
            else
            {
                this.FfdVersion.ValuesCollection.SelectedIndex = 0;
            }

            // Empty input is not allowed; the container created next links this input to tag 1041,
            // so loaded registration data prefills it through SetTag.
            this.FnNumberInput = new FnNumberInput { AllowEmptyInput = false };
            m_tagPropertyMapping.Add(1041, FnNumberInput.AsStringTagContainer(1041));

            // Device number input, checked for emptiness only on the DeviceParams step.
            this.DeviceNumber = new StringInputParam() { Title = "Номера автоматического устройства", AllowEmptyInput = false };

            this.KktParamsContext = new KktParamsStepContext();
            KktParamsContext.InitInputs();

            this.OrgParamsContext = new OrgParamsStepContext();
            OrgParamsContext.InitInputs();

            // The OFD context is told it works in the re-registration scenario before its inputs
            // are created.
            this.OfdParamsContext = new OfdParamsStepContext { Scenario = RegistrationScenario.ReRegistration };
            OfdParamsContext.InitInputs();

            // Seven reasons. Each entry stores its ReasonDataContext into SelectedReasonData when
            // chosen, and every list of visible steps starts with Reason and ends with
            // ReRegReport.
            this.Reason = new ComboBoxInputData
            {
                Title = "Причина перерегистрации",
                ValuesCollection = new ComboBoxBoolParamsCollection
                {
                    new ComboBoxBoolValueParam(this, nameof(this.SelectedReasonData))
                        {
                            Title = "Замена фискального накопителя",
                            Value = new ReasonDataContext{  Reason = ReRegistrionReason.FnChanged, KktReasonCode = REREG_REASON.FN.ToPostValue(),
                                VisibleSteps = new ReRegistrationStep[]
                                           {
                                               ReRegistrationStep.Reason,
                                               ReRegistrationStep.FnInfo,
                                               ReRegistrationStep.ReRegReport,
                                           }}
                        },

                    new ComboBoxBoolValueParam(this, nameof(this.SelectedReasonData))
                        {
                            Title = "Изменение адреса и места установки",
                            Value = new ReasonDataContext
                                        {
                                            Reason = ReRegistrionReason.KKtAddressChanged,
                                            KktReasonCode = REREG_REASON.ADDRESS.ToPostValue(),
                                            VisibleSteps = new ReRegistrationStep[]
                                                               {
                                                                   ReRegistrationStep.Reason,
                                                                   ReRegistrationStep.OrgParams,
                                                                   ReRegistrationStep.ReRegReport,
                                                               }
                                        }
                        },

                    new ComboBoxBoolValueParam(this, nameof(this.SelectedReasonData))
                        {
                            Title = "Смена оператора фискальных данных",
                            Value = new ReasonDataContext{  Reason = ReRegistrionReason.FiscalOperatorChanged, KktReasonCode = REREG_REASON.OFD.ToPostValue(),
                                VisibleSteps = new ReRegistrationStep[]
                                           {
                                               ReRegistrationStep.Reason,
                                               ReRegistrationStep.OfdInfo,
                                               ReRegistrationStep.ReRegReport,
                                           }}
                        },


                    new ComboBoxBoolValueParam(this, nameof(this.SelectedReasonData))
                        {
                            Title = "Переход ККТ из автономного режима в обычный",
                            Value = new ReasonDataContext{  Reason = ReRegistrionReason.FromAutoToCommon, KktReasonCode = REREG_REASON.FROM_AUTONOMUS.ToPostValue(),
                                VisibleSteps = new ReRegistrationStep[]
                                           {
                                               ReRegistrationStep.Reason,
                                               ReRegistrationStep.ReRegReport,
                                           }}
                        },

                    new ComboBoxBoolValueParam(this, nameof(this.SelectedReasonData))
                        {
                            Title = "Переход ККТ из обычного режима в автономный",
                            Value = new ReasonDataContext {Reason = ReRegistrionReason.FromCommonToAuto, KktReasonCode = REREG_REASON.TO_AUTONOMUS.ToPostValue(),
                                VisibleSteps = new ReRegistrationStep[]
                                           {
                                               ReRegistrationStep.Reason,
                                               ReRegistrationStep.ReRegReport,
                                           }}
                        },

                    new ComboBoxBoolValueParam(this, nameof(this.SelectedReasonData))
                        {
                            Title = "Изменение наименования пользователя ККТ",
                            Value = new ReasonDataContext{  Reason = ReRegistrionReason.KktNameChanged, KktReasonCode = REREG_REASON.USER_NAME.ToPostValue(),
                                VisibleSteps = new ReRegistrationStep[]
                                           {
                                               ReRegistrationStep.Reason,
                                               ReRegistrationStep.OrgParams,
                                               ReRegistrationStep.ReRegReport,
                                           }}
                        },

                    new ComboBoxBoolValueParam(this, nameof(this.SelectedReasonData))
                        {
                            Title = "Другое",
                            Value = new ReasonDataContext
                                        {
                                            Reason = ReRegistrionReason.Other,
                                            KktReasonCode = REREG_REASON.OTHERS.ToPostValue(),
                                            VisibleSteps = new ReRegistrationStep[]
                                                               {
                                                                   ReRegistrationStep.Reason,
                                                                   ReRegistrationStep.OrgParams,
                                                                   ReRegistrationStep.KktParams,
                                                                   ReRegistrationStep.OfdInfo,
                                                                   ReRegistrationStep.ReRegReport,
                                                               }
                                        }
                        },
                }
            };
        }

        /// <summary>
        /// Picks the data context for a tab: the organization, register and OFD tabs have their own
        /// contexts, and every other step, or a null title, uses this object.
        /// </summary>
        override protected IStepDataContext GetSelectedStepContext(ReRegistrationStepTitle selectedItemTitle)
        {
            var result = (selectedItemTitle?.Step ?? ReRegistrationStep.UnKnown);

            switch (result)
            {
                case ReRegistrationStep.OrgParams:
                    return OrgParamsContext;

                case ReRegistrationStep.KktParams:
                    return KktParamsContext;

                case ReRegistrationStep.OfdInfo:
                    return OfdParamsContext;

                default:
                    return this;
            }
        }

        /// <summary>
        /// Builds the request from the last registration plus reason-specific changes, may write
        /// new OFD or OISM addresses, sends the command and fills SubmitResult. Any failure is
        /// shown to the user and the wizard steps back.
        /// </summary>
        protected override void OnSubmit()
        {
            // Declared outside try so the catch block can show the register's own error
            // description.
            ResponseJson<FiscalDocResponseData> resultResponse = null;

            try
            {
                var lastResponse = App.Context.SelectedKkt?.LastResponse;

                // Version priority: the application-wide setting, then the version parsed from the
                // last reply, then 1.1 when neither is known.
                var ffdVersion = App.Context.FfdVersion ?? lastResponse?.ParseFfdVersion() ?? ENUMS.FfdVersion.v_1_1;

                bool isF12 = ffdVersion == ENUMS.FfdVersion.v_1_2;

                var orgData = OrgParamsContext?.SelectedValues;
                var kktData = KktParamsContext?.SelectedValues;
                var ofdData = OfdParamsContext?.Selectedvalues;
                // One timestamp is used for both the request and SubmitResult.RegDate, so they
                // match.
                var regDate = DateTime.Now;

                var cmdData = new ReRegistrationRequestData();

                // Starts from a copy of the last registration's tags, so fields the chosen reason
                // does not touch are sent unchanged; a null registration throws here and ends in
                // the catch block.
                TagHelper.MapTags(m_currentRegistrationInfo,
                          cmdData);

                // MODE is copied on its own line; the Other branch replaces it later from the
                // register parameters.
                cmdData.MODE = m_currentRegistrationInfo.MODE;

                // Tag 1205 is an array holding the single code of the chosen reason.
                cmdData._1205 = new[] {this.SelectedReasonData.KktReasonCode};

                // Registration time is sent as Unix time.
                cmdData._1012 = Brivevex.Core.Global.ToUnixTime(regDate);
                // Default is "0"; only FromCommonToAuto sends "1".
                cmdData._1002 = "0";

                // For FFD 1.0 the reason code goes into tag 1101 first. Reasons that assign 1101
                // below override it; for example FnChanged ends with "1".
                if (ffdVersion == ENUMS.FfdVersion.v_1_0)
                {
                    cmdData._1101 = this.SelectedReasonData.KktReasonCode;
                }

                if (isF12)
                {
                    // Usage signs are sent only for FFD 1.2; a null list becomes an empty array so
                    // the tag is still present.
                    cmdData._1290 = kktData.KktUsageSigns ?? new string[0];
                }

                // In automatic mode, the device number and automatic address from the register
                // step are sent as well.
                if (kktData.AutomaticMode)
                {
                    cmdData._1036 = kktData.AutomaticDeviceNumber;
                    cmdData._1009 = kktData.AutomaticAddress;
                }

                // Each reason overlays only the contexts its tabs edited onto the copied
                // registration.
                switch (SelectedReason)
                {
                    case ReRegistrionReason.KktDataChanged:

                        TagHelper.MapTags(this.KktParamsContext, cmdData);
                        cmdData.MODE = this.KktParamsContext.SelectedValues.MODE;

                        // With data encryption on, "0" is put first in MODE: ["1","2"] becomes
                        // ["0","1","2"]. UpdateRegistrationInfo reads "0" back as EncodeData.
                        if (ofdData.IsEncodeData)
                        {
                            List<string> tmpLst = new List<string>(cmdData.MODE);
                            tmpLst.Insert(0, "0");
                            cmdData.MODE = tmpLst.ToArray();
                        }

                        cmdData._1101 = "4";
                        break;

                    case ReRegistrionReason.FnChanged:
                        // FN change sends the serial typed or prefilled on the FnInfo step.
                        cmdData._1041 = FnNumberInput.TypedData;
                        cmdData._1101 = "1";
                        break;

                    case ReRegistrionReason.FiscalOperatorChanged:
                        TagHelper.MapTags(this.OfdParamsContext, cmdData);

                        // The new OFD address is written to the register before the
                        // re-registration command is sent.
                        ChangeOfdUrl();

                        cmdData._1101 = "2";

                        break;

                    case ReRegistrionReason.FromAutoToCommon:

                        cmdData._1002 = "0";
                        cmdData._1101 = "4";
                        break;

                    case ReRegistrionReason.FromCommonToAuto:

                        // Switching to autonomous mode is the only case that sets tag 1002 to "1".
                        cmdData._1002 = "1";
                        cmdData._1101 = "4";

                        break;

                    // Address and name changes both take their values from the organization step;
                    // OnStepSelected decides which of its fields were editable.
                    case ReRegistrionReason.KKtAddressChanged:
                    case ReRegistrionReason.KktNameChanged:

                        TagHelper.MapTags(OrgParamsContext, cmdData);

                        break;

                    // Other takes values from the register, organization and OFD steps and
                    // rebuilds MODE the same way as above.
                    case ReRegistrionReason.Other:

                        TagHelper.MapTags(KktParamsContext, cmdData);
                        cmdData.MODE = KktParamsContext.SelectedValues.MODE;

                        if (ofdData.IsEncodeData)
                        {
                            List<string> tmpLst = new List<string>(cmdData.MODE);
                            tmpLst.Insert(0, "0");
                            cmdData.MODE = tmpLst.ToArray();
                        }

                        TagHelper.MapTags(OrgParamsContext, cmdData);
                        TagHelper.MapTags(OfdParamsContext, cmdData);

                        ChangeOfdUrl();
                        break;

                    case ReRegistrionReason.UnKnown:
                    default:
                        // Reaches the catch block, which shows the generic error and steps the
                        // wizard back.
                        throw new NotSupportedException($"Not supported reason: {SelectedReason}");
                }

                // For FFD 1.2 the OISM address is written only when a new one is given and it
                // differs from the register's current one. A failed write is only logged and
                // re-registration still goes ahead.
                if (isF12)
                {
                    var newOismUrl = ofdData.Get_OISM_URL();
                    if (!string.IsNullOrEmpty(newOismUrl)
                     && lastResponse.OISM_URL.Get_URL() != newOismUrl)
                    {
                        var cmdOismResult = new WriteParamsCommand(this.KktHost)
                                                .Execute(new WriteParamsRequestData
                                                             {
                                                                 OISM_URL = newOismUrl
                                                             });

                        if (!cmdOismResult.IsOK)
                        {
                            Logger.Error($"ReRegistration WRITE OISM_URL '{newOismUrl}' failed.\r\nResponse: '{cmdOismResult.RESULT}'");
                        }
                    }
                }

                // A reply that is not OK is turned into an exception carrying its RESULT text, so
                // it is handled like any other failure.
                resultResponse = new ReRegisterCommand(this.KktHost)
                                     .Execute(cmdData);

                if (!resultResponse.IsOK)
                {
                    throw new InvalidOperationException(resultResponse.RESULT);
                }

                // The report title falls back to "Результат" when there is no organization data.
                SubmitResult.TableTitle = orgData?.Name ?? "Результат";
                SubmitResult.RegDate = regDate;
                SubmitResult.FD_ID = resultResponse.DATA.FD_ID;
                SubmitResult.FPD = resultResponse.DATA.FPD;

                SubmitResult.Address = orgData.Address;
                SubmitResult.Place = orgData.Place;

                SubmitResult.CashierName = App.Context.CurrentCashier.FIO;

                SubmitResult.OrgInn = orgData.INN;

                SubmitResult.OFD = ofdData.Name;
                SubmitResult.OfdSite = this.OfdParamsContext.GetSitePort();
                SubmitResult.KktRegNumber = App.Context.SelectedKkt.KktRegNumber;
                // The FN number shown is from the register's last reply, not the number typed on
                // the FnInfo step.
                SubmitResult.FnRegNumber = App.Context.SelectedKkt.LastResponse.FN_SERIAL;


                // Reloads registration data on the selected register so later screens see the new
                // registration.
                App.Context.SelectedKkt.RefreshRegistrationInfo();

                App.SetPreviosButtonAction(this.PreviosPageAction);

                // LastDocId is updated only when FD_ID parses as an integer; otherwise it keeps
                // its old value.
                if (int.TryParse(resultResponse?.DATA?.FD_ID ?? string.Empty, out int last))
                {
                    App.Context.SelectedKkt.LastDocId = last;
                }
            }
            catch (Exception ex)
            {
                // Every failure, from a null registration to a rejected command, is logged with
                // its exception before the user is told.
                Logger.Error(ex, "ReRegistratonWorkflowContext submit error");

                string msg = "Не удалось перерегистрировать ККТ с указанными параметрами.\r\n" + "Пожалуйста, повторите процедуру перерегистрации и проверьте корректность вводимых данных";
                // Message priority: the generic text, replaced by NoRegistrationInfoMessage when
                // no registration was loaded, and both replaced by the register's own error
                // description when there is one.
                if (m_currentRegistrationInfo == null)
                    msg = NoRegistrationInfoMessage;

                // try get error from command
                if (!string.IsNullOrEmpty(resultResponse?.ErrorDescription))
                {
                    msg = resultResponse.ErrorDescription;
                }

                App.ShowErrorMessage(msg, "Ошибка", "OK", "OnSubmit");

                // Returns the wizard to the previous step so the user can correct the data and
                // submit again.
                this.PreviosStep();
            }
        }

        /// <summary>
        /// Loads the last registration, falling back to history in the FN-change scenario, and
        /// copies its tags, MODE codes and 1290 usage signs into the step inputs.
        /// </summary>
        private void UpdateRegistrationInfo()
        {
            try
            {
                // Unlike OnSubmit, this does not read App.Context.FfdVersion: only the register's
                // own version counts, with 1.1 as the default.
                var ffdVersion = App.Context.SelectedKkt?.LastResponse?.ParseFfdVersion() ?? ENUMS.FfdVersion.v_1_1;

                bool isF12 = ffdVersion == ENUMS.FfdVersion.v_1_2;


                this.m_currentRegistrationInfo = App.Context?.SelectedKkt?.RegistrationInfo?.LastRegistrationResponse;

                // When the register has no stored registration and the app is in the FN-change
                // scenario, the last registration is looked up in history by register serial, FN
                // serial and registration number.
                if (this.m_currentRegistrationInfo == null && App.IsFnChangedScenario())
                {
                    var kkt = App.Context?.SelectedKkt;
                    var kktSerial = kkt?.LastResponse?.KKT_SERIAL;
                    var fnSerial = kkt?.LastResponse.FN_SERIAL;
                    var rnm = kkt.KktRegNumber;

                    this.m_currentRegistrationInfo = RegistrationHistoryManager.FindLastRegistrationByRnm(kktSerial, fnSerial, rnm)?.RegData;

                    //прячем из списка причин перерегистрации все, кроме "замены ФН"
                    var removingReasons = this.Reason.ValuesCollection.Select(r => r.Value).OfType<ReasonDataContext>().Where(r => r.Reason != ReRegistrionReason.FnChanged).ToList();

                    // The list of reasons to remove is built with ToList before this loop, so
                    // removing items does not change a collection that is being enumerated;
                    // matching on Value finds the combo box item that holds each payload.
                    foreach (var removingReason in removingReasons)
                    {
                        var removeItem = this.Reason.ValuesCollection.FirstOrDefault(r => r.Value == removingReason);

                        if (removeItem != null)
                        {
                            this.Reason.ValuesCollection.Remove(removeItem);
                        }
                    }

                }

                // The user is told, and the thrown exception is caught and logged at the bottom of
                // this method. The wizard opens with empty prefill, and OnSubmit then fails with
                // the same message.
                if (this.m_currentRegistrationInfo == null)
                {
                    App.ShowErrorMessage(NoRegistrationInfoMessage);
                    throw new InvalidOperationException("NO_REGISTRATION_INFO");
                }

                // Each tag is offered to every context; SetTag on this object ignores tag numbers
                // it has no mapping for.
                foreach (var tag in TagHelper.GetTags(m_currentRegistrationInfo))
                {
                    OrgParamsContext.SetTag(tag);
                    OfdParamsContext.SetTag(tag);
                    KktParamsContext.SetTag(tag);

                    this.SetTag(tag);
                }

                // MODE codes turn on register checkboxes by property name: "1" sets AutonomusMode
                // and "2" sets AutomaticMode.
                if (m_currentRegistrationInfo.MODE != null && m_currentRegistrationInfo.MODE.Length > 0)
                {
                    string[] modes = m_currentRegistrationInfo.MODE ?? new string[0];

                    foreach (var modeCb in KktParamsContext.KktModes)
                    {
                        switch (modeCb.ContextPropertyName)
                        {
                            case "Services":

                                // For FFD 1.0 and 1.1, Services is read from MODE code "3"; for
                                // 1.2 it is set from code "9" of tag 1290 below.
                                if (ffdVersion == ENUMS.FfdVersion.v_1_1 || ffdVersion == ENUMS.FfdVersion.v_1_0)
                                {
                                    modeCb.Data = modes.Any(m => m == "3");
                                }
                                break;

                            case "AutonomusMode":
                                modeCb.Data = modes.Any(m => m == "1");
                                break;

                            case "AutomaticMode":
                                modeCb.Data = modes.Any(m => m == "2");
                                break;

                            case "Intenet":
                                // Intenet follows MODE code "5" only before FFD 1.2; for 1.2 it
                                // comes from tag 1290.
                                if (ffdVersion == ENUMS.FfdVersion.v_1_1 || ffdVersion == ENUMS.FfdVersion.v_1_0)
                                {
                                    modeCb.Data = modes.Any(m => m == "5");
                                }
                                break;
                        }
                    }

                    // MODE code "0" switches on data encryption in the OFD step, which OnSubmit
                    // turns back into a leading "0".
                    OfdParamsContext.EncodeData.TypedData = modes.Any(m => m == "0");
                }

                // Usage signs are read only for FFD 1.2 and only when tag 1290 has values.
                if (isF12 && !m_currentRegistrationInfo._1290.IsNullOrEmpty())
                {
                    // Признаки применения
                    foreach (var KktUsageCode in (m_currentRegistrationInfo._1290 ?? new String[0]))
                    {
                        switch (KktUsageCode)
                        {
                            // Each known code sets the flag in the selected values and ticks the
                            // matching checkbox; continue skips the log line below.
                            case "1": KktParamsContext.SelectedValues.AutomaticGadget = true; this.SetKktPropertyChecked("AutomaticGadget"); continue;
                            case "5": KktParamsContext.SelectedValues.Intenet = true; this.SetKktPropertyChecked("Intenet"); continue;
                            case "6": KktParamsContext.SelectedValues.Aktsiz = true; this.SetKktPropertyChecked("Aktsiz"); continue;
                            case "8": KktParamsContext.SelectedValues.Mark = true; this.SetKktPropertyChecked("Mark"); continue;
                            case "9": KktParamsContext.SelectedValues.Services = true; this.SetKktPropertyChecked("Services"); continue;
                            case "10": KktParamsContext.SelectedValues.Azart = true; this.SetKktPropertyChecked("Azart"); continue;
                            case "11": KktParamsContext.SelectedValues.Loto = true; this.SetKktPropertyChecked("Loto"); continue;
                            case "12": KktParamsContext.SelectedValues.Lombard = true; this.SetKktPropertyChecked("Lombard"); continue;
                            case "13": KktParamsContext.SelectedValues.Insurance = true; this.SetKktPropertyChecked("Insurance"); continue;
                        }

                        // Reached only by codes missing from the switch, for example "7", which is
                        // logged and ignored.
                        Logger.Error("Map 1290 error: UnKnown value: '" + KktUsageCode + "'");
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Error(e, "ReRegistratonWorkflowContext UpdateRegistrationInfo");
            }
        }

        /// <summary>
        /// Ticks every checkbox with this property name in both the usage list and the mode list,
        /// because a name such as Services can appear in either.
        /// </summary>
        private void SetKktPropertyChecked(string propertyName)
        {
            var usage = KktParamsContext.KktUsages.FirstOrDefault(u => u.ContextPropertyName == propertyName);

            if (usage != null)
            {
                usage.TypedData = true;
            }
            var mode = KktParamsContext.KktModes.FirstOrDefault(m => m.ContextPropertyName == propertyName);

            if (mode != null)
            {
                mode.TypedData = true;
            }
        }

        /// <summary>
        /// Null tags and tags with no mapping are ignored, so this is safe to call with every tag
        /// of a registration.
        /// </summary>
        public void SetTag(ITag tag)
        {
            if (tag == null)
            {
                return;
            }

            if (m_tagPropertyMapping.ContainsKey(tag.Number))
            {
                TagHelper.MapTag(tag, m_tagPropertyMapping[tag.Number]);
            }
        }

        /// <summary>
        /// Writes the OFD address from the OFD step to the register only when it differs from the
        /// register's current address after trimming.
        /// </summary>
        private void ChangeOfdUrl()
        {
            // Смена адреса сайта ОФД

            var orgWebSite = App.Context.SelectedKkt?.LastResponse?.OFD_URL?.RawSitePort?.Trim();
            var newSite = OfdParamsContext.GetSitePort();

            if (newSite != orgWebSite)
            {
                var command = new WriteParamsCommand(this.KktHost);
                var result = command.Execute(new WriteParamsRequestData { OFD_URL = newSite });

                // A null result counts as a failure; it is only logged and the caller carries on.
                if (!(result?.IsOK == true))
                {
                    Logger.Error($"ReRegistratonWorkflowContext set OFD_URL error. Response: {command.Response?.DATA?.RawErrorResponse ?? "NULL"}");
                }

                //  Hack: Даем ккт прочухаться после изменения адреса сайта ОФД
                Task.Delay(1000).Wait();
            }
        }

        /// <summary>
        /// Returns only the inputs in the tag mapping, which here is the FN number container for
        /// tag 1041.
        /// </summary>
        public IEnumerable<ITag> GetTags()
        {
            return m_tagPropertyMapping.Values;
        }
    }
}

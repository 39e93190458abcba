/*
 * Builds the cash-register parameter step: InitInputs creates the taxation, agent, mode and usage
 * inputs for the context's FFD version and registers the tag-backed ones in m_tagPropertyMapping,
 * keyed by tag number. SetTag and GetTags read and write those inputs through that dictionary.
 * Change handlers keep the internet mode exclusive of the autonomous and automatic modes. Dispose
 * unsubscribes those handlers, then releases the collections. InitInputs must run before the tag
 * methods, because they only see what it has registered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brivevex.Core;
using Brivevex.Core.Kkt;
using Brivevex.Core.Kkt.ENUMS;
using Brivevex.Wpf.Commands;
using Brivevex.Wpf.Types;

namespace Brivevex.Wpf.ViewModel.TabItemModels
{
    public class KktParamsStepContext : ViewModelBase, IStepDataContext, IKktTagsCollection
    {
        /// <summary>
        /// Tag numbers used as keys in m_tagPropertyMapping and passed to the inputs they create.
        /// </summary>
        private const int TaxationVariantTag = 1062;
        private const int AgentsVariantsTag = 1057;
        private const int InternetTag = 1108;
        private const int LotteryTag = 1126;
        private const int GamblingTag = 1193;
        private const int ExciseTag = 1207;
        private const int UsageConditionsTag = 1290;

        /// <summary>
        /// Each read of this property creates a new ActionCommand around TaxPrioritiesSelect.
        /// </summary>
        public ActionCommand TaxPrioritiesSelectCommand => new ActionCommand(TaxPrioritiesSelect);

        /// <summary>
        /// One entry per tag number that SetTag may route and GetTags returns. Dictionary.Add
        /// throws on a key that is already present, so InitInputs can populate it only once per
        /// instance.
        /// </summary>
        private readonly Dictionary<int, ITag> m_tagPropertyMapping = new Dictionary<int, ITag>();

        /// <summary>
        /// The popup gets TaxationPriors itself as its radio-button values. Choices made there
        /// therefore land directly in this context's collection.
        /// </summary>
        private void TaxPrioritiesSelect()
        {
            App.ShowPopUp(new RegistrationTaxPriorityContext
            {
                OnCancelCommand = new ActionCommand(() =>
                {
                    // Cancel clears every selection before closing, so an aborted popup leaves no
                    // priority chosen.
                    TaxationPriors.ChangeSelectedAll(false);
                    App.HidePopUp();
                }),
                OnSelectCommand = new ActionCommand(() =>
                {
                    // Select only closes the popup; the selection already lives in TaxationPriors.
                    App.HidePopUp();
                }),
                RadioButtonsValues = TaxationPriors
            }, "TaxPrioritiesSelect");
        }

        private string m_SubmitButtonText = "Далее";
        public string SubmitButtonText
        {
            get => m_SubmitButtonText;

            set
            {
                // Skipping equal values avoids a redundant PropertyChanged; the collection setters
                // below raise it on every assignment.
                if (m_SubmitButtonText == value) return;

                m_SubmitButtonText = value;
                OnPropertyChanged(nameof(SubmitButtonText));
            }
        }

        private KktArrayInputCollection m_TaxionFlagsCollection;
        public KktArrayInputCollection TaxionFlagsCollection
        {
            get => m_TaxionFlagsCollection;

            set
            {
                m_TaxionFlagsCollection = value;
                OnPropertyChanged(nameof(TaxionFlagsCollection));
            }
        }

        /// <summary>
        /// Collects the checks added in InitInputs: any-value-set on the taxation flags, plus the
        /// automatic-mode rule.
        /// </summary>
        public Validator Validator { get; private set; } = new Validator();

        private ComboBoxBoolParamsCollection m_TaxationPriors;
        public ComboBoxBoolParamsCollection TaxationPriors
        {
            get => m_TaxationPriors;

            set
            {
                m_TaxationPriors = value;
                OnPropertyChanged(nameof(TaxationPriors));
            }
        }

        /// <summary>
        /// Kept as fields so the selection-change handlers can compare the sender by reference and
        /// toggle the other inputs.
        /// </summary>
        private BoolInputParam m_autonomousModeInput;
        private AutomaticInfoInput m_automaticModeInput;
        private BoolInputParam m_internetModeInput;

        private KktArrayInputCollection m_AgentFlags;
        public KktArrayInputCollection AgentFlags
        {
            get => m_AgentFlags;

            set
            {
                m_AgentFlags = value;
                OnPropertyChanged(nameof(AgentFlags));
            }
        }

        private BoolInputParamsCollection m_KktModes;
        public BoolInputParamsCollection KktModes
        {
            get => m_KktModes;

            set
            {
                m_KktModes = value;
                OnPropertyChanged(nameof(KktModes));
            }
        }

        private KktFlagInputParamsCollection m_KktUsages;
        public KktFlagInputParamsCollection KktUsages
        {
            get => m_KktUsages;

            set
            {
                m_KktUsages = value;
                OnPropertyChanged(nameof(KktUsages));
            }
        }

        /// <summary>
        /// Every mode and usage input is bound to a named property of this object, so it holds the
        /// chosen values.
        /// </summary>
        private KktParamsViewModel m_SelectedValues = new KktParamsViewModel();
        public KktParamsViewModel SelectedValues
        {
            get => m_SelectedValues;

            set
            {
                if (m_SelectedValues == value) return;

                m_SelectedValues = value;
                OnPropertyChanged(nameof(SelectedValues));
            }
        }

        /// <summary>
        /// Creates all inputs for the current FFD and wires validation and cross-input handlers.
        /// Calling it a second time on the same instance throws, because the first mapping Add
        /// finds its key already present.
        /// </summary>
        public void InitInputs()
        {
            BoolInputParam input;

            // A null FfdVersion becomes the enum's default value, which then has to match one of
            // the cases below.
            var ffd = App.Context.FfdVersion.GetValueOrDefault();
            var isFfd12 = ffd == FfdVersion.v_1_2;
            bool isLegacyFfd = false;

            // Version 1.2 enables the extra usage flags, while UnKnown, 1.05 and 1.1 count as
            // legacy. Legacy enables the agent flags and maps the automatic and usage inputs to
            // tags.
            switch (ffd)
            {
                case FfdVersion.v_1_2:
                    isFfd12 = true;
                    break;

                case FfdVersion.UnKnown:
                case FfdVersion.v_1_05:
                case FfdVersion.v_1_1:
                    isLegacyFfd = true;
                    break;

                // Any other version aborts initialization before any input is created.
                default:
                    throw new NotSupportedException($"FFD '{ffd}' not supported");
            }

            //___________________________________________
            //Налогообложение
            TaxionFlagsCollection = new KktArrayInputCollection(TaxationVariantTag)
            {
                new KktArrayItemInput(TaxationVariantTag){Title = "Общая", KktTagValue = TAX_TYPE.COMMON.ToPostValue() },
                new KktArrayItemInput(TaxationVariantTag){Title = "Упрощенная доход", KktTagValue = TAX_TYPE.SIMPLIFIED_INCOME.ToPostValue() },
                new KktArrayItemInput(TaxationVariantTag){Title = "Упрощенная доход минус расход", KktTagValue = TAX_TYPE.SIMPLIFIED_INCOME_OUTGO.ToPostValue() },
                new KktArrayItemInput(TaxationVariantTag){Title = "ЕНВД", KktTagValue = TAX_TYPE.UTII.ToPostValue() },
                new KktArrayItemInput(TaxationVariantTag){Title = "Единый сельскохозяйственный налог", KktTagValue = TAX_TYPE.SINGLE_AGRI_TAX.ToPostValue() },
                new KktArrayItemInput(TaxationVariantTag){Title = "Патентная", KktTagValue = TAX_TYPE.PATENT.ToPostValue() },
            };
            // The whole collection is registered under a single tag number, so one tag carries all
            // taxation variants.
            m_tagPropertyMapping.Add(TaxationVariantTag, TaxionFlagsCollection);
            // Requires at least one taxation variant to be set.
            Validator.AddAnySettedCheck(TaxionFlagsCollection);

            // Single-select, so the popup acts as a radio group.
            TaxationPriors = new ComboBoxBoolParamsCollection
            {
                SingleSelectMode = true
            };
            //обновляем радиокнопки согласно выбранным налогам
            foreach (KktFlagInputParam iitem in TaxionFlagsCollection.OfType<KktFlagInputParam>())
            {
                // One priority option per taxation item that is a KktFlagInputParam, copying only
                // its Title; items of other types add no option. Selection state is not copied.
                TaxationPriors.Add(new ComboBoxBoolValueParam { Title = iitem.Title });
            }

            //___________________________________________
            //Агенты

            if (isLegacyFfd)
            {
                // Agent flags exist only for legacy FFD; otherwise AgentFlags stays null and no
                // agent tag is mapped.
                AgentFlags = new KktArrayInputCollection(AgentsVariantsTag);
                AgentFlags.Add(new KktArrayItemInput(AgentsVariantsTag) { Title = "Банковский платежный агент", KktTagValue = AGENT.BANK_PAY_AGENT.ToPostValue() });
                AgentFlags.Add(new KktArrayItemInput(AgentsVariantsTag) { Title = "Банковский платежный субагент", KktTagValue = AGENT.BANK_PAY_SUBAGENT.ToPostValue() });
                AgentFlags.Add(new KktArrayItemInput(AgentsVariantsTag) { Title = "Платежный агент", KktTagValue = AGENT.PAY_AGENT.ToPostValue() });
                AgentFlags.Add(new KktArrayItemInput(AgentsVariantsTag) { Title = "Платежный субагент", KktTagValue = AGENT.PAY_SUBAGENT.ToPostValue() });
                AgentFlags.Add(new KktArrayItemInput(AgentsVariantsTag) { Title = "Поверенный", KktTagValue = AGENT.ATTORNEY.ToPostValue() });
                AgentFlags.Add(new KktArrayItemInput(AgentsVariantsTag) { Title = "Комиссионер", KktTagValue = AGENT.COMMISSIONAIR.ToPostValue() });
                AgentFlags.Add(new KktArrayItemInput(AgentsVariantsTag) { Title = "Агент", KktTagValue = AGENT.AGENT.ToPostValue() });
                m_tagPropertyMapping.Add(AgentsVariantsTag, AgentFlags);
            }

            //___________________________________________
            //Режимы ККТ

            KktModes = new BoolInputParamsCollection();
            //Применение для услуг
            input = new BoolInputParam(SelectedValues, nameof(SelectedValues.Services))
            {
                Title = "Для оказания услуг",
                Description = "Указывается для организаций, оказывающих услуги"
            };
            // The services flag is a plain BoolInputParam without a tag number, so it is never put
            // in the mapping.
            KktModes.Add(input);

            //Для интернет обработки
            input = new KktFlagInputParam(InternetTag, SelectedValues, nameof(SelectedValues.Intenet))
            {
                Title = "Для расчетов в сети интернет",
                Description = "При осуществлении расчетов в сети Интернет с использованием электронных средств платежа"
            };
            // The internet input is the one input subscribed to both handlers, because it
            // conflicts with both the automatic and the autonomous mode.
            m_internetModeInput = input;
            SubscribeInputDataChanged(input, subscribe: true, handler: AutomaticModeSelectionChanged);
            SubscribeInputDataChanged(input, subscribe: true, handler: AutonomusModeSelectionChanged);
            KktModes.Add(input);

            //автономный режим
            input = new BoolInputParam(SelectedValues, nameof(SelectedValues.AutonomusMode))
            {
                Title = "Для работы в автономном режиме",
                Description = "Если необходимо приостановить передачу данных в ОФД в связи с использованием ККТ в удаленных регионах. Внимание! Для активации данного пункта ваш населенный пункт должен быть в списке, утвержденном исполнительным органом власти"
            };
            m_autonomousModeInput = input;
            // The autonomous input is subscribed only to AutonomusModeSelectionChanged; it has no
            // link to the automatic mode.
            SubscribeInputDataChanged(input, subscribe: true, handler: AutonomusModeSelectionChanged);
            KktModes.Add(input);

            //автоматический режим
            var inputAuto = new AutomaticInfoInput(SelectedValues, nameof(SelectedValues.AutomaticMode));
            m_automaticModeInput = inputAuto;
            // For Data or IsEmpty changes, a checked automatic input with no data is NonValid, and
            // anything else is Valid. Changes to other properties return Skip. Example: checked
            // plus IsEmpty gives NonValid, while unchecked plus IsEmpty gives Valid.
            Validator.Add(inputAuto, nameof(inputAuto.Data), (_input, propName) =>
            {
                // A null input or one that is not an AutomaticInfoInput is reported Valid instead
                // of failing.
                if (_input == null)
                    return PropertyValidationResult.Valid;

                var automaticInput = _input as AutomaticInfoInput;
                if (automaticInput != null)
                {
                    if (propName == nameof(automaticInput.Data) || propName == nameof(automaticInput.IsEmpty))
                    {
                        if (automaticInput.IsChecked)
                        {
                            if (automaticInput.IsEmpty)
                                return PropertyValidationResult.NonValid;
                            else
                                return PropertyValidationResult.Valid;
                        }
                        return PropertyValidationResult.Valid;
                    }
                    else
                    {
                        return PropertyValidationResult.Skip;
                    }
                }

                return PropertyValidationResult.Valid;
            });

            KktModes.Add(inputAuto);

            // In legacy FFD the automatic flag itself is a tag. The number and address sub-inputs
            // below are mapped for every supported version.
            if (isLegacyFfd)
            {
                m_tagPropertyMapping.Add(inputAuto.Number, inputAuto);
            }
            var autoData = inputAuto.AutomaticData;
            m_tagPropertyMapping.Add(autoData.AutomaticNumber.Number, autoData.AutomaticNumber);
            m_tagPropertyMapping.Add(autoData.AutomaticAddress.Number, autoData.AutomaticAddress);
            SubscribeInputDataChanged(inputAuto, subscribe: true, handler: AutomaticModeSelectionChanged);


            //___________________________________________
            //Модификации ККТ

            KktUsages = new KktFlagInputParamsCollection();

            var tag = new KktFlagInputParam(LotteryTag, SelectedValues, nameof(SelectedValues.Loto))
            {
                Title = "Для проведения лотерей",
                Description = "Для организаций, осуществляющих распространение (реализацию, выдачу) лотерейных билетов, прием лотерейных ставок среди участников лотереи, выплату, передачу или предоставление выигрышей"
            };

            KktUsages.Add(tag);

            // Usage flags become tag-routable only for legacy FFD; otherwise they exist only as UI
            // inputs bound to SelectedValues.
            if (isLegacyFfd)
            {
                m_tagPropertyMapping.Add(tag.Number, tag);
            }

            tag = new KktFlagInputParam(GamblingTag, SelectedValues, nameof(SelectedValues.Azart))
            {
                Title = "Для проведения азартных игр",
                Description = "Для организаций, осуществляющих прием ставок (в том числе «интерактивных ставок») и выплату денежных средств при осуществлении деятельности по организации и проведению азартных игр"
            };

            KktUsages.Add(tag);

            if (isLegacyFfd)
            {
                m_tagPropertyMapping.Add(tag.Number,tag);
            }

            tag = new KktFlagInputParam(ExciseTag, SelectedValues, nameof(SelectedValues.Aktsiz))
            {
                Title = "Для продажи подакцизного товара"                
            };

            KktUsages.Add(tag);

            if (isLegacyFfd)
            {
                m_tagPropertyMapping.Add(tag.Number, tag);
            }

            // These three flags share UsageConditionsTag and are never added to
            // m_tagPropertyMapping. SetTag and GetTags do not see them.
            if (isFfd12)
            {
                tag = new KktFlagInputParam(UsageConditionsTag, SelectedValues, nameof(SelectedValues.Mark))
                {
                    Title = "Для продажи маркированного товара"
                };

                KktUsages.Add(tag);

                tag = new KktFlagInputParam(UsageConditionsTag, SelectedValues, nameof(SelectedValues.Lombard))
                {
                    Title = "Для осуществления ломбардной деятельности"
                };

                KktUsages.Add(tag);

                tag = new KktFlagInputParam(UsageConditionsTag, SelectedValues, nameof(SelectedValues.Insurance))
                {
                    Title = "Для осуществления страховой деятельности"
                };

                KktUsages.Add(tag);
            }
        }

        /// <summary>
        /// Unsubscribing KktModes items comes before disposing the collection, so no handler is
        /// left attached to an input that is being released. The collection properties are set to
        /// null, which raises PropertyChanged for each; Validator is disposed but keeps its
        /// reference. m_tagPropertyMapping is not cleared.
        /// </summary>
        public void Dispose()
        {
            // An exception from any step ends the method without rethrowing, so the steps after it
            // are not run.
            try
            {
                if (TaxationPriors != null)
                {
                    TaxationPriors.Dispose();
                    TaxationPriors = null;
                }

                if (TaxionFlagsCollection != null)
                {
                    TaxionFlagsCollection.Dispose();
                    TaxionFlagsCollection = null;
                }

                if (AgentFlags != null)
                {
                    AgentFlags.Dispose();
                    AgentFlags = null;
                }

                if (KktUsages != null)
                {
                    KktUsages.Dispose();
                    KktUsages = null;
                }

                if (KktModes != null)
                {
                    // Both handlers are removed from every mode, including ones subscribed to only
                    // one of them.
                    foreach (var item in KktModes)
                    {
                        SubscribeInputDataChanged(item, subscribe: false, handler: AutomaticModeSelectionChanged);
                        SubscribeInputDataChanged(item, subscribe: false, handler: AutonomusModeSelectionChanged);
                    }
                    KktModes.Dispose();
                    KktModes = null;
                }

                if (Validator != null)
                {
                    Validator.Dispose();
                }
            }
            catch
            {
                //nop
            }
        }

        /// <summary>
        /// A null tag or one whose number was not registered is ignored. Otherwise the tag and all
        /// mapped inputs go to TagHelper.MapTag, which does the matching.
        /// </summary>
        public void SetTag(ITag tag)
        {
            if (tag == null)
                return;

            if (!m_tagPropertyMapping.ContainsKey(tag.Number))
                return;

            TagHelper.MapTag(tag, m_tagPropertyMapping.Values);
        }

        /// <summary>
        /// Returns the dictionary's live value view, so it reflects entries added afterwards and is
        /// empty before InitInputs.
        /// </summary>
        public IEnumerable<ITag> GetTags()
        {
            return m_tagPropertyMapping.Values;
        }

        /// <summary>
        /// A null input is ignored, so callers can pass optional inputs without checking.
        /// </summary>
        private void SubscribeInputDataChanged(InputParamData input, bool subscribe, Action<InputParamData> handler)
        {
            if (input == null)
                return;

            if (subscribe)
                input.DataChanged += handler;
            else
                input.DataChanged -= handler;
        }

        /// <summary>
        /// Keeps the autonomous and internet modes exclusive. Example: checking autonomous unchecks
        /// and disables internet, and unchecking autonomous re-enables internet unless automatic is
        /// still checked.
        /// </summary>
        private void AutonomusModeSelectionChanged(InputParamData input)
        {
            if (input == null)
                return;

            if (input == m_autonomousModeInput)
            {
                if (m_autonomousModeInput.IsChecked)
                {
                    m_internetModeInput.IsChecked = false;
                    m_internetModeInput.IsEnabled = false;
                }
                else
                {
                    // Internet stays disabled while the automatic mode still claims it.
                    m_internetModeInput.IsEnabled = CheckInternetModeEnabled();
                }
            }
            else if (input == m_internetModeInput)
            {
                if (m_internetModeInput.IsChecked)
                {
                    m_autonomousModeInput.IsChecked = false;
                    m_autonomousModeInput.IsEnabled = false;
                }
                else
                {
                    // Autonomous is re-enabled without checking the automatic mode, since only
                    // internet conflicts with it.
                    m_autonomousModeInput.IsEnabled = true;
                }
            }
        }

        /// <summary>
        /// Keeps the automatic and internet modes exclusive in the same way: checking one unchecks
        /// and disables the other.
        /// </summary>
        private void AutomaticModeSelectionChanged(InputParamData input)
        {
            if (input == null)
                return;

            if (input == m_automaticModeInput)
            {
                if (m_automaticModeInput.IsChecked)
                {
                    m_internetModeInput.IsChecked = false;
                    m_internetModeInput.IsEnabled = false;
                }
                else
                {
                    // Uses the same shared check, so unchecking automatic does not re-enable
                    // internet while autonomous is checked.
                    m_internetModeInput.IsEnabled = CheckInternetModeEnabled();
                }
            }
            else if (input == m_internetModeInput)
            {
                if (m_internetModeInput.IsChecked)
                {
                    m_automaticModeInput.IsChecked = false;
                    m_automaticModeInput.IsEnabled = false;
                }
                else
                {
                    m_automaticModeInput.IsEnabled = true;
                }
            }
        }

        /// <summary>
        /// Internet may be enabled only when neither the automatic nor the autonomous mode is
        /// checked. The null checks let it run before those fields are assigned.
        /// </summary>
        private bool CheckInternetModeEnabled()
        {
            if (m_automaticModeInput != null && m_automaticModeInput.IsChecked)
                return false;

            if (m_autonomousModeInput != null && m_autonomousModeInput.IsChecked)
                return false;

            return true;
        }
    }
}

/*
 * Builds the organization inputs of a step: name, INN, settlement address, settlement place and
 * sender email. Each input is bound to a property of SelectedValues and registered with the
 * validator as a not-empty check. Each is also wrapped as a string tag container under its tag
 * number, so SetTag can push tag values into the inputs and GetTags can return them. InitInputs
 * must run before tags are set or read.
 */
using System.Collections.Generic;
using Brivevex.Core.Kkt;
using Brivevex.Core.Kkt.ENUMS;
using Brivevex.Wpf.Types;
using Brivevex.Wpf.Types.InputParams;
using Brivevex.Wpf.ViewModel;

namespace Brivevex.Wpf.ViewModel.TabItemModels
{
    public class OrgParamsStepContext : ViewModelBase, IStepDataContext, IKktTagsCollection
    {
        /// <summary>
        /// Values are the containers from AsStringTagContainer; GetTags exposes this map's value
        /// collection directly.
        /// </summary>
        private readonly Dictionary<int, ITag> m_tagPropertyMapping = new Dictionary<int, ITag>();

        public Validator Validator { get; private set; } = new Validator();

        private string m_SubmitButtonText = "Далее";
        public string SubmitButtonText
        {
            get => m_SubmitButtonText;
            set
            {
                if (m_SubmitButtonText == value) return;
                m_SubmitButtonText = value;
                OnPropertyChanged(nameof(SubmitButtonText));
            }
        }

        private StringInputParam m_OrgName;
        public StringInputParam OrgName
        {
            get => m_OrgName;
            set
            {
                if (m_OrgName == value) { return; }
                m_OrgName = value;
                OnPropertyChanged(nameof(OrgName));
            }
        }

        private INN_Input m_OrgInn;
        public INN_Input OrgInn
        {
            get => m_OrgInn;
            set
            {
                if (m_OrgInn == value) { return; }
                m_OrgInn = value;
                OnPropertyChanged(nameof(OrgInn));
            }
        }


        private StringInputParam m_Address;
        public StringInputParam Address
        {
            get => m_Address;
            set
            {
                if (m_Address == value) { return; }
                m_Address = value;
                OnPropertyChanged(nameof(Address));
            }
        }

        private StringInputParam m_Place;
        public StringInputParam Place
        {
            get => m_Place;
            set
            {
                if (m_Place == value) { return; }
                m_Place = value;
                OnPropertyChanged(nameof(Place));
            }
        }

        /// <summary>
        /// Get-only, so every input that InitInputs creates binds to the same object for the
        /// lifetime of this context.
        /// </summary>
        public OrgParams SelectedValues { get; } = new OrgParams();

        private StringInputParam m_Email;
        public StringInputParam Email
        {
            get => m_Email;
            set
            {
                if (m_Email == value) { return; }
                m_Email = value;
                OnPropertyChanged(nameof(Email));
            }
        }

        public void InitInputs()
        {
            
            // Clearing first lets InitInputs run again without Dictionary.Add throwing on an
            // existing tag number. The validator's checks are not cleared here.
            m_tagPropertyMapping.Clear();
            // An OrgNameInput is stored through the StringInputParam-typed property.
            OrgName = new OrgNameInput(SelectedValues, nameof(OrgParams.Name))
            {
                Title = "Наименование организации"
            };
            m_tagPropertyMapping.Add(1048, OrgName.AsStringTagContainer(1048));
            Validator.AddNotEmptyInputCheck(OrgName);

            OrgInn = new INN_Input(SelectedValues, nameof(OrgParams.INN))
            {
                Title = "ИНН"
            };
            m_tagPropertyMapping.Add(1018, OrgInn.AsStringTagContainer(1018));
            Validator.AddNotEmptyInputCheck(OrgInn);

            Address = new StringInputParam(SelectedValues, nameof(OrgParams.Address))
            {
                Title = "Адрес расчетов",
                Description = "Внимание! Адрес расчетов в ККТ должен полностью совпадать с адресом расчета в заявлении в ФНС"
            };
            m_tagPropertyMapping.Add(1009, Address.AsStringTagContainer(1009));
            Validator.AddNotEmptyInputCheck(Address);

            Place = new StringInputParam(SelectedValues, nameof(OrgParams.Place))
            {
                Title = "Место расчетов",
                Description = "Укажите уточняющую информацию о вашем месте расчета. К примеру, подъезд, офис. Если вы принимаете платежи в интернете, то укажите адрес сайта в формате www.site.ru"
            };
            m_tagPropertyMapping.Add(1187, Place.AsStringTagContainer(1187));
            Validator.AddNotEmptyInputCheck(Place);

            Email = new StringInputParam(SelectedValues, nameof(OrgParams.SenderEmail))
            {
                Title = "Email отправителя"
            };
            m_tagPropertyMapping.Add(1117, Email.AsStringTagContainer(1117));
            Validator.AddNotEmptyInputCheck(Email);
        }
        
        /// <summary>
        /// Empties the map, so GetTags then yields nothing; exceptions are swallowed.
        /// </summary>
        public void Dispose()
        {
            try
            {
                Validator.Dispose();
                m_tagPropertyMapping.Clear();
            }
            catch { }
        }

        /// <summary>
        /// Tags numbered other than 1048, 1018, 1009, 1187 or 1117 are ignored, and so is null.
        /// </summary>
        public void SetTag(ITag tag)
        {
            if (tag == null)
                return;

            if (m_tagPropertyMapping.ContainsKey(tag.Number))
                TagHelper.MapTag(tag, m_tagPropertyMapping[tag.Number]);

        }

        /// <summary>
        /// Returns the live value collection, not a copy, so it reflects later InitInputs or
        /// Dispose calls. The dictionary must not change while a caller is enumerating it, or the
        /// enumeration throws.
        /// </summary>
        public IEnumerable<ITag> GetTags()
        {
            return m_tagPropertyMapping.Values;
        }
    }
}

/*
 * Builds and holds the inputs of an OFD parameters step. Each input is bound to a property of
 * Selectedvalues and prefilled from the device's last read response, the application settings or a
 * fixed default. Most are also registered with the validator as not-empty checks. Three inputs are
 * kept in a map keyed by tag number, through which SetTag writes tag values into inputs and
 * GetTags reads them back. The OtherOfd checkbox unlocks the provider fields, which start locked.
 * Scenario must be set and a device with a last response selected before InitInputs runs, and
 * InitInputs must run before the other methods touch the inputs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using Brivevex.Core;
using Brivevex.Core.Constants;
using Brivevex.Core.Kkt;
using Brivevex.Core.Kkt.ENUMS;
using Brivevex.Wpf.Types;

namespace Brivevex.Wpf.ViewModel.TabItemModels
{
    /// <summary>
    /// Параметры для ввода информации об ОФД
    /// </summary>
    public class OfdParamsStepContext : ViewModelBase, IStepDataContext, IKktTagsCollection
    {
        /// <summary>
        /// Filled by InitInputs using Add, which throws on a duplicate key, so InitInputs runs once
        /// per instance.
        /// </summary>
        private readonly Dictionary<int, IStringTag> m_tagPropertyMapping = new Dictionary<int, IStringTag>();

        public Validator Validator { get; private set; } = new Validator();

        /// <summary>
        /// Read by InitInputs to choose where the FFD version comes from; it raises no change
        /// notification.
        /// </summary>
        private RegistrationScenario m_Scenario;
        public RegistrationScenario Scenario
        {
            get { return m_Scenario; }
            set { m_Scenario = value; }
        }

        private String m_SubmitButtonText = "Далее";
        public String SubmitButtonText
        {
            get { return this.m_SubmitButtonText; }
            set
            {
                if (this.m_SubmitButtonText == value) { return; }
                this.m_SubmitButtonText = value;
                this.OnPropertyChanged(nameof(SubmitButtonText));
            }
        }

        #region Поля ввода

        private OfdParams m_Selectedvalues = new OfdParams();
        public OfdParams Selectedvalues
        {
            get { return m_Selectedvalues; }
            set
            {
                if (m_Selectedvalues == value) { return; }
                m_Selectedvalues = value;
                OnPropertyChanged(nameof(Selectedvalues));
            }
        }

        private StringInputParam m_Name;
        public StringInputParam Name
        {
            get { return m_Name; }
            set { m_Name = value; OnPropertyChanged(nameof(Name)); }
        }

        private INN_Input m_INN;
        public INN_Input INN
        {
            get { return m_INN; }
            set { m_INN = value; OnPropertyChanged(nameof(INN)); }
        }

        private StringInputParam m_Site;
        public StringInputParam Site
        {
            get { return m_Site; }
            set { m_Site = value; OnPropertyChanged(nameof(Site)); }
        }

        private StringInputParam m_DNS;
        public StringInputParam DNS
        {
            get { return m_DNS; }
            set
            {
                if (m_DNS == value) { return; }
                m_DNS = value;
                OnPropertyChanged(nameof(DNS));
            }
        }

        private StringInputParam m_IP;
        public StringInputParam IP
        {
            get { return m_IP; }
            set
            {
                if (m_IP == value) { return; }
                m_IP = value;
                OnPropertyChanged(nameof(IP));
            }
        }

        private StringInputParam m_Port;
        public StringInputParam Port
        {
            get { return m_Port; }
            set { m_Port = value; OnPropertyChanged(nameof(Port)); }
        }

        private StringInputParam m_OISM_Site;
        /// <summary>
        /// Адреса отправки запросов в ЦРПТ
        /// </summary>
        public StringInputParam OISM_Site
        {
            get { return m_OISM_Site; }
            set
            {
                if (m_OISM_Site == value) { return; }
                m_OISM_Site = value;
                OnPropertyChanged(nameof(OISM_Site));
            }
        }

        private StringInputParam m_OISM_Port;
        /// <summary>
        /// Порт сервера ЦРПТ
        /// </summary>
        public StringInputParam OISM_Port
        {
            get { return m_OISM_Port; }
            set
            {
                if (m_OISM_Port == value) { return; }
                m_OISM_Port = value;
                OnPropertyChanged(nameof(OISM_Port));
            }
        }

        private KktFlagInputParam m_EncodeData;
        public KktFlagInputParam EncodeData
        {
            get { return m_EncodeData; }
            set { m_EncodeData = value; OnPropertyChanged(nameof(EncodeData)); }
        }

        private BoolInputParam m_OtherOfd;
        public BoolInputParam OtherOfd
        {
            get { return m_OtherOfd; }
            set
            {
                if (m_OtherOfd == value) { return; }
                m_OtherOfd = value;
                OnPropertyChanged(nameof(OtherOfd));
            }
        }

        #endregion

        

        public void InitInputs()
        {
            // Dereferenced below without a null check.
            var lastRead = App.Context.SelectedKkt.LastResponse;

            Name = new StringInputParam(Selectedvalues, nameof(OfdParams.Name))
            {
                Title = "Наименование ОФД",
                Data = ResolveOfdName(lastRead)
            };
            Name.AllowEmptyInput = false;
            // The container gets the Data property of the input's runtime type together with the
            // input itself, so the tag maps onto this instance's Data.
            m_tagPropertyMapping.Add(1046, new TagStringPropertyContainer(1046, Name.GetType().GetProperty("Data"), Name));
            Validator.AddNotEmptyInputCheck(Name);

            INN = new INN_Input(Selectedvalues, nameof(OfdParams.INN))
            {
                Title = "ИНН ОФД",
                Data = App.Context.AdditionalSettings?.OfdINN
            };
            INN.AllowEmptyInput = false;
            m_tagPropertyMapping.Add(1017, new TagStringPropertyContainer(1017, INN.GetType().GetProperty("Data"), INN));
            Validator.AddNotEmptyInputCheck(INN);

            var ofdSitePort = lastRead.OFD_URL;
            //Server
            Site = new StringInputParam(Selectedvalues, nameof(OfdParams.Server))
            {
                Title = "Сайт ОФД",
                Data = "gate.ofd.ru"
            };
            Site.AllowEmptyInput = false;
            Validator.AddNotEmptyInputCheck(Site);

            //Port
            Port = new StringInputParam(Selectedvalues, nameof(OfdParams.Port))
            {
                Title = "Порт сервера ОФД",
                Data = "4000"
            };
            Validator.AddNotEmptyInputCheck(Port);

            DNS = new StringInputParam(Selectedvalues, nameof(OfdParams.DNS))
            {
                Title = "DNS сервер ОФД",
                Data = App.Context.AdditionalSettings?.OfdDns ?? "8.8.8.8",
                IsVisible = false
            };
            Validator.AddNotEmptyInputCheck(DNS);

            // Unlike DNS, IP has no fallback, so Data is null when the settings are missing.
            IP = new StringInputParam(Selectedvalues, nameof(OfdParams.IP))
            {
                Title = "IP",
                Data = App.Context.AdditionalSettings?.OfdIp,
            };
            Validator.AddNotEmptyInputCheck(IP);

            // Registration takes the version chosen in the application context, while other
            // scenarios parse it from the last response. A null or UnKnown result falls back to
            // the parsed value. Example: Registration with an UnKnown context version ends up with
            // the device-reported version.
            var ffdVersion = Scenario == RegistrationScenario.Registration ? App.Context.FfdVersion : (FfdVersion?)lastRead.ParseFfdVersion();
            if (ffdVersion == null || ffdVersion == FfdVersion.UnKnown)
                ffdVersion = lastRead.ParseFfdVersion();

            // The OISM inputs are shown only for FFD 1.2, but they are created and registered with
            // the validator in every case.
            Boolean oismVisible = ffdVersion == FfdVersion.v_1_2;
            SitePort ofdOismSitePort = lastRead.OISM_URL == null ? SitePort.Empty() : lastRead.OISM_URL;
            OISM_Site = new StringInputParam(Selectedvalues, nameof(OfdParams.OISM_Site))
            {
                Title = "Адрес отправки запросов в ЦРПТ сервера ОИСМ",
                IsVisible = oismVisible,
                Data = "crpt.ofd.ru",
            };
            Validator.AddNotEmptyInputCheck(OISM_Site);

            OISM_Port = new StringInputParam(Selectedvalues, nameof(OfdParams.OISM_Port))
            {
                Title = "Порт сервера ЦРПТ",
                IsVisible= oismVisible,
                Data = "7000"
            };
            Validator.AddNotEmptyInputCheck(OISM_Port);

            // Defaults to on. Unlike Name and INN, this flag input is stored in the tag map
            // directly, without a wrapping container.
            EncodeData = new KktFlagInputParam(1056, Selectedvalues, nameof(OfdParams.IsEncodeData))
            {
                Title = "Шифровать данные",
                Description = "По умолчанию ККТ передает данные в ОФД в незашифрованном виде с криптохвостом фискального накопителя.\r\nПоставьте флаг, если вам требуется полное шифрование фискальных документов для отправки в ОФД",
                Data = true
            };
            m_tagPropertyMapping.Add(1056, EncodeData);

            OtherOfd = new BoolInputParam()
            {
                Title = "Указать другой ОФД",
                Data = false
            };
            // The only input not bound to Selectedvalues. Its changes toggle editing, and the call
            // below locks the provider fields on their prefilled values.
            OtherOfd.DataChanged += OtherOfd_DataChanged;
            EnableOfdEdit(false);
        }

        /// <summary>
        /// A non-Boolean value makes the cast throw; the exception is swallowed and the edit state
        /// stays as it was.
        /// </summary>
        private void OtherOfd_DataChanged(InputParamData obj)
        {
            try
            {
                EnableOfdEdit((Boolean)obj.Data);
            }
            catch { }
        }     

        /// <summary>
        /// Joins the trimmed site and port with a colon, dropping the colon when the port is empty
        /// or whitespace. Example: " gate.ofd.ru " and "4000" give "gate.ofd.ru:4000", and an empty
        /// port gives "gate.ofd.ru". A null site becomes an empty string, giving ":4000".
        /// </summary>
        public string GetSitePort()
        {
            return $"{Site.TypedData?.Trim()}" + (String.IsNullOrEmpty(Port.TypedData?.Trim()) ? String.Empty : $":{Port.TypedData?.Trim()}"); 
        }

        /// <summary>
        /// Same joining rule, e.g. "crpt.ofd.ru" and "7000" give "crpt.ofd.ru:7000".
        /// </summary>
        public string Get_OISM_SitePort()
        {
            return $"{OISM_Site.TypedData?.Trim()}" + (String.IsNullOrEmpty(OISM_Port.TypedData?.Trim()) ? String.Empty : $":{OISM_Port.TypedData?.Trim()}");
        }

        /// <summary>
        /// Setting EncodeData to null raises PropertyChanged. If OtherOfd is null because
        /// InitInputs never ran, the exception is swallowed after the earlier steps have already
        /// run.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (Validator != null)
                    Validator.Dispose();

                EncodeData?.Dispose();
                EncodeData = null;
                OtherOfd.DataChanged -= OtherOfd_DataChanged;
            }
            catch { }
        }

        /// <summary>
        /// Only the mapped numbers 1046, 1017 and 1056 are applied; other numbers and null are
        /// ignored.
        /// </summary>
        public void SetTag(ITag tag)
        {
            if (tag == null)
                return;

            if (m_tagPropertyMapping.ContainsKey(tag.Number))
                TagHelper.MapTag(tag, m_tagPropertyMapping[tag.Number]);
        }

        /// <summary>
        /// Select is lazy, so each enumeration reads the map as it is at that moment; non-null
        /// entries are returned as they are.
        /// </summary>
        public IEnumerable<ITag> GetTags()
        {
            return m_tagPropertyMapping.Select(kvp =>
            {
                ITag tag = kvp.Value;
                if (tag != null)
                    return tag;

                ITag container = new TagStringPropertyContainer(kvp.Key, kvp.Value.GetType().GetProperty("Data"), kvp.Value);
                return container;
            });
        }

        /// <summary>
        /// DNS, IP and EncodeData are left alone and keep their own enabled state.
        /// </summary>
        private void EnableOfdEdit(Boolean enable)
        {
            Name.IsEnabled = enable;
            INN.IsEnabled = enable;
            Site.IsEnabled = enable;
            Port.IsEnabled = enable;

            OISM_Site.IsEnabled = enable;
            OISM_Port.IsEnabled = enable;
        }

        /// <summary>
        /// Uses the device-reported name, trimmed, unless it is null, empty or exactly UNKNOWN
        /// after trimming; this comparison is case-sensitive, unlike the response extensions.
        /// Otherwise it uses the settings name, which is null when the settings are missing.
        /// </summary>
        private string ResolveOfdName(ReadResponseData lastRead)
        {
            if (String.IsNullOrEmpty(lastRead.OFD_NAME))
                return App.Context.AdditionalSettings?.OfdName;

            var name = lastRead.OFD_NAME.Trim();
            if (name == KktConstants.UNKNOWN)
                return App.Context.AdditionalSettings?.OfdName;

            return name;
        }
    }
}

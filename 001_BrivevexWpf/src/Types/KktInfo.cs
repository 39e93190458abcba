/*
 * Represents one KKT as shown in the UI: its host connection, registration number, FN and shift
 * status, last document number, user-given name, and registration and FN details. Setting KktHost
 * calls RefreshRegistrationInfo, which reads the device synchronously and passes the response
 * through SetLastRead into the status properties. It then refreshes the registration and FN data
 * objects. Status setters raise both a property notification and a dedicated event. Renaming the
 * KKT writes the name into the KKT collection file on a background task.
 */
using System;
using System.Diagnostics;
using System.Windows;
using Brivevex.Core;
using Brivevex.Core.Constants;
using Brivevex.Core.Kkt;
using Brivevex.Wpf.View.Pages;
using Brivevex.Wpf.ViewModel;
using NLog;
using System.Threading.Tasks;
using Brivevex.Core.Kkt.Commands;
using System.Windows.Markup;

namespace Brivevex.Wpf.Types
{
    [Serializable]
    [DebuggerDisplay("{DebugDisplay()}")]
    public class KktInfo : ViewModelBase, IKktRnmHolder
    {
        private static ILogger Logger = LogManager.GetLogger(nameof(KktInfo));

        private KktHostInfo m_KktHost;
        private int m_LastDocId;
        private string m_KktRegNumber;
        private KktFnState m_FnStatus;
        private bool m_HasRegNumber;
        private bool m_IsReady;
        private ShiftStatus m_ShiftStatus;
        /// <summary>
        /// Assigning the field directly bypasses the Name setter, so this default never triggers a
        /// save.
        /// </summary>
        private string m_Name = "Эфир Pro ФС";

        public event Action<string> RegNumberUpdated;
        public event Action<KktFnState> FnStateUpdated;
        public event Action ShiftStatusChanged;
        public event Action<int> NewDocId;

		public KktHostInfo KktHost
        {
            get
            {
                return m_KktHost;
            }
            set
            {
                if (m_KktHost == value)
                    return;
                m_KktHost = value;
                this.OnPropertyChanged(nameof(KktHost));
                // The refresh runs on the thread that set KktHost and blocks it while the device
                // is read. A null host skips the refresh, so RegistrationInfo and FnInfo keep the
                // previous host's data.
                RefreshRegistrationInfo();
            }
        }

		public int LastDocId
        {
            get
            {
                return m_LastDocId;
            }
            set
            {
                if (m_LastDocId == value)
                    return;
                m_LastDocId = value;
                this.OnPropertyChanged("LastDocId");
                // Fires after the notification, and only when the number actually changed.
                NewDocId?.Invoke(value);
            }
        }

        /// <summary>
        /// Ответ с последней операцией чтения
        /// </summary>
		public ReadResponseData LastResponse { get; private set; }

        /// <summary>
        /// Имя ККТ
        /// </summary>
		public string Name
        {
            get
            {
                return m_Name;
            }
            set
            {
                if (m_Name == value)
                    return;
                m_Name = value;
                this.OnPropertyChanged("Name");
                // Every change starts a save, including the one from SetAdditionalInfo when a name
                // is loaded from the file. The save task returns without writing when the stored
                // name already matches or the new name is empty.
                SaveKktName(m_Name);
            }
        }

        public KktRegistrationInfo RegistrationInfo { get; private set; }
        /// <summary>
        /// Регистрационный номер ККТ
        /// </summary>
        public string KktRegNumber
        {
            get
            {
                return m_KktRegNumber;
            }
            set
            {
                if (m_KktRegNumber == value)
                    return;
                m_KktRegNumber = value;
                this.OnPropertyChanged("KktRegNumber");
                // Derived flag: null, empty or KktConstants.UNKNOWN gives false, and any other
                // number gives true. It is updated before RegNumberUpdated fires, so handlers see
                // the matching flag.
                this.HasRegNumber = !string.IsNullOrEmpty(value) && !value.Equals(KktConstants.UNKNOWN);
                RegNumberUpdated?.Invoke(value);
            }
        }

        /// <summary>
        /// Статус фн
        /// </summary>
        public KktFnState FnStatus
        {
            get { return m_FnStatus; }
            set
            {
                if (m_FnStatus == value)
                    return;

                m_FnStatus = value;
                this.OnPropertyChanged(nameof(FnStatus));
                FnStateUpdated?.Invoke(value);
            }
        }

        public FnInfo FnInfo { get; set; }

        /// <summary>
        /// Есть ли регистрационный номер
        /// </summary>
		public bool HasRegNumber
        {
            get
            {
                return m_HasRegNumber;
            }
            set
            {
                if (m_HasRegNumber == value)
                    return;
                m_HasRegNumber = value;
                this.OnPropertyChanged("HasRegNumber");
            }
        }

        /// <summary>
        /// Готова к работе ККТ
        /// </summary>
		public bool IsReady
        {
            get
            {
                return m_IsReady;
            }
            set
            {
                if (m_IsReady == value)
                    return;
                m_IsReady = value;
                this.OnPropertyChanged("IsReady");
            }
        }

        /// <summary>
        /// Статус смены
        /// </summary>
		public ShiftStatus ShiftStatus
        {
            get
            {
                return m_ShiftStatus;
            }
            set
            {
                if (m_ShiftStatus == value)
                    return;
                m_ShiftStatus = value;
                this.OnPropertyChanged(nameof(ShiftStatus));
                ShiftStatusChanged?.Invoke();
            }
        }

        public override string this[string columnName]
        {
            get
            {
                // Per-property error lookup: an empty Name yields the error text, and every other
                // property falls back to the base class.
                if (columnName == nameof(Name) && string.IsNullOrEmpty(Name))
                    return "Имя ККТ должно быть заполнено";

                return base[columnName];
            }
        }

        /// <summary>
        /// Сохранить имя кассы
        /// </summary>
        /// <param name="newName"></param>
        private void SaveKktName(string newName)
        {
            try
            {
                // Work runs on a pool thread, so the catch below sees only errors from scheduling;
                // failures in load or save are logged when the task fails.
                Task.Run(() =>
                {
                    // The empty check uses the captured newName, while the stored values come from
                    // m_Name and m_KktRegNumber as they are when the task runs.
                    if (string.IsNullOrEmpty(newName))
                        return;
                    var file = KktCollectionFile.Load();
                    // With no registration number Find returns null, so the add path is taken; Add
                    // then ignores the new entry if one with an equal number is already stored.
                    var old = file.Find(m_KktRegNumber);
                    if (old == null)
                    {
                        file.Add(new KktAdditionalInfo(this.m_Name, m_KktRegNumber));
                    }
                    else if (!newName.Equals(old.Name))
                    {
                        // The entry is changed in place; the set hashes only by registration
                        // number, so renaming keeps it findable.
                        old.Name = this.m_Name;
                    }
                    else return;
                    // Save with no argument uses the loaded file's path when FileInfo is set,
                    // otherwise the default data-directory path.
                    file.Save();
                }).ContinueWith(t => Logger.Error(t.Exception, $"{nameof(SaveKktName)} exception"), TaskContinuationOptions.OnlyOnFaulted);
            }
            catch (Exception err)
            {
                Logger.Error(err, $"{nameof(SaveKktName)} exception");
            }
        }

        /// <summary>
        /// Установить запись, которая не сохранит изменения
        /// </summary>
        /// <param name="responseData"></param>
        public void SetLastRead(ReadResponseData responseData)
        {
            // LastResponse is replaced even with null, but a null response leaves the status
            // properties at their previous values. None of the properties set here go through
            // Name, so no save starts.
            this.LastResponse = responseData;
            if (this.LastResponse == null)
                return;
            this.KktRegNumber = responseData.KKT_RN;
            this.FnStatus = responseData.KKT_STATE;
            // For example, "OPENED" gives Open, while "opened" or an empty string gives UnKnown.
            this.ShiftStatus = ParseShiftStatus(responseData.SHIFT_STATE);
        }

        private ShiftStatus ParseShiftStatus(string status)
        {
            if (string.IsNullOrEmpty(status))
                return ShiftStatus.UnKnown;

            switch (status)
            {
                case "OPENED":
                    return ShiftStatus.Open;
                case "CLOSED":
                    return ShiftStatus.Closed;
                default:
                    return ShiftStatus.UnKnown;
            }
        }

        /// <summary>
        /// Установить данные из указанного источника
        /// </summary>
        /// <param name="additionalInfo">Источник дополнительной информации</param>
        public void SetAdditionalInfo(KktAdditionalInfo additionalInfo)
        {
            if (additionalInfo == null)
                return;
            // Goes through the Name setter, so a different name raises a notification and starts a
            // save task.
            this.Name = additionalInfo.Name;
        }

        /// <summary>
        /// Обновить регистрационную информацию по кассе
        /// </summary>
        public void RefreshRegistrationInfo()
        {
            if (this.KktHost != null)
            {
                var getReadCommand = new ReadKktCommand(KktHost);
                var response = getReadCommand.Execute();
                // A failed read keeps the previous response and statuses, but the registration and
                // FN data below are still refreshed.
                if (response.IsOK)
                {
                    this.SetLastRead(response.DATA);
                }

                // Both data objects are recreated only when the host differs from the one they
                // were built for; otherwise they are reused and updated in place.
                if (RegistrationInfo == null || RegistrationInfo.HostInfo != KktHost)
                    RegistrationInfo = new KktRegistrationInfo(KktHost);
                RegistrationInfo.UpdateRegistrationData();


                if (FnInfo == null || FnInfo.HostInfo != KktHost)
                    FnInfo = new FnInfo(KktHost);
                FnInfo.UpdateData();
            }
        }

        private string DebugDisplay()
        {
            return this.KktRegNumber + " | " + this.Name;
        }
    }
}

/*
 * Holds one cash register's host info and refreshes its registration state from it.
 * UpdateRegistrationData runs RegDataCommand against HostInfo and keeps the returned data. It sets
 * IsRegistred from whether any data came back, stores the data in the registration history, and
 * derives KktIndex from the MODE entries. A failed response or an exception gives null, which
 * makes IsRegistred false and leaves KktIndex unchanged.
 */
using Brivevex.Core;
using Brivevex.Core.Kkt;
using Brivevex.Core.Kkt.Commands;
using Brivevex.DataBase.IO;
using Brivevex.Wpf.ViewModel;
using System;

namespace Brivevex.Wpf.Types
{
    public class KktRegistrationInfo : ViewModelBase
    {
        private static NLog.ILogger Logger = NLog.LogManager.GetLogger("KktRegistrationInfo");
        
        #region Private fields

        private bool m_IsRegistred;

        #endregion

        #region Constructors

        public KktRegistrationInfo(KktHostInfo kktHostInfo)
        {
            if (kktHostInfo is null) throw new ArgumentNullException(nameof(kktHostInfo));
            HostInfo = kktHostInfo;
        }

        #endregion

        #region Properties

        public KktHostInfo HostInfo { get; private set; }

        public RegDataResponseData LastRegistrationResponse { get; private set; }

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

        #region KktIndex
        private KktIndex m_KktIndex;
        /// <summary>
        /// УЗФ
        /// </summary>
        public KktIndex KktIndex
        {
            get => m_KktIndex;
            set
            {
                if (m_KktIndex == value) return;
                m_KktIndex = value;
                OnPropertyChanged(nameof(KktIndex));
            }
        }
        #endregion

        #endregion

        #region PublicMethods

        public void UpdateRegistrationData()
        {
            // Null means the command threw, reported a response that is not OK, or returned no
            // data.
            LastRegistrationResponse = RegisterDataRequest();
            IsRegistred = !(LastRegistrationResponse is null);

            if (IsRegistred)
            {
                RegistrationHistoryManager.SaveRegistrationInfo(LastRegistrationResponse);
            }

            if(LastRegistrationResponse != null)
            {
                // Matching entries are applied in order, so the last match wins. Entries with no
                // case leave KktIndex as it was, and it is never reset here; for MODE ["2", "5"]
                // the result is Internet.
                var modes = LastRegistrationResponse.MODE;

                if (modes != null)
                {
                    foreach (var mode in modes)
                    {
                        switch (mode)
                        {
                            case "2":
                                KktIndex = KktIndex.DemoMode;
                                break;
                            case "4":
                                KktIndex = KktIndex.AgentMode;
                                break;
                            case "5":
                                KktIndex = KktIndex.Internet;
                                break;

                        }
                    }
                }

                // A second pass runs when _1290 has content and maps "2" to AgentMode instead.
                // Entries other than "2" and "5" keep the result of the first pass.
                if (!LastRegistrationResponse._1290.IsNullOrEmpty() && modes != null)
                {

                    foreach (var mode in modes)
                    {
                        switch (mode)
                        {
                            case "2":
                                KktIndex = KktIndex.AgentMode;
                                break;
                            case "5":
                                KktIndex = KktIndex.Internet;
                                break;
                        }
                    }
                }
            }
        }

        private RegDataResponseData RegisterDataRequest()
        {
            try
            {
                var cmd = new RegDataCommand(HostInfo);
                var response = cmd.Execute();
                // Only an OK response yields data; the block after the if returns null for any
                // other response.
                if(response.IsOK)
                {
                    return response.DATA;
                }
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and turned into null, so callers see them the same way as
                // a failed request.
                Logger.Error(ex,"RegisterDataRequest exception");
                return null;
            }
        }
        #endregion
    }
}

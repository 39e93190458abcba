/*
 * Sends the RESET_FN command with an empty data object: ResetFnCommand builds a new
 * PasswordRequest under its own Name and reuses the DATA of a shared template.
 */
using Brivevex.Core.Constants;

namespace Brivevex.Core.Kkt.Commands.Service
{
    public class PasswordRequest: RequestJson<object>
    {
        /// <summary>
        /// Shared instance with COMMAND "UNKNOWN" and an empty DATA object; a command sends a copy
        /// under its own name.
        /// </summary>
        static readonly PasswordRequest m_instance = new PasswordRequest
        {
            COMMAND = KktConstants.UNKNOWN,
            DATA = new object()
        };
        public static PasswordRequest Instance
        {
            get { return m_instance; }
        }

        #region IPasswordRequest

        public string PASSWORD
        {
            // Always returns an empty string, since no password is stored.
            get { return string.Empty; }
        }

        #endregion
    }
    /// <summary>
    /// The request carries plain object data, and the response is parsed as ResponseJson of
    /// ErrorResponseData.
    /// </summary>
    public class ResetFnCommand : KktCommandBase<PasswordRequest, object, ResponseJson<ErrorResponseData>, ErrorResponseData>
    {
        #region IResetFnCommand

        public string PASSWORD
        {
            get { return string.Empty; }
            // Assigned values are discarded, and reads still give an empty string.
            set { }
        }

        #endregion

        public ResetFnCommand(KktHostInfo connectionInfo)            
            : base("RESET_FN", connectionInfo)
        {
        }

        public void Execute()
        {
            // DATA is the template's single object, so every reset request carries that same
            // instance, and changing it would affect later calls.
            ExecuteInternal(new PasswordRequest { COMMAND = Name, DATA = PasswordRequest.Instance.DATA });
        }
    }
}

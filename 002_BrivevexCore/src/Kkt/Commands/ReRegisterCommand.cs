/*
 * Sends the re-registration command, choosing between two command names from the request's 1209
 * value before delegating to the base Execute or ExecuteAsync.
 */
using Brivevex.Core.Kkt.Commands.Receipt;
using System.Threading.Tasks;

namespace Brivevex.Core.Kkt.Commands
{
	public class ReRegisterCommand : KktCommandBase<RequestJson<ReRegistrationRequestData>, ReRegistrationRequestData, ResponseJson<FiscalDocResponseData>, FiscalDocResponseData>
	{
		/// <summary>
		/// Computed once per type; it is compared with _1209 using string ==, which is ordinal and
		/// case-sensitive.
		/// </summary>
		private static readonly string _ffd_1_05 = Core.ENUMS.ToPostValue(Kkt.ENUMS.FfdVersion.v_1_05);

		public ReRegisterCommand(KktHostInfo connectionInfo) : base(KktCommandNames.RE_REGISTRATION, connectionInfo)
		{
		}

		public override ResponseJson<FiscalDocResponseData> Execute(ReRegistrationRequestData requestData)
		{
			// Name stays set after the call and goes into COMMAND and into any 'No response'
			// object. A null requestData makes the left side null, which picks RE_REGISTRATION
			// unless _ffd_1_05 is also null.
			Name = (requestData?._1209) == _ffd_1_05 ? KktCommandNames.RE_REGISTRATION_105 : KktCommandNames.RE_REGISTRATION;
			return base.Execute(requestData);
		}

		public override Task<ResponseJson<FiscalDocResponseData>> ExecuteAsync(ReRegistrationRequestData requestData)
		{
			Name = (requestData?._1209) == _ffd_1_05 ? KktCommandNames.RE_REGISTRATION_105 : KktCommandNames.RE_REGISTRATION;
			return base.ExecuteAsync(requestData);
		}
	}
}

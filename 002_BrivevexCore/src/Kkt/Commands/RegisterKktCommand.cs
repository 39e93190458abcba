/*
 * Sends the registration command, choosing REGISTRATION_105 or REGISTRATION from the request's
 * 1209 value before delegating to the base Execute or ExecuteAsync.
 */
using Brivevex.Core.Kkt.Commands.Receipt;
using System.Threading.Tasks;

namespace Brivevex.Core.Kkt.Commands
{
	public class RegisterKktCommand : KktCommandBase<RequestJson<RegistrationRequestData>, RegistrationRequestData, ResponseJson<FiscalDocResponseData>, FiscalDocResponseData>
	{
		private static readonly string _ffd_1_05 = Core.ENUMS.ToPostValue(Kkt.ENUMS.FfdVersion.v_1_05);

		public RegisterKktCommand(KktHostInfo connectionInfo) : base(KktCommandNames.REGISTRATION, connectionInfo)
		{
		}

		public override ResponseJson<FiscalDocResponseData> Execute(RegistrationRequestData requestData)
		{
			// The name persists after the call. A 1209 value equal to _ffd_1_05 in an ordinal,
			// case-sensitive comparison picks REGISTRATION_105; a null requestData picks
			// REGISTRATION unless _ffd_1_05 is null.
			Name = (requestData?._1209) == _ffd_1_05 ? KktCommandNames.REGISTRATION_105 : KktCommandNames.REGISTRATION;
			return base.Execute(requestData);
		}

		public override Task<ResponseJson<FiscalDocResponseData>> ExecuteAsync(RegistrationRequestData requestData)
		{
			Name = (requestData?._1209) == _ffd_1_05 ? KktCommandNames.REGISTRATION_105 : KktCommandNames.REGISTRATION;
			return base.ExecuteAsync(requestData);
		}
	}
}

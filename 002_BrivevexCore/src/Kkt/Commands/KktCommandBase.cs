/*
 * Holds the command name and host info that the typed commands share; the debugger shows "name |
 * address", or NO_HOST when either the info or its address is null.
 */
using System.Diagnostics;

namespace Brivevex.Core.Kkt.Commands
{
	[DebuggerDisplay("{DebugerDisplay()}")]
	public abstract class KktCommandBase
	{
		protected readonly KktHostInfo m_ConnectionInfo;

		public string Name { get; protected set; }

		protected KktCommandBase(string name, KktHostInfo connectionInfo)
		{
			Name = name;
			m_ConnectionInfo = connectionInfo;
		}

		private string DebugerDisplay()
		{
			return Name + " | " + (m_ConnectionInfo?.HttpAddress ?? "NO_HOST");
		}
	}
}

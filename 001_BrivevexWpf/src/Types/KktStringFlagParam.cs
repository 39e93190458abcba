/*
 * A checkbox flag for one tag number that carries a string fixed at construction. Value gives that
 * string only while the flag's TypedData is true, and an empty string otherwise. Value can't be
 * assigned, and SkipSetValue is overridden to true.
 */
using System;
using Brivevex.Core.Kkt;
using System.Diagnostics;

namespace Brivevex.Wpf.Types
{
	[DebuggerDisplay("{DebugDisplay()}")]
	public class KktStringFlagParam : KktFlagInputParam, IKktParamFlag, IStringTag
	{
		#region Fields
		private readonly string m_tagValue;

		#endregion Fields

		#region Properties
		protected override bool SkipSetValue => true;

		#endregion Properties

		#region C-Tor
		public KktStringFlagParam(int number, string value) : base(number)
		{
			m_tagValue = value;
		}

		public KktStringFlagParam(int number, string value, object paramContext, string contextPropertyName) : base(number, paramContext, contextPropertyName)
		{
			m_tagValue = value;
		}
		#endregion C-Tor


		#region IStringTag
		public override string Value
		{
			get
			{
				if (!TypedData) return string.Empty;
				return m_tagValue;

			}
			set
			{
				// Any assignment throws; the string can only come from the constructor.
				throw new NotImplementedException(nameof(Value));
			}
		}

		#endregion IStringTag

		#region Debug

		private string DebugDisplay()
		{
			return $"{Number} : [ \"{Value}\" ]";
		}
		#endregion Debug
	}

}

/*
 * A string input bound to one tag number. Value reads TypedData and assigns Data, so a set goes
 * through the base input's data handling. Number is fixed at construction, and the context
 * overload passes the binding details to the base.
 */
using Brivevex.Core.Kkt;
using System.Diagnostics;

namespace Brivevex.Wpf.Types
{
	[DebuggerDisplay("{DebugDisplay()}")]
	public class StringInputTagParam : StringInputParam, IStringTag
	{
		#region C-Tor
		public StringInputTagParam(int tagNumber)
		{
			Number = tagNumber;
		}
		public StringInputTagParam(int tagNumber, object paramContext, string contextPropertyName) : base(paramContext, contextPropertyName)
		{
			Number = tagNumber;
		}

		#endregion C-Tor

		#region IStringTag
		public string Value
		{
			get { return TypedData; }
			set { Data = value; }
		}

		public int Number { get; private set; }

		#endregion IStringTag

		#region Debug

		private string DebugDisplay()
		{
			return $"{Number} : {TypedData}";
		}
		#endregion Debug
	}
}

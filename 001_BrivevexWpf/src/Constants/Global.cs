namespace Brivevex.Wpf.Constants
{
	public static class Global
	{
		#region Size properties

		/// <summary>
		/// total monitor height minus 200
		/// </summary>
		public static double MaxContentHeight 
		{
			// Work area height minus 200, read on every access. For example, 1040 gives 840.
			get { return System.Windows.SystemParameters.WorkArea.Height - 200; }
		}

		/// <summary>
		/// max registration step height. total monitor height minus 400
		/// </summary>
		public static double MaxContentRegistrationStepHeight 
		{
			// 200 less than MaxContentHeight. For example, 1040 gives 640.
			get { return MaxContentHeight - 200; }
		}

		/// <summary>
		/// max receipt height. total monitor height minus 500
		/// </summary>
		public static double MaxContentReceiptHeight 
		{
			// 300 less than MaxContentHeight. For example, 1040 gives 540.
			get { return MaxContentHeight - 300; }
		}

		#endregion Size properties

		#region Kkt types

		public static readonly string DefaultKktName = "Эфир Pro ФС";

		public static readonly string DefaultKktName_FA = "Эфир Pro ФА";
		#endregion Kkt types

		/// <summary>
		/// Comma used as the decimal separator.
		/// </summary>
		public static readonly char DecimalDelimiter = ',';

		/// <summary>
		/// Shared mutable set, visible to every caller.
		/// </summary>
		public static readonly System.Collections.Generic.HashSet<string> m_ToBold = new System.Collections.Generic.HashSet<string>();
	}
}

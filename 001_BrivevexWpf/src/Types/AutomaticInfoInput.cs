/*
 * A checkbox input for tag 1001 that owns two string tag inputs, numbered 1009 and 1036, kept in
 * AutomaticData. Both constructors call Init, which builds the two inputs on the same
 * paramContext. Init also subscribes to their IsEmptyChanged, so this input's IsEmpty is
 * recomputed whenever either one changes. On a data change, OnDataChanged makes both inputs
 * required while checked and optional otherwise, and re-runs their empty checks. Dispose
 * unsubscribes and drops them before the base dispose.
 */
namespace Brivevex.Wpf.Types
{
	public class AutomaticInfoInput : KktFlagInputParam
	{
		#region Fields

		#endregion


		#region Properties

		public AutomaticInfoData AutomaticData { get; set; }

		public override string ItemTemplateKey => "AutomaticInfoInput";

		#endregion


		#region C-Tor

		/// <summary>
		/// With no context, Init passes null to both sub-inputs, so they are built without a
		/// binding target.
		/// </summary>
		public AutomaticInfoInput() : base(1001)
		{
			Init(null);
		}

		public AutomaticInfoInput(object paramContext, string contextPropertyName) : base(1001, paramContext, contextPropertyName)
		{
			Init(paramContext);
		}

		private void Init(object paramContext)
		{
			Title = "ККТ входит в состав автоматического устройства";
			Description = "В случае использования устройства для осуществления расчета\r\nс покупателем (клиентом) в автоматическом режиме без участия\r\nуполномоченного лица организации или индивидуального предпринимателя.";

			AllowEmptyInput = false;

			AutomaticData = new AutomaticInfoData();
			// Links the holder back to this flag input.
			AutomaticData.CheckedInput = this;

			AutomaticData.AutomaticAddress = new StringInputTagParam(1009, paramContext, "AutomaticAddress")
			{
				Title = "Адрес установки автоматического устройства",
				TrimInput = true,
			};

			// Both sub-inputs share one handler, so a change in either one updates this input's
			// IsEmpty.
			AutomaticData.AutomaticAddress.IsEmptyChanged += AutomaticData_IsEmptyChanged;

			AutomaticData.AutomaticNumber = new StringInputTagParam(1036, paramContext, "AutomaticDeviceNumber")
			{
				Title = "Номер автоматического устройства",
				TrimInput = true,
			};

			AutomaticData.AutomaticNumber.IsEmptyChanged += AutomaticData_IsEmptyChanged;
		}

		private void AutomaticData_IsEmptyChanged(InputParamData input)
		{
			IsEmpty = IsEmptyCheck();
		}
		#endregion


		#region Methods
		protected override bool IsEmptyCheck()
		{
			if (Data == null) return true;

			if (AutomaticData == null) return true;

			// Both the address and the number must be filled for this input to count as non-empty.
			if (AutomaticData.AutomaticAddress.IsEmpty || AutomaticData.AutomaticNumber.IsEmpty) return true;

			return false;
		}

		protected override void OnDataChanged(object newData)
		{
			// Checked means both fields become required, and CheckEmptyCondition re-evaluates them
			// under the new rule.
			if (IsChecked)
			{
				AutomaticData.AutomaticNumber.AllowEmptyInput = false;
				AutomaticData.AutomaticAddress.AllowEmptyInput = false;

				AutomaticData.AutomaticNumber.CheckEmptyCondition();
				AutomaticData.AutomaticAddress.CheckEmptyCondition();
			}
			else
			{
				AutomaticData.AutomaticNumber.AllowEmptyInput = true;
				AutomaticData.AutomaticAddress.AllowEmptyInput = true;

				AutomaticData.AutomaticNumber.CheckEmptyCondition();
				AutomaticData.AutomaticAddress.CheckEmptyCondition();
			}

			base.OnDataChanged(newData);
		}
		public override void Dispose()
		{
			// Handlers are removed before the sub-inputs are nulled, since the -= needs the
			// instances still set.
			AutomaticData.AutomaticAddress.IsEmptyChanged -= AutomaticData_IsEmptyChanged;
			AutomaticData.AutomaticNumber.IsEmptyChanged -= AutomaticData_IsEmptyChanged;

			AutomaticData.AutomaticNumber = null;
			AutomaticData.AutomaticAddress = null;

			AutomaticData = null;

			base.Dispose();
		}
		#endregion
	}
}

/*
 * A snapshot of a receipt page's inputs as plain properties. UpdateByViewModel copies selected
 * indices, typed values and selected tag values from a ReceiptPageViewModel. It puts them into
 * fresh Client, Correction, Cashier and Supplier objects and rebuilds the Products and Summs
 * arrays. The nested ProductInfo and PartialSummInfo hold the per-line values.
 */
using Brivevex.Wpf.ViewModel;
using System;
using System.Linq;

namespace Brivevex.Wpf.Types
{
	public class ReceiptJsonData
	{
		#region Propeties

		public int ReceiptType { get; set; }
		public int ProductType { get; set; }
		public int TaxType { get; set; }

		public ReceiptPageViewModel.ClientParams Client { get; set; }

		public ReceiptPageViewModel.CorrectionBaseInfo Correction { get; set; }

		public ReceiptPageViewModel.CashierParams Cashier { get; set; }


		public ReceiptPageViewModel.SupplierInfo Supplier { get; set; }

		public ProductInfo[] Products { get; set; }



		public PartialSummInfo[] Summs { get; set; }


		#endregion Properties


		#region C-Tor


		#endregion C-Tor


		#region Methods

		/// <summary>
		/// Each call replaces every nested object and array instead of updating it, so references
		/// taken earlier keep the old values. A null view model throws ArgumentNullException.
		/// </summary>
		public void UpdateByViewModel(ReceiptPageViewModel viewModel)
		{
			if (viewModel == null) throw new ArgumentNullException(nameof(viewModel));

			// These are positions in the inputs' lists, so the stored numbers depend on the order
			// of their items.
			ReceiptType = viewModel.ReceiptTypeInput.SelectedIndex;
			ProductType = viewModel.ProductInput.SelectedIndex;
			TaxType = viewModel.TaxTypeInput.SelectedIndex;

			//Client
			Client = null;
			Client = new ReceiptPageViewModel.ClientParams
			{
				Email = viewModel.ClientEmailInput.TypedData,
				INN = viewModel.ClientINNInput.TypedData,
				Name = viewModel.ClientNameInput.TypedData,
				Phone = viewModel.ClientPhoneInput.TypedData
			};

			//Correction
			Correction = null;
			Correction = new ReceiptPageViewModel.CorrectionBaseInfo
			{
				IsChecked = viewModel.CorrectionCheckedInput.IsChecked,
				Date = viewModel.CorrectionDateInput.TypedData,
				Decription = viewModel.CorrectionDescriptionInput.TypedData,
				FPD = viewModel.FpdCorrectionInput.TypedData,
				Base = viewModel.CorrectionBaseInput.SelectedValue?.KktTagValue
			};

			//Cashier
			Cashier = null;
			Cashier = new ReceiptPageViewModel.CashierParams();

			Cashier.FIO = viewModel.CashierFioInput.TypedData;
			Cashier.INN = viewModel.CashierInnInput.TypedData;


			//Supplier
			Supplier = null;

			Supplier = new ReceiptPageViewModel.SupplierInfo
			{
				IsChecked = viewModel.Supplier.IsChecked,
				INN = viewModel.SupplierInnInput.TypedData,
				Name = viewModel.SupplierNameInput.TypedData,
				Phone = viewModel.SupplierPhoneInput.TypedData
			};


			//Partial summs
			Summs = viewModel.PartialSumms.Select(ps =>
			{
				var result = new PartialSummInfo();
				// The selected PaymentType is kept as a nullable int.
				result.Type = (int?)ps.Type.TryGetSelectedStruct<PaymentType>();
				result.Value = ps.Value.TypedData;

				return result;
			}).ToArray();

			//Products
			Products = viewModel.Products.Select(p => new ProductInfo
			{
				Name = p.Name.TypedData,
				NDS = p.NDS.SelectedValue?.KktTagValue,
				Payment = p.PayMethod.SelectedValue?.KktTagValue,
				Price = p.Price.TypedData
			}).ToArray();
		}
		#endregion Methods






		#region Entities
		public class ProductInfo
		{
			public string Name { get; set; }

			public string NDS { get; set; }

			public string Payment { get; set; }

			/// <summary>
			/// UpdateByViewModel never sets Subject, so it stays 0.
			/// </summary>
			public int Subject { get; set; }

			public string Price { get; set; }
		}

		public class PartialSummInfo
		{
			public int? Type { get; set; }
			public string Value { get; set; }
		}
		#endregion Entities
	}
}

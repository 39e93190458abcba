using System.Windows.Controls;
using System.Windows.Documents;
using System.Printing;
using System.Windows.Media;

namespace Brivevex.Wpf.Types
{
	public static class Printing
	{
		#region Methods


		/// <summary>
		/// Prints the table under a title. Cancelling the dialog prints nothing.
		/// </summary>
		public static void Print(this Table table, string title)
		{
			PrintDialog printDialog = new PrintDialog();

			if (printDialog.ShowDialog() == true)
			{
				var doc = BuildFlowDocument(printDialog, table, title);

				printDialog.PrintDocument(((IDocumentPaginatorSource)doc).DocumentPaginator, "");
			}
		}

		public static void PrintToPdf(this Table table, string title, string fileName = null)
		{
			PrintDialog printDialog = new PrintDialog();

			using PrintServer ps = new PrintServer();
			using PrintQueue pdfQueue = new PrintQueue(ps, "Microsoft Print to PDF");

			// Preselects the PDF queue, but the user still has to confirm the dialog.
			printDialog.PrintQueue = pdfQueue;

			if (printDialog.ShowDialog() == true)
			{
				var doc = BuildFlowDocument(printDialog, table, title);

				// The file name goes as the job's description, which the PDF queue offers as the
				// name of the file to save.
				printDialog.PrintDocument(((IDocumentPaginatorSource)doc).DocumentPaginator, fileName ?? "");
			}
		}

		/// <summary>
		/// Page size is taken from the chosen printer's printable area, so the dialog must be
		/// confirmed first.
		/// </summary>
		private static FlowDocument BuildFlowDocument(PrintDialog printDialog, Table table, string title)
		{
			FlowDocument doc = new FlowDocument
			{
				PageWidth = printDialog.PrintableAreaWidth,
				PageHeight = printDialog.PrintableAreaHeight
			};

			doc.BringIntoView();
			doc.TextAlignment = System.Windows.TextAlignment.Center;
			doc.ColumnWidth = 500;

			Paragraph p = new Paragraph(new Run(title)) { FontSize = 18 };

			doc.Blocks.Add(p);

			// The table becomes a child of this document, so it must not already belong to another
			// one.
			doc.Blocks.Add(table);

			return doc;
		}

		

		/// <summary>
		/// Prints the visual as laid out on screen; description names the print job.
		/// </summary>
		public static void Print(this Visual visual, string description)
		{
			PrintDialog printDialog = new PrintDialog();

			if (printDialog.ShowDialog() == true)
			{
				printDialog.PrintVisual(visual, description);
			}
		}
		#endregion Methods
	}
}

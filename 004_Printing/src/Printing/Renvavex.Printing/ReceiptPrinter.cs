/*
 * Prints receipts and free text on 58 mm roll paper through the system default printer. Both entry
 * points build a PrintDocument only when the default printer settings are valid, then attach a
 * page handler that captures the data, forward EndPrint and print at once. Otherwise nothing
 * prints and EndPrint is not raised.
 */
namespace Renvavex.Printing
{
	using Renvavex.Printing.Models;
	using System;
	using System.Drawing;
	using System.Drawing.Printing;

	public class ReceiptPrinter : IReceiptPrinter
	{
		/// <summary>
		/// Used only by Document_PrintString; receipts are always centred.
		/// </summary>
		private bool _printOnCenter;

		public ReceiptPrinter(bool printOnCenter = true)
		{
			_printOnCenter = printOnCenter;
		}

		public event PrintEventHandler EndPrint;

		public void Print(Receipt receipt)
		{
			if (receipt == null)
			{
				return;
			}

			// A new PrinterSettings refers to the default printer, so receipts ignore any named
			// printer.
			var settings = new PrinterSettings();
			var document = new PrintDocument();

			if (settings.IsValid)
			{
				document.DocumentName = string.Format("{0}/{1} - {2}", receipt.description, receipt.id, receipt.date);
				document.PrintController = new StandardPrintController();
				document.DefaultPageSettings.PaperSize = new PaperSize("Roll Paper 58 x 3276 mm", 228, 12897);
				document.DefaultPageSettings.Landscape = false;
				document.PrintPage += new PrintPageEventHandler((sender, e) => Comprovant_PrintPage(e, receipt.name, receipt.description, receipt.cardNumber, receipt.id, receipt.value, receipt.date));
				// Handlers are forwarded as the delegate value at this moment, so handlers added
				// later are not called for this job.
				document.EndPrint += this.EndPrint;
				document.Print();
			}
		}

		public void PrintString(string content)
		{
			if (content == null)
			{
				return;
			}

			var settings = new PrinterSettings();
			var document = new PrintDocument();

			if (settings.IsValid)
			{
				// Free text has no id, so the document takes today's short date as its name.
				document.DocumentName = DateTime.Now.ToShortDateString();
				document.PrintController = new StandardPrintController();
				document.DefaultPageSettings.PaperSize = new PaperSize("Roll Paper 58 x 3276 mm", 228, 12897);
				document.DefaultPageSettings.Landscape = false;
				document.PrintPage += new PrintPageEventHandler((sender, e) => Document_PrintString(e, content));
				document.EndPrint += this.EndPrint;
				document.Print();
			}
		}

		public void Print(object o)
		{
			this.Print(o as Receipt);
		}

		private static void Comprovant_PrintPage(PrintPageEventArgs e, string name, string description, string cardNumber, string id, string value, string date)
		{
			using var format = new StringFormat(StringFormatFlags.NoClip);
			format.LineAlignment = StringAlignment.Center;
			format.Alignment = StringAlignment.Center;

			using var font = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Regular);

			// Every line uses a box that starts at y 0 with a growing height and vertical
			// centring. The rows therefore fall at the box midpoints: 7.5, 20, 37.5, 60, 77.5 and
			// 95.
			e.Graphics.DrawString("Renvavex - www.cardvendor.example", font, Brushes.Black, new RectangleF(0, 0, 205, 15), format);
			e.Graphics.DrawString(description, font, Brushes.Black, new RectangleF(0, 0, 205, 40), format);
			e.Graphics.DrawString("Id: " + id, font, Brushes.Black, new RectangleF(0, 0, 205, 75), format);
			e.Graphics.DrawString(cardNumber, font, Brushes.Black, new RectangleF(0, 0, 205, 120), format);
			e.Graphics.DrawString("Valor: " + value, font, Brushes.Black, new RectangleF(0, 0, 205, 155), format);
			e.Graphics.DrawString("Aprovada: " + date, font, Brushes.Black, new RectangleF(0, 0, 205, 190), format);
		}

		private void Document_PrintString(PrintPageEventArgs e, string content)
		{
			using var format = new StringFormat(StringFormatFlags.NoClip);

			// Without centring, StringFormat keeps its near alignment, so lines start at the box's
			// left edge.
			if (_printOnCenter)
			{
				format.LineAlignment = StringAlignment.Center;
				format.Alignment = StringAlignment.Center;
			}

			using var font = new Font(FontFamily.GenericSansSerif, 7, FontStyle.Regular);
			float top = 0;

			// Splits only on '\n', so "\r\n" input keeps a trailing '\r' on each line.
			foreach (var line in content.Split('\n'))
			{
				top += 14;
				e.Graphics.DrawString(line, font, Brushes.Black, new RectangleF(0, top, 205, 12), format);
			}
		}
	}
}

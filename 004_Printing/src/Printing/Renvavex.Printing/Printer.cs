using Renvavex.Printing.Models;
using Renvavex.QRCoder;
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;

namespace Renvavex.Printing
{
	/// <summary>
	/// Prints one ticket ("ficha") on a 58 mm roll: on the named printer, or on the default one when the name is null.
	/// </summary>
	public static class Printer
	{
		/// <summary>
		/// printBarCode null counts as false, and endPrint may be null.
		/// </summary>
		public static void Print(string id, string documentName, string local, string produto, string categoria, double valor, string codigoBarras, string terminal, DateTime dataVenda, int fichaAtual, int totalFichas, string orderFriendlyId, Action endPrint, bool? printBarCode, string card, string ticketNote, string paymentType, Note[] notes, string printerName, bool imprimirQRCodeFicha)
		{
			PrintDocument document = Setup(printerName, documentName);

			document.PrintPage += (sender, e) => Document_PrintPage(e, id, local, produto, categoria, valor, codigoBarras, terminal, dataVenda, fichaAtual, totalFichas, orderFriendlyId, printBarCode, card, ticketNote, paymentType, notes, imprimirQRCodeFicha);
			document.EndPrint += (sender, e) => endPrint?.Invoke();
			document.Print();
		}

		private static void Document_PrintPage(PrintPageEventArgs e, string id, string local, string produto, string categoria, double valor, string codigoBarras, string terminal, DateTime dataVenda, int fichaAtual, int totalFichas, string orderFriendlyId, bool? printBarCode, string card, string ticketNote, string paymentType, Note[] notes, bool imprimirQRCodeFicha)
		{
			using var format = new StringFormat(StringFormatFlags.NoClip) { LineAlignment = StringAlignment.Center, Alignment = StringAlignment.Center };
			using var stringLeftFormat = new StringFormat(StringFormatFlags.NoClip) { LineAlignment = StringAlignment.Near, Alignment = StringAlignment.Near };

			var brush = Brushes.Black;
			int areaWidth = 205;
			var textHeight = 16.6f;
			using var font = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Regular);
			using var boldFont = new Font(FontFamily.GenericSansSerif, 10, FontStyle.Bold);
			using var productFont = new Font(FontFamily.GenericSansSerif, 16, FontStyle.Regular);

			var rect = new RectangleF(0, 0, areaWidth, 25);
			// The header box is 25 high for the 10 pt bold font; the rows below use 14.
			e.Graphics.DrawString(local ?? "", boldFont, brush, rect, format);
			rect.Height = 14f;

			if (!string.IsNullOrWhiteSpace(orderFriendlyId))
			{
				rect = rect.MoveY(textHeight);
				e.Graphics.DrawString(orderFriendlyId, font, brush, rect, format);
			}

			rect = rect.MoveY(textHeight);
			rect = rect.MoveY(textHeight);
			// The product gets its own 25-high box at the current row's Y for the 16 pt font,
			// while rect itself stays 14 high.
			e.Graphics.DrawString(produto ?? "", productFont, brush, new RectangleF(0, rect.Y, areaWidth, 25), format);
			rect = rect.MoveY(textHeight);

			if (!string.IsNullOrWhiteSpace(categoria))
			{
				rect = rect.MoveY(textHeight);
				e.Graphics.DrawString("(" + categoria + ")", font, brush, rect, format);
			}

			// Zero still prints; only a negative valor leaves the price out. N2 uses the current
			// culture's separators, e.g. 1234.5 gives 1,234.50 in en-US.
			if (valor >= 0)
			{
				rect = rect.MoveY(textHeight);
				e.Graphics.DrawString("R$" + valor.ToString("N2"), boldFont, brush, rect, format);
			}

			// Null notes or null options print nothing, and a null description still prints the
			// colon alone.
			foreach (var note in notes ?? new Note[0])
			{
				rect = rect.MoveY(textHeight);
				e.Graphics.DrawString(note.description + ":", font, brush, rect, stringLeftFormat);

				foreach (var subNote in note.options ?? new string[0])
				{
					rect = rect.MoveY(textHeight);
					e.Graphics.DrawString("-> " + subNote, font, brush, rect, stringLeftFormat);
				}
			}

			if (!string.IsNullOrWhiteSpace(ticketNote))
			{
				rect = rect.MoveY(textHeight);
				e.Graphics.DrawString(ticketNote, font, brush, rect, format);
			}

			// A totalFichas of 0 or less leaves the line out; fichaAtual is printed as given,
			// without a check against the total.
			if (totalFichas > 0)
			{
				rect = rect.MoveY(textHeight);
				e.Graphics.DrawString("Ficha " + fichaAtual + "/" + totalFichas, font, brush, rect, format);
			}

			if (!string.IsNullOrWhiteSpace(paymentType))
			{
				rect = rect.MoveY(textHeight);
				e.Graphics.DrawString("Pagamento: " + paymentType, font, brush, rect, format);
			}

			if (!string.IsNullOrWhiteSpace(card))
			{
				rect = rect.MoveY(textHeight);
				e.Graphics.DrawString("Cartão: " + card, font, brush, rect, format);
			}

			rect = rect.MoveY(textHeight);
			// This line is always printed; a null terminal leaves only the label.
			e.Graphics.DrawString("Terminal: " + terminal, font, brush, rect, format);

			rect = rect.MoveY(textHeight);
			// In these custom formats '/' and ':' become the current culture's date and time
			// separators.
			e.Graphics.DrawString("Data: " + dataVenda.ToString("dd/MM/yyyy") + "    " + dataVenda.ToString("HH:mm"), font, brush, rect, format);

			// printBarCode must be exactly true, and the code is printed as text, not as a bar
			// code image.
			if (printBarCode == true && !string.IsNullOrWhiteSpace(codigoBarras))
			{
				rect = rect.MoveY(textHeight);
				e.Graphics.DrawString(codigoBarras, font, brush, rect, format);
			}

			if (imprimirQRCodeFicha && !string.IsNullOrWhiteSpace(id))
			{
				rect = rect.MoveY(textHeight);

				// The QR image is scaled to 128 x 128 and centred across the 205 width: x = (205 -
				// 128) / 2 = 38.5.
				using (var ms = new MemoryStream(new QRCoderAdapter().CreateQRCodeImage(id)))
				{
					using var source = Image.FromStream(ms);
					using var image = new Bitmap(source, new Size(128, 128));
					e.Graphics.DrawImage(image, new PointF((areaWidth - 128) / 2f, rect.Y));
				}
			}
		}

		private static PrintDocument Setup(string printerName = null, string documentName = null)
		{
			PrintDocument document = new PrintDocument();

			if (Exists(printerName))
			{
				document.PrinterSettings.PrinterName = printerName;
			}

			// The name, controller and paper are set only when the printer settings are valid;
			// otherwise the document keeps its defaults.
			if (document.PrinterSettings.IsValid)
			{
				document.DocumentName = documentName;
				document.PrintController = new StandardPrintController();
				// 228 x 12897 hundredths of an inch is about 58 x 3276 mm.
				document.DefaultPageSettings.PaperSize = new PaperSize("Roll Paper 58 x 3276 mm", 228, 12897);
				document.DefaultPageSettings.Landscape = false;
			}

			return document;
		}

		private static bool Exists(string printerName)
		{
			if (string.IsNullOrWhiteSpace(printerName))
			{
				return false;
			}

			// The name must match an installed printer exactly, including case.
			return PrinterSettings.InstalledPrinters.AsEnumerable().Any(e => e == printerName);
		}
	}
}

/*
 * Prints an order summary as one long page on 58 mm roll paper. Print rejects a null order, and
 * Setup builds a PrintDocument aimed at the stored printer name when that printer is installed.
 * Document_PrintPage then draws the business name, a QR code of the order id, the detail lines
 * with their notes, and a footer of terminal, operator, date, cancel state and customer. The
 * layout moves a 205-unit-wide rectangle down in fixed 16.6-unit steps through MoveY, whose result
 * must be reassigned.
 */
using Renvavex.Printing.Models;
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using Renvavex.QRCoder;

namespace Renvavex.Printing
{
	public class OrderResumePrinter : IOrderResumePrinter
	{
		/// <summary>
		/// Printer name given at construction; Setup falls back to the system default printer when
		/// this name is not installed.
		/// </summary>
		private string _printerName;
		/// <summary>
		/// Subscribed to each PrintDocument just before printing, so handlers must be attached
		/// before Print is called.
		/// </summary>
		public event PrintEventHandler EndPrint;

		public OrderResumePrinter(string printerName)
		{
			this._printerName = printerName;
		}

		public void Print(OrderResume order)
		{
			// A null order prints nothing and raises no EndPrint; this includes the null produced
			// by a failed cast in Print(object).
			if (order == null)
			{
				return;
			}

			this.Print(order, this._printerName);
		}

		void PrintSecundaryPrinter(OrderResume order)
		{
			if (this.Exists(this._printerName))
			{
				this.Print(order, this._printerName);
			}
		}

		private void PrintDetails(OrderResume order)
		{
			foreach (var detail in order.details.Where(i => !string.IsNullOrEmpty(i.printerName)))
			{
				if (this.Exists(detail.printerName))
				{
					Printer.Print(null, Guid.NewGuid().ToString(), null, detail.productName, detail.productCategory, -1, null, detail.attendantName, DateTime.Now, 0, 0, null, () => { }, false, null, null, null, detail.notes, detail.printerName, false);
				}
			}
		}

		public void Print(object o)
		{
			// Anything that is not an OrderResume becomes null here and is ignored.
			this.Print(o as OrderResume);
		}

		private void Print(OrderResume order, string printer)
		{
			PrintDocument document = this.Setup(printer, order.id);

			// The lambda captures the order, because PrintPageEventHandler has no parameter for
			// it.
			document.PrintPage += new PrintPageEventHandler((sender, e) => this.Document_PrintPage(sender, e, order));
			document.EndPrint += this.EndPrint;
			document.Print();
		}

		private void Document_PrintPage(object sender, PrintPageEventArgs e, OrderResume order)
		{
			using var format = new StringFormat(StringFormatFlags.NoClip);
			format.LineAlignment = StringAlignment.Center;
			format.Alignment = StringAlignment.Center;

			using var stringLeftFormat = new StringFormat(StringFormatFlags.NoClip);
			stringLeftFormat.LineAlignment = StringAlignment.Near;
			stringLeftFormat.Alignment = StringAlignment.Near;

			var brush = Brushes.Black;
			// Printable width in page units (hundredths of an inch), a little under the paper's
			// width of 228.
			int areaWidth = 205;
			float top = 0;
			using var font = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Regular);

			// Vertical step per MoveY; most text lines advance one step, and item lines advance
			// two.
			var textHeight = 16.6f;

			var headerHeight = 14f;

			var rect = new RectangleF(0, top, areaWidth, headerHeight);

			using var boldFont = new Font(FontFamily.GenericSansSerif, 10, FontStyle.Bold);
			using var headerFont = new Font(FontFamily.GenericSansSerif, 16, FontStyle.Regular);

			var cancelRectHeight = 20f;

			var cancelRect = new RectangleF(0, top, areaWidth, cancelRectHeight);

			// The business name gets a taller 25-unit box at the top for the bold font; the height
			// goes back to 14 right after.
			rect.Height = 25;

			e.Graphics.DrawString(order.businessName, boldFont, brush, rect, format);
			rect.Height = headerHeight;

			rect = rect.MoveY(textHeight);

			rect = rect.MoveY(textHeight);
			if (!string.IsNullOrWhiteSpace(order.orderFriendlyId))
			{
				e.Graphics.DrawString(order.orderFriendlyId ?? "", font, brush, rect, format);
			}

			rect = rect.MoveY(textHeight);

			rect = rect.MoveY(textHeight);

			rect.Height = cancelRectHeight;

			var qrCoderAdapter = new QRCoderAdapter();

			// Hyphens are stripped from the order id before encoding, and "1" is encoded when the
			// id is null.
			var bytes = qrCoderAdapter.CreateQRCodeImage(order.id?.Replace("-", "") ?? "1");

			Image image;

			using (var ms = new MemoryStream(bytes))
			using (var source = Image.FromStream(ms))
			{
				// Rescales the decoded image to 128 × 128, so the code has a fixed size whatever
				// size the encoder returns. The streams can be disposed afterwards because the new
				// Bitmap holds its own pixels.
				image = new Bitmap(source, new Size(128, 128));
			}

			// The QR code sits at a fixed point, independent of rect, and covers y 50 to 178.
			e.Graphics.DrawImage(image, new PointF(50, 50));
			image.Dispose();

			rect.Height = headerHeight;

			// These five steps follow four earlier ones and push rect to y 149.4. The first item
			// is drawn after two more steps, at 182.6, which lands it below the QR code.
			rect = rect.MoveY(textHeight);

			rect = rect.MoveY(textHeight);
			rect = rect.MoveY(textHeight);
			rect = rect.MoveY(textHeight);
			rect = rect.MoveY(textHeight);

			foreach (var d in order.details)
			{
				var text = string.Empty;
				// A detail without notes prints a single line; with notes, the line and its notes
				// repeat once per unit.
				if (d.notes == null || d.notes?.Length == 0)
				{
					var categoryText = string.Empty;

					if (!string.IsNullOrWhiteSpace(d.productCategory))
					{
						categoryText = "(" + d.productCategory + ")";
					}

					if (d.quantity > 0)
					{
						// Example: quantity 2, product "Juice" and value 3.5 give "2x Juice
						// R$3.50", with separators taken from the current culture.
						text = string.Format("{0}x {1} R${2}", d.quantity, d.productName, d.value.ToString("N2"));
					}
					else
					{
						text = d.productName ?? "";
					}

					rect = rect.MoveY(textHeight);
					rect = rect.MoveY(textHeight);
					e.Graphics.DrawString(text, font, brush, rect, format);
				}
				else
				{
					// Runs ceiling(quantity) times: 1.5 prints twice, and zero or less prints
					// nothing. Each copy still shows the full quantity.
					for (int k = 0; k < d.quantity; k++)
					{
						var categoryText = string.Empty;

						if (!string.IsNullOrWhiteSpace(d.productCategory))
						{
							categoryText = "(" + d.productCategory + ")";
						}

						if (d.quantity > 0)
						{
							text = string.Format("{0}x {1} R${2}", d.quantity, d.productName, d.value.ToString("N2"));
						}
						else
						{
							text = d.productName ?? "";
						}

						rect = rect.MoveY(textHeight);
						rect = rect.MoveY(textHeight);
						e.Graphics.DrawString(text, font, brush, rect, format);
						if (d?.notes != null)
						{
							foreach (var note in d?.notes)
							{
								rect = rect.MoveY(textHeight);
								// Note headings and their "-> " options are left-aligned, unlike
								// the centred item lines.
								e.Graphics.DrawString(note.description + ":", font, brush, rect, stringLeftFormat);

								foreach (var subNote in note.options)
								{
									rect = rect.MoveY(textHeight);
									e.Graphics.DrawString("-> " + subNote, font, brush, rect, stringLeftFormat);
								}
							}
						}
						rect = rect.MoveY(textHeight);
						// The separator closes each unit copy so that repeated copies stay apart.
						e.Graphics.DrawString("----------------------------------------", font, brush, rect, format);
					}
				}
			}

			rect = rect.MoveY(textHeight);
			rect = rect.MoveY(textHeight);

			rect = rect.MoveY(textHeight);
			rect = rect.MoveY(textHeight);
			// Terminal and date always print; the operator, PRISMA and order id lines appear only
			// when their value is present.
			e.Graphics.DrawString("Terminal: " + order.pointOfSale, font, brush, rect, format);

			if (!string.IsNullOrWhiteSpace(order.responsable))
			{
				rect = rect.MoveY(textHeight);
				e.Graphics.DrawString("Operador: " + order.responsable, font, brush, rect, format);
			}

			if (!string.IsNullOrWhiteSpace(order.prismNumber))
			{
				rect = rect.MoveY(textHeight);
				e.Graphics.DrawString("PRISMA: " + order.prismNumber, font, brush, rect, format);
			}

			rect = rect.MoveY(textHeight);
			e.Graphics.DrawString("Data: " + order.date.ToString("dd/MM/yyyy") + "    " + order.date.ToString("HH:mm"), font, brush, rect, format);

			if (!string.IsNullOrWhiteSpace(order.id))
			{
				rect = rect.MoveY(textHeight);

				rect = rect.MoveY(textHeight);

				e.Graphics.DrawString("Pedido:", font, brush, rect, format);

				rect = rect.MoveY(textHeight);

				e.Graphics.DrawString(order.id, font, brush, rect, format);
			}

			if (order.isCanceled)
			{
				rect = rect.MoveY(textHeight);

				// cancelRect starts at y 0, so moving it by rect.Y places its 20-unit box at the
				// current line, tall enough for the 16-point text.
				cancelRect = cancelRect.MoveY(rect.Y);

				e.Graphics.DrawString("(CANCELADO)", headerFont, brush, cancelRect, format);

				rect = rect.MoveY(textHeight);

				e.Graphics.DrawString(order.canceledBy, font, brush, rect, format);
			}

			rect = rect.MoveY(textHeight);

			rect = rect.MoveY(textHeight);
			e.Graphics.DrawString("Via do cliente", font, brush, rect, format);
			rect = rect.MoveY(textHeight);
			// The tag prints only when no customer name is given. A customer name takes
			// precedence, and when both are blank the line stays empty.
			if (string.IsNullOrWhiteSpace(order.customer) && !string.IsNullOrWhiteSpace(order.tag))
			{
				e.Graphics.DrawString("Tag: " + order.tag, font, brush, rect, format);
			}
			else
			if (!string.IsNullOrWhiteSpace(order.customer))
			{
				e.Graphics.DrawString("Cliente: " + order.customer, font, brush, rect, format);
			}
		}

		/// <summary>
		/// Always returns a document. When the settings are not valid it keeps its defaults, and
		/// the caller still prints it.
		/// </summary>
		private PrintDocument Setup(string printerName = null, string documentName = null)
		{
			PrintDocument document = new PrintDocument();

			if (this.Exists(printerName))
			{
				document.PrinterSettings.PrinterName = printerName;
			}

			if (document.PrinterSettings.IsValid)
			{
				document.DocumentName = documentName;
				// StandardPrintController sends the job without showing a progress dialog.
				document.PrintController = new StandardPrintController();
				// PaperSize units are hundredths of an inch, so 228 × 12897 is about 58 mm by 3276
				// mm. That is long enough for one page to hold the whole order, since no handler
				// sets HasMorePages.
				document.DefaultPageSettings.PaperSize = new PaperSize("Roll Paper 58 x 3276 mm", 228, 12897);
				document.DefaultPageSettings.Landscape = false;
			}

			return document;
		}

		private bool Exists(string printerName)
		{
			// Null or blank names are never treated as installed.
			if (string.IsNullOrWhiteSpace(printerName))
			{
				return false;
			}

			// Exact, case-sensitive match against the installed printer names.
			return System.Drawing.Printing.PrinterSettings.InstalledPrinters.AsEnumerable().Any(e => e == printerName);
		}
	}
}

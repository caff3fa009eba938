/*
 * Prints a one-page slip for a Relief on the system default printer. The slip shows a large
 * "SANGRIA" title, the value, the responsible and current operators, the reason, the date and the
 * terminal. Both public Print overloads end in the private one with a null printer name, so Setup
 * never matches an installed printer and keeps the default. Setup sets a 58 mm roll when the
 * printer settings are valid, and the class's EndPrint subscribers are passed on to the document.
 * The page handler draws centred lines stepped down with MoveY.
 */
namespace Renvavex.Printing
{
    using Renvavex.Printing.Models;
    using System;
    using System.Drawing;
    using System.Drawing.Printing;
    using System.Linq;

    public class ReliefPrinter : IReliefPrinter
    {
        public event PrintEventHandler EndPrint;

        public void Print(Relief value)
        {
            // A null Relief returns before any document is created, and so does an object that is
            // not a Relief.
            if (value == null)
                return;

            // Because the printer name is null, Exists rejects it and Setup falls back to the
            // system default printer.
            Print(value, null);
        }

        public void Print(object o)
        {
            // The as-cast turns a non-Relief object into null, which the typed overload ignores.
            Print(o as Relief);
        }

        private void Print(Relief value, string printer)
        {
            // The document name embeds DateTime.UtcNow in the current culture's default format.
            var document = Setup(printer, $"Sangria_{DateTime.UtcNow}");
            // Only PrintPage is handled and HasMorePages stays false, so the whole slip must fit
            // on one page.
            document.PrintPage += (sender, e) => Document_PrintPage(sender, e, value);

            // The subscribers this class's EndPrint has at this moment are copied onto the
            // document; handlers added later miss this job.
            document.EndPrint += EndPrint;
            document.Print();
        }

        private void Document_PrintPage(object sender, PrintPageEventArgs e, Relief value)
        {
            using var format = new StringFormat(StringFormatFlags.NoClip)
            {
                LineAlignment = StringAlignment.Center,
                Alignment = StringAlignment.Center
            };

            var brush = Brushes.Black;
            var width = 205;
            var startPotisionX = 0f;

            using var font = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Regular);
            var space = 16.6f;
            var elementHeight = 14f;
            var rect = new RectangleF(startPotisionX, startPotisionX, width, elementHeight);
            // The 16-point font is used for the title and the value, and the 8-point font for
            // every other line.
            using var valueFont = new Font(FontFamily.GenericSansSerif, 16, FontStyle.Regular);
            var titleHeight = 20f;
            var rectValue = new RectangleF(startPotisionX, startPotisionX, width, titleHeight);

            rect.Height = 25;
            // The title is drawn into rectValue, which is 20 units tall and sits at the top of the
            // page.
            e.Graphics.DrawString("SANGRIA", valueFont, brush, rectValue, format);

            rect.Height = elementHeight;
            // Two MoveY steps put the value two line spacings below the top.
            rect = rect.MoveY(space);
            rect = rect.MoveY(space);
            rectValue = rectValue.MoveY(rect.Y);
            // N2 gives two decimals with culture group separators; for example, 1234.5 becomes
            // "1,234.50" under en-US.
            e.Graphics.DrawString(value.Value.ToString("N2"), valueFont, brush, rectValue, format);

            rect = rect.MoveY(space);
            // Double steps like this one leave a blank line between groups of text.
            rect = rect.MoveY(space);
            rectValue = rectValue.MoveY(rect.Y);
            e.Graphics.DrawString("Op. responsável: " + value.Responsable, font, brush, rect, format);

            rect = rect.MoveY(space);
            rectValue = rectValue.MoveY(rect.Y);
            e.Graphics.DrawString("Op. atual: " + value.Operator, font, brush, rect, format);

            rect = rect.MoveY(space);
            rect = rect.MoveY(space);
            rectValue = rectValue.MoveY(rect.Y);
            // A null reason draws an empty string, so the date line sits at the same height either
            // way.
            e.Graphics.DrawString(value.Reason ?? "", font, brush, rect, format);

            rect = rect.MoveY(space);
            rect = rect.MoveY(space);
            rectValue = rectValue.MoveY(rect.Y);
            // In this format, "/" becomes the culture's date separator and HH is 24-hour time.
            e.Graphics.DrawString("Data: " + value.Date.ToString("dd/MM/yyyy") + "    " + value.Date.ToString("HH:mm"), font, brush, rect, format);

            rect = rect.MoveY(space);
            rectValue = rectValue.MoveY(rect.Y);
            e.Graphics.DrawString("Terminal: " + value.PointOfSale, font, brush, rect, format);
        }

        private PrintDocument Setup(string printerName = null, string documentName = null)
        {
            var document = new System.Drawing.Printing.PrintDocument();

            // From this class the name is always null, so this branch is not taken and the default
            // printer is kept.
            if (this.Exists(printerName))
            {
                document.PrinterSettings.PrinterName = printerName;
            }

            // An invalid default printer returns the document without a name, controller or paper
            // size.
            if (document.PrinterSettings.IsValid)
            {
                document.DocumentName = documentName;
                // StandardPrintController prints without a progress dialog.
                document.PrintController = new StandardPrintController();
                // The size is in hundredths of an inch: 228 is about 57.9 mm wide and 12897 about
                // 3276 mm long.
                document.DefaultPageSettings.PaperSize = new PaperSize("Roll Paper 58 x 3276 mm", 228, 12897);
                document.DefaultPageSettings.Landscape = false;
            }

            return document;
        }

        private bool Exists(string printerName)
        {
            if (string.IsNullOrWhiteSpace(printerName))
                return false;

            // The match uses exact string equality, so a name that differs in case counts as not
            // installed.
            return PrinterSettings.InstalledPrinters.AsEnumerable().Any(e => e == printerName);
        }
    }
}

/*
 * Prints a single-page note for a NoteOption on a named, installed printer, and sends nothing when
 * that name is blank or not installed. Print builds a PrintDocument through Setup, then hooks a
 * page handler that captures the option. It passes the class's EndPrint subscribers on to the
 * document and prints before disposing it. Setup and Exists both check the installed-printer list.
 * The page handler stacks centred text lines at a fixed step on a 58 mm roll.
 */
namespace Renvavex.Printing
{
    using Models;
    using System;
    using System.Drawing;
    using System.Drawing.Printing;
    using System.Linq;

    public class NoteOptionPrinter : IPrinter
    {
        public event PrintEventHandler EndPrint;

        /// <summary>
        /// Accepts any object, but the as-cast turns anything that is not a NoteOption into null,
        /// which the typed overload then ignores.
        /// </summary>
        public void Print(object o)
        {
            Print(o as NoteOption);
        }

        public void Print(NoteOption option)
        {
            // A null option, a blank name or a name missing from the installed list ends the call
            // here, so no job goes to the default printer.
            if (!this.Exists(option?.printerName))
                return;

            using var document = Setup(option.printerName, $"{option.orderNumber} - {Guid.NewGuid()}");
            // The lambda captures the option for the page handler; HasMorePages is never set, so
            // it stays false and exactly one page prints.
            document.PrintPage += (sender, e) => Document_PrintPage(sender, e, option);
            // Adding the event copies the subscriber list as it stands now, so handlers attached
            // to this printer later are not called for this job.
            document.EndPrint += EndPrint;
            document.Print();
        }

        private void Document_PrintPage(object sender, PrintPageEventArgs e, NoteOption option)
        {
            using var format = new StringFormat(StringFormatFlags.NoClip)
            {
                LineAlignment = StringAlignment.Center,
                Alignment = StringAlignment.Center
            };

            using var formatAsRows = new StringFormat(StringFormatFlags.NoClip)
            {
                LineAlignment = StringAlignment.Near,
                Alignment = StringAlignment.Near
            };

            var brush = Brushes.Black;
            // In the default units of hundredths of an inch, a width of 205 is about 52 mm, inside
            // the 228-unit (about 58 mm) paper width set in Setup.
            var width = 205;
            var startPotisionX = 0f;

            using var font = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Regular);
            var space = 16.6f;
            var elementHeight = 14f;
            var rect = new RectangleF(startPotisionX, startPotisionX, width, elementHeight);

            rect.Height = elementHeight;
            // Each line's rectangle comes from the one before it through MoveY with the 16.6 step,
            // so even the first line sits one step below the top.
            rect = rect.MoveY(space);
            e.Graphics.DrawString($"Pedido: {option.orderNumber}", font, brush, rect, format);

            rect = rect.MoveY(space);
            e.Graphics.DrawString($" -> {option.description}", font, brush, rect, format);

            // Empty PDV or operator names skip their line entirely, so the date moves up instead
            // of leaving a gap.
            if (!string.IsNullOrEmpty(option.attendantName))
            {
                rect = rect.MoveY(space);
                e.Graphics.DrawString($"PDV: {option.attendantName}", font, brush, rect, format);
            }

            if (!string.IsNullOrEmpty(option.operatorName))
            {
                rect = rect.MoveY(space);
                e.Graphics.DrawString($"Operador: {option.operatorName}", font, brush, rect, format);
            }

            rect = rect.MoveY(space);
            // DateTime.Now gives local time in the current culture's default format.
            e.Graphics.DrawString($"Data: {DateTime.Now}", font, brush, rect, format);
        }

        private PrintDocument Setup(string printerName = null, string documentName = null)
        {
            var document = new System.Drawing.Printing.PrintDocument();

            // Print has already checked this name, so from Print it is always applied; otherwise
            // the system default printer stays selected.
            if(this.Exists(printerName))
            {
                document.PrinterSettings.PrinterName = printerName;
            }

            // If the selected printer is not valid, the document comes back without a name,
            // controller or paper size.
            if (document.PrinterSettings.IsValid)
            {
                document.DocumentName = documentName;
                // StandardPrintController prints without showing a progress dialog.
                document.PrintController = new StandardPrintController();
                // PaperSize is in hundredths of an inch: 228 is about 57.9 mm wide and 12897 about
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

            // The match uses exact string equality, so a name that differs in case or spacing
            // counts as not installed.
            return PrinterSettings.InstalledPrinters.AsEnumerable().Any(e => e == printerName);
        }
    }
}

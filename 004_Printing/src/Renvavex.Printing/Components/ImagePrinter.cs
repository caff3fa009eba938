/*
 * Prints one base64-encoded image through System.Drawing printing, scaled to the page width. The
 * public overloads unpack an ImagePrintModel. The private Print then decodes the image, builds a
 * PrintDocument through Setup, and draws the image from the PrintPage handler. The class's
 * EndPrint subscribers are handed on to that document. A blank image, or a named printer that
 * isn't installed, ends the call without printing or raising any event.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using Renvavex.Printing.Models;

namespace Renvavex.Printing
{
    public class ImagePrinter : IPrinter
    {
        public event PrintEventHandler EndPrint;

        private void Print(string documentName, string printerName, string imageToPrint)
        {
            if (string.IsNullOrWhiteSpace(imageToPrint)) return;

            // A blank name skips this check and leaves the default printer in use.
            if (!string.IsNullOrWhiteSpace(printerName) && !Exists(printerName))
                return;

            using var image = Base64ToImage(imageToPrint);
            using var document = Setup(printerName, documentName);

            document.PrintPage += (sender, e) => Document_PrintPage(sender, e, image);
            // Adds the delegate the EndPrint event holds at this moment. Handlers added later
            // don't reach this document.
            document.EndPrint += EndPrint;

            document.Print();
        }

        private Image Base64ToImage(string base64String)
        {
            base64String = RemoveBase64Prefix(base64String);

            byte[] imageBytes = Convert.FromBase64String(base64String);

            using (MemoryStream ms = new MemoryStream(imageBytes, 0, imageBytes.Length))
            using (System.Drawing.Image image = System.Drawing.Image.FromStream(ms, true))
            {
                // Copies into a new Bitmap so the result doesn't depend on the stream, which GDI+
                // needs kept open for images loaded from it.
                return new Bitmap(image);
            }
        }

        private string RemoveBase64Prefix(string base64String)
        {
            if(base64String.Contains(";base64,"))
            {
                // For "data:image/png;base64,QUJD" this returns "QUJD", because 8 is the length of
                // ";base64,".
                return base64String.Substring(base64String.LastIndexOf(";base64,") + 8);
            }

            return base64String;
        }

        private void Document_PrintPage(object sender, PrintPageEventArgs e, Image image)
        {
            var ratio = (decimal)image.Height / image.Width;

            // Bounds are in hundredths of an inch. The width shrinks by 30 and the height follows
            // the image ratio. For example, a 400x600 image on a 228-wide page is drawn 198 wide
            // and 297 high.
            var destRect = e.PageSettings.Bounds;
            destRect.Width = destRect.Width - 30;
            destRect.Height = (int)(destRect.Width * ratio);

            e.Graphics.DrawImage(image, destRect);
        }

        private PrintDocument Setup(string printerName = null, string documentName = null)
        {
            var document = new PrintDocument();

            // With a null name none of these settings apply, not even the document name. An empty
            // name still enters this branch but keeps the default printer.
            if (printerName != null)
            {
                if (Exists(printerName))
                    document.PrinterSettings.PrinterName = printerName;

                if (document.PrinterSettings.IsValid)
                {
                    document.DocumentName = documentName;
                    document.PrintController = new StandardPrintController();
                    // PaperSize units are hundredths of an inch, so 228 by 12897 is about 58 by
                    // 3276 mm.
                    document.DefaultPageSettings.PaperSize = new PaperSize("Roll Paper 58 x 3276 mm", 228, 12897);
                    document.DefaultPageSettings.Landscape = false;
                }
            }

            return document;
        }

        private bool Exists(string printerName)
        {
            if (string.IsNullOrWhiteSpace(printerName))
                return false;

            return PrinterSettings.InstalledPrinters.AsEnumerable().Any(x => x == printerName);
        }

        public void Print(object o)
        {
            // Direct cast: any other type throws InvalidCastException. Unlike the typed overload,
            // a null DocumentName stays null here.
            var model = (ImagePrintModel) o;

            Print(model.DocumentName, model.PrinterName, model.ImageToPrint);
        }

        public void Print(ImagePrintModel model)
        {
            Print(model.DocumentName ?? Guid.NewGuid().ToString(), model.PrinterName, model.ImageToPrint);
        }
    }
}

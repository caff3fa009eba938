using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using Renvavex.Printing.Models;
using Renvavex.QR;
using Renvavex.QRCoder;

namespace Renvavex.Printing
{
    /// <summary>
    /// Prints an NFC-e receipt on the default printer, using 58 mm roll paper.
    /// </summary>
    public class NFCePrinter : INFCePrinter
    {
        public event PrintEventHandler EndPrint;
        /// <summary>
        /// Static and replaced on every page render.
        /// </summary>
        private static IQRCode adapter;

        public void Print(NFCe nfce)
        {
            if (nfce == null) return;

            // A new PrinterSettings targets the default printer. If it is invalid, nothing prints
            // and EndPrint is never raised.
            var printerSettings = new PrinterSettings();
            using var document = new PrintDocument();

            if (printerSettings.IsValid)
            {
                document.DocumentName = "NFC-e";
                document.PrintController = new StandardPrintController();
                document.DefaultPageSettings.PaperSize = new PaperSize("Roll Paper 58 x 3276 mm", 228, 12897);
                document.DefaultPageSettings.Landscape = false;
                document.PrintPage += (sender, e) => NFCe_PrintPage(e, nfce.clientName, nfce.header, nfce.client,
                                                        nfce.totalValue, nfce.numbering, nfce.emissionDate, nfce.text,
                                                        nfce.danfe, nfce.key, nfce.protocol, nfce.mustPrintCompleteDANFE, nfce.itens);
                document.EndPrint += EndPrint;
                document.Print();
            }
        }

        public void Print(object o)
        {
            Print(o as NFCe);
        }

        /// <summary>
        /// Builds the receipt top to bottom by moving a rectangle 205 wide down the page. Units are
        /// hundredths of an inch, so 205 is about 52 mm.
        /// </summary>
        private static void NFCe_PrintPage(
            PrintPageEventArgs e, string nome, string cabecalho, string consumidor, string valorTotal,
            string numeracao, string dataEmissao, string texto, string danfe, string chave, string protocolo,
            bool deveImprimirDanfeCompleto, NFCeItem[] itens)
        {
            using var format = new StringFormat(StringFormatFlags.NoClip)
            {
                LineAlignment = StringAlignment.Near,
                Alignment = StringAlignment.Near
            };

            using var formatCenter = new StringFormat(StringFormatFlags.NoClip)
            {
                LineAlignment = StringAlignment.Center,
                Alignment = StringAlignment.Center
            };

            //Viés topo (y) da impressão
            var padding = 0f;

            // Área do cupom útil para impressão
            // O valor X do ponto superior esquerdo do retângulo será o valor X do início da impressão
            var rectangle = new RectangleF(0, padding, 205, 16);
            var verticalMove = 16.6f;

            using var smallFont = new Font(FontFamily.GenericSansSerif, 6, FontStyle.Regular);
            using var font = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Regular);
            e.Graphics.DrawString(nome, font, Brushes.Black, rectangle, formatCenter);

            rectangle = rectangle.MoveY(verticalMove);
            // The header gets 30 units of height, and the 30.6 step below clears it.
            rectangle.Height = 30;
            e.Graphics.DrawString(cabecalho, font, Brushes.Black, rectangle, formatCenter);

            rectangle.Height = 16;
            rectangle = rectangle.MoveY(30.6f);

            if (deveImprimirDanfeCompleto && itens != null)
            {
                // Itens
                foreach (var item in itens)
                {
                    //ajuste para manter o tamanho do texto
                    int Tam_Nome = 50 - item.name.Length;
                    // Pads names toward 50 characters. Joining N empty entries gives N-1 spaces,
                    // so a 20-character name gets 29 spaces. Names of 50 or more get none. The
                    // price uses the current culture's currency format.
                    var Nome = $"  {item.name} {string.Join(" ", new string[Tam_Nome > 0 ? Tam_Nome : 0])} " +
                               $"{item.quantity}x {item.value.ToString("C")}";

                    rectangle = rectangle.MoveY(verticalMove);
                    e.Graphics.DrawString(Nome, smallFont, Brushes.Black, rectangle, format);
                }
            }

            rectangle = rectangle.MoveY(verticalMove);
            e.Graphics.DrawString(valorTotal, font, Brushes.Black, rectangle, formatCenter);

            rectangle = rectangle.MoveY(verticalMove);
            e.Graphics.DrawString(numeracao, font, Brushes.Black, rectangle, formatCenter);

            rectangle = rectangle.MoveY(verticalMove);
            e.Graphics.DrawString(dataEmissao, smallFont, Brushes.Black, rectangle, formatCenter);

            rectangle = rectangle.MoveY(40.6f);
            e.Graphics.DrawString(protocolo, smallFont, Brushes.Black, rectangle, formatCenter);

            rectangle = rectangle.MoveY(verticalMove);
            // 40 units of height lets the access key wrap onto two centred lines.
            rectangle.Height = 40;
            e.Graphics.DrawString(chave, smallFont, Brushes.Black, rectangle, formatCenter);
            rectangle.Height = 40;

            rectangle = rectangle.MoveY(40.6f);
            e.Graphics.DrawString(consumidor, smallFont, Brushes.Black, rectangle, formatCenter);

            adapter = new QRCoderAdapter();
            var arrayDanfe = adapter.CreateQRCodeImage(danfe);

            using (var ms = new MemoryStream(arrayDanfe))
            {
                using var source = Image.FromStream(ms);
                // The QR code is scaled to 128x128 pixels. It is drawn at x=30, two steps below
                // the consumer line.
                using var DANFE = new Bitmap(source, new Size(128, 128));

                rectangle = rectangle.MoveY(verticalMove);
                rectangle = rectangle.MoveY(verticalMove);
                e.Graphics.DrawImage(DANFE, new PointF(30f, rectangle.Y));
            }

            // An all-zero protocol marks contingency emission. The label goes nine steps lower, 9
            // x 16.6 = 149.4 units, to sit below the QR code.
            if (protocolo == "00000000")
            {                
                rectangle = rectangle.MoveY(verticalMove);
                rectangle = rectangle.MoveY(verticalMove);
                rectangle = rectangle.MoveY(verticalMove);
                rectangle = rectangle.MoveY(verticalMove);
                rectangle = rectangle.MoveY(verticalMove);
                rectangle = rectangle.MoveY(verticalMove);
                rectangle = rectangle.MoveY(verticalMove);
                rectangle = rectangle.MoveY(verticalMove);
                rectangle = rectangle.MoveY(verticalMove);
                e.Graphics.DrawString("EMITIDA EM CONTIGÊNCIA", font, Brushes.Black, rectangle, formatCenter);
            }
        }
    }
}

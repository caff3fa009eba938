using Renvavex.Printing.Models;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using Xunit;

namespace Renvavex.Printing.Tests
{
	public class PrinterFactoryTests
	{
		/// <summary>
		/// Ticket with every field set. endPrint lets a test see that the callback ran.
		/// </summary>
		static Ticket NewTicket(Action endPrint = null) => new Ticket
		{
			id = "0a1b2c3d-4e5f", documentName = "ticket-1", local = "Cantina Central", produto = "Pastel", categoria = "Salgados",
			valor = 7.5, terminal = "Totem 3", dataVenda = new DateTime(2026, 3, 4, 10, 20, 0), fichaAtual = 1, totalFichas = 2,
			orderFriendlyId = "A-17", endPrint = endPrint, ticketNote = "Retire no balcão", paymentType = "Crédito",
			notes = new[] { new Note { description = "Molho", options = new[] { "Ketchup" } } }
		};

		static void AssertHolds(string text, params string[] expected)
		{
			foreach (var e in expected)
				Assert.Contains(e, text);
		}

		[Fact]
		public void TicketPrintsEveryFieldAndItsQRCode()
		{
			var ended = false;

			var pdf = PrintedPdf.Print(() => PrinterFactory.Create(1).Print(NewTicket(() => ended = true)));

			// Only "R$7" is checked for 7.5 so the decimal separator does not matter.
			AssertHolds(pdf.Text, "Cantina Central", "A-17", "Pastel", "(Salgados)", "R$7", "Molho:", "-> Ketchup", "Retire no balcão", "Ficha 1/2", "Crédito", "Terminal: Totem 3", "04/03/2026");
			Assert.Equal(1, pdf.Images);
			Assert.True(ended);
		}

		[Fact]
		public void TicketPrintsASecondCopyOnTheNamedPrinter()
		{
			// Two PDFs are awaited: the usual print and a second copy on the printer named "PDF".
			// Both land in the cups-pdf folder.
			var pdf = PrintedPdf.Print(() => PrinterFactory.Create(1, "PDF").Print(NewTicket()), 2);

			Assert.Equal(2, pdf.Files);
		}

		[Fact]
		public void KitchenSlipHasNoPriceNorCode()
		{
			var notes = new[] { new Note { description = "Ponto", options = new[] { "Mal passado" } } };

			// Positional call with no id and a valor of -1. The slip must hold neither "R$" nor
			// any image.
			var pdf = PrintedPdf.Print(() => Printer.Print(null, "slip", null, "Picanha", "Grelhados", -1, null, "Totem 4", DateTime.Now, 0, 0, null, () => { }, false, null, null, null, notes, "PDF", false));

			AssertHolds(pdf.Text, "Picanha", "(Grelhados)", "Ponto:", "-> Mal passado", "Terminal: Totem 4");
			Assert.DoesNotContain("R$", pdf.Text);
			Assert.Equal(0, pdf.Images);
		}

		[Fact]
		public void NoPrinterRunsEndPrintAndPrintsNothing()
		{
			var ended = false;

			// Type 3 prints nothing, yet endPrint must still run. expectedFiles 0 makes this test
			// wait the full 3 s.
			var pdf = PrintedPdf.Print(() => PrinterFactory.Create(3).Print(NewTicket(() => ended = true)), 0);

			Assert.True(ended);
			Assert.Equal(0, pdf.Files);
		}

		[Fact]
		public void OrderResumePrintsDetailsNotesAndQRCode()
		{
			var order = new OrderResume
			{
				id = "9f8e7d6c-0000", businessName = "Lanchonete Sol", orderFriendlyId = "B-42", pointOfSale = "Totem 5", responsable = "Ana",
				date = new DateTime(2026, 5, 6, 12, 30, 0), customer = "Carlos"
			};
			// If details were not a public property, GetProperty would return null and this line
			// would throw.
			typeof(OrderResume).GetProperty("details").SetValue(order, new[]
			{
				new OrderDetailResume { quantity = 2, productName = "Suco", value = 6 },
				new OrderDetailResume { quantity = 1, productName = "X-Burguer", value = 18.9, notes = new[] { new Note { description = "Ponto", options = new[] { "Bem passado" } } } }
			});

			var pdf = PrintedPdf.Print(() => PrinterFactory.Create(2).Print(order));

			// For the same reason "R$18" is matched rather than the full 18.9.
			AssertHolds(pdf.Text, "Lanchonete Sol", "B-42", "2x Suco R$6", "1x X-Burguer R$18", "Ponto:", "-> Bem passado", "Terminal: Totem 5", "Operador: Ana", "06/05/2026", "9f8e7d6c-0000", "Via do cliente", "Cliente: Carlos");
			Assert.Equal(1, pdf.Images);
		}

		[Fact]
		public void OrderResumePrintsOnItsNamedPrinter()
		{
			var order = new OrderResume { id = "5a4b3c2d-0000", businessName = "Lanchonete Lua", date = new DateTime(2026, 5, 6, 12, 30, 0) };
			typeof(OrderResume).GetProperty("details").SetValue(order, new OrderDetailResume[0]);
			// Counted before printing, so the check below needs exactly one new completed job.
			var before = CompletedJobs("Cozinha");

			var pdf = PrintedPdf.Print(() => PrinterFactory.Create(2, "Cozinha").Print(order));

			Assert.Contains("Lanchonete Lua", pdf.Text);
			// Polls up to 50 × 100 ms = 5 s for CUPS to mark the job completed.
			for (var i = 0; i < 50 && CompletedJobs("Cozinha") == before; i++)
				System.Threading.Thread.Sleep(100);
			Assert.Equal(before + 1, CompletedJobs("Cozinha"));
		}

		// The jobs CUPS has completed on that printer ("Cozinha-12 root 1024 ..." a line).
		static int CompletedJobs(string printer) => PrintedPdf.Run("lpstat", "-W completed -o " + printer).Split('\n').Count(l => l.StartsWith(printer + "-"));

		[Fact]
		public void ReceiptAndTestPagePrint()
		{
			var receipt = new Receipt { description = "Crédito à vista", id = "77", cardNumber = "************1234", value = "12,34", date = "01/02/2026" };
			var receiptPrinter = PrinterFactory.CreateReceiptPrinter();
			var ended = false;
			receiptPrinter.EndPrint += (s, e) => ended = true;

			var pdf = PrintedPdf.Print(() => receiptPrinter.Print(receipt));
			AssertHolds(pdf.Text, "Crédito à vista", "Id: 77", "************1234", "Valor: 12,34", "Aprovada: 01/02/2026");
			Assert.True(ended);

			// The test page takes no model. Its sample text is checked below.
			pdf = PrintedPdf.Print(() => PrinterFactory.CreateTestPagePrinter().Print(null));
			AssertHolds(pdf.Text, "descrição", "1234567890123456", "Valor: 0,01");
		}

		[Fact]
		public void StringPrinterPrintsOneLinePerNewLine()
		{
			var printer = PrinterFactory.CreateStringPrinter();
			var ended = false;
			printer.EndPrint += (s, e) => ended = true;

			var pdf = PrintedPdf.Print(() => printer.Print("primeira linha\nsegunda linha\nterceira linha"));

			// pdftotext may pad lines with spaces, so whitespace is allowed around each break.
			Assert.Matches("primeira linha\\s*\n\\s*segunda linha\\s*\n\\s*terceira linha", pdf.Text);
			Assert.True(ended);
		}

		[Theory]
		[InlineData("")]
		[InlineData("data:image/png;base64,")]
		public void ImagePrinterPrintsABase64Png(string prefix)
		{
			string base64;
			using (var bitmap = new Bitmap(40, 20))
			using (var ms = new MemoryStream())
			{
				Graphics.FromImage(bitmap).FillRectangle(Brushes.Red, 0, 0, 40, 20);
				bitmap.Save(ms, ImageFormat.Png);
				base64 = Convert.ToBase64String(ms.ToArray());
			}

			var pdf = PrintedPdf.Print(() => PrinterFactory.CreateImagePrinter().Print(new ImagePrintModel { ImageToPrint = prefix + base64 }));

			Assert.Equal(1, pdf.Images);
		}

		[Theory]
		[InlineData("135260000123456", false)]
		[InlineData("00000000", true)]
		public void NFCePrintsItemsKeyProtocolAndDanfe(string protocol, bool contingency)
		{
			var nfce = new NFCe
			{
				clientName = "Restaurante Bom Prato", header = "CNPJ 00.000.000/0001-00", client = "CONSUMIDOR CPF 123", totalValue = "Total R$ 25,00",
				numbering = "NFC-e nº 123 Série 1", emissionDate = "07/08/2026 09:10", danfe = "https://nfce.example/qr?p=3526", key = "3526 0800 0000 0000 0000 6500 1000 0001 2310 0000 1234",
				protocol = protocol, mustPrintCompleteDANFE = true,
				itens = new[] { new NFCeItem { id = "1", name = "Feijoada", quantity = 1, value = 25 } }
			};

			var pdf = PrintedPdf.Print(() => PrinterFactory.CreateNFCePrinter().Print(nfce));

			// Only the start of the spaced key is checked.
			AssertHolds(pdf.Text, "Restaurante Bom Prato", "Feijoada", "Total R$ 25,00", "NFC-e nº 123", protocol, "3526 0800", "CONSUMIDOR CPF 123");
			Assert.Equal(1, pdf.Images);
			Assert.Equal(contingency, pdf.Text.Contains("EMITIDA EM CONTIG"));
		}

		[Fact]
		public void ReliefAndSupplyPrint()
		{
			var date = new DateTime(2026, 9, 10, 18, 5, 0);

			var pdf = PrintedPdf.Print(() => PrinterFactory.CreateReliefPrinter().Print(new Relief { Value = 150.5m, Responsable = "Bia", Operator = "Caio", Reason = "Excesso no caixa", PointOfSale = "Caixa 2", Date = date }));
			// "150" rather than 150.5, so the decimal separator does not matter.
			AssertHolds(pdf.Text, "SANGRIA", "150", "Op. responsável: Bia", "Op. atual: Caio", "Excesso no caixa", "10/09/2026", "Terminal: Caixa 2");

			pdf = PrintedPdf.Print(() => PrinterFactory.CreateSupplyPrinter().Print(new Supply { Value = 80m, Responsable = "Bia", Operator = "Davi", PointOfSale = "Caixa 3", Date = date }));
			AssertHolds(pdf.Text, "SUPRIMENTO", "80", "Op. responsável: Bia", "Op. atual: Davi", "Terminal: Caixa 3");
		}

		[Fact]
		public void NoteOptionPrintsOnTheNamedPrinter()
		{
			var option = new NoteOption { description = "Sem cebola", orderNumber = "C-9", printerName = "PDF", attendantName = "Totem 1", operatorName = "Eva" };

			var pdf = PrintedPdf.Print(() => new NoteOptionPrinter().Print(option));

			AssertHolds(pdf.Text, "Pedido: C-9", "-> Sem cebola", "PDV: Totem 1", "Operador: Eva");
		}

		[Fact]
		public void MissingModelOrEmptyImagePrintsNothing()
		{
			// All six calls run as one job, and none may produce a PDF within the 3 s wait.
			var pdf = PrintedPdf.Print(() =>
			{
				PrinterFactory.Create(1).Print(null);
				PrinterFactory.Create(2).Print(null);
				PrinterFactory.CreateReceiptPrinter().Print(null);
				PrinterFactory.CreateNFCePrinter().Print(null);
				PrinterFactory.CreateImagePrinter().Print(new ImagePrintModel { ImageToPrint = "" });
				// A printer name that CUPS does not know produces no file.
				new NoteOptionPrinter().Print(new NoteOption { description = "x", printerName = "NoSuchPrinter" });
			}, 0);

			Assert.Equal(0, pdf.Files);
		}
	}
}

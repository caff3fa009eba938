using Renvavex.Printing.Models;
using System;
using Xunit;

namespace Renvavex.Printing.Tests
{
	public class PrinterFactoryTests
	{
		[Fact]
		public void TicketPrintsThroughPrinter()
		{
			var ended = false;
			var ticket = new Ticket
			{
				id = "0a1b2c3d-4e5f", documentName = "ticket-1", local = "Cantina Central", produto = "Pastel", categoria = "Salgados",
				valor = 7.5, terminal = "Totem 3", dataVenda = new DateTime(2026, 3, 4, 10, 20, 0), fichaAtual = 1, totalFichas = 2,
				orderFriendlyId = "A-17", endPrint = () => ended = true, ticketNote = "Retire no balcão", paymentType = "Crédito",
				notes = new[] { new Note { description = "Molho", options = new[] { "Ketchup" } } }
			};

			var text = PrintedPdf.Text(() => PrinterFactory.Create(1).Print(ticket));

			foreach (var expected in new[] { "Cantina Central", "A-17", "Pastel", "(Salgados)", "R$7", "Molho:", "-> Ketchup", "Retire no balcão", "Ficha 1/2", "Crédito", "Terminal: Totem 3", "04/03/2026" })
				Assert.Contains(expected, text);
			Assert.True(ended);
		}
	}
}

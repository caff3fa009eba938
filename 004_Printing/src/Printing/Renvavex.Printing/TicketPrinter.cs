/*
 * Prints a ticket through the shared Printer.Print routine, then again on a named printer when
 * that printer is installed, and then prints each note option separately. The named printer is the
 * constructor value, or the ticket's remotePrinter when the constructor value is null.
 */
using Renvavex.Printing.Models;
using System;
using System.Linq;

namespace Renvavex.Printing
{
	public class TicketPrinter : ITicketPrinter
	{
		private string _printerName;
		public event System.Drawing.Printing.PrintEventHandler EndPrint;

		public TicketPrinter(string printerName)
		{
			this._printerName = printerName;
		}

		public void Print(Ticket ticket)
		{
			if (ticket == null)
			{
				return;
			}

			// This call passes no printer name and the id without hyphens; the second call passes
			// the raw id and the named printer.
			Printer.Print(ticket.id.Replace("-", ""), ticket.documentName, ticket.local, ticket.produto, ticket.categoria, ticket.valor, ticket.codigoBarras, ticket.terminal, ticket.dataVenda, ticket.fichaAtual, ticket.totalFichas, ticket.orderFriendlyId, ticket.endPrint, ticket.printBarCode, ticket.card, ticket.ticketNote, ticket.paymentType, ticket.notes, null, ticket.imprimirQRCodeFicha);
			
			// An empty constructor name is not null, so it blocks the fallback to remotePrinter,
			// and Exists then rejects it.
			if (TicketPrinter.Exists(this._printerName ?? ticket.remotePrinter))
			{
				Printer.Print(ticket.id, ticket.documentName, ticket.local, ticket.produto, ticket.categoria, ticket.valor, ticket.codigoBarras, ticket.terminal, ticket.dataVenda, ticket.fichaAtual, ticket.totalFichas, ticket.orderFriendlyId, ticket.endPrint, ticket.printBarCode, ticket.card, ticket.ticketNote, ticket.paymentType, ticket.notes, this._printerName ?? ticket.remotePrinter, ticket.imprimirQRCodeFicha);
			}

			(ticket.notes ?? new Note[] { }).SelectMany(n => n.options).ToList().ForEach(note => {
				// Every option string of every note goes to its own NoteOptionPrinter; a null
				// notes array counts as empty.
				new NoteOptionPrinter().Print(note);
			});
		}

		public void Print(object o)
		{
			this.Print(o as Ticket);
		}

		private static bool Exists(string printerName)
		{
			if (string.IsNullOrWhiteSpace(printerName))
			{
				return false;
			}

			// Exact, case-sensitive match against the installed printer names.
			return System.Drawing.Printing.PrinterSettings.InstalledPrinters.AsEnumerable().Any(e => e == printerName);
		}
	}
}

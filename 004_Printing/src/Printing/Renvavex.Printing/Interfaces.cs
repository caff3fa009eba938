/*
 * Defines the printer contracts. Every printer exposes an untyped Print(object) and an EndPrint
 * event, and each sub-interface adds a typed Print overload for one model. The implementations
 * shown route Print(object) through an "as" cast.
 */
namespace Renvavex.Printing
{
	using Renvavex.Printing.Models;
	using System.Drawing.Printing;

	public interface IPrinter
	{
		event PrintEventHandler EndPrint;

		void Print(object o);
	}

	public interface ICardPrinter : IPrinter
	{
		void Print(Card card);
	}

	public interface INFCePrinter : IPrinter
	{
		void Print(NFCe nfce);
	}

	public interface IOrderResumePrinter : IPrinter
	{
		void Print(OrderResume order);
	}

	public interface IReceiptPrinter : IPrinter
	{
		void Print(Receipt receipt);
	}

	public interface IReliefPrinter : IPrinter
	{
		void Print(Relief value);
	}

	public interface ISupplyPrinter : IPrinter
	{
		void Print(Supply value);
	}

	public interface ITicketPrinter : IPrinter
	{
		void Print(Ticket ticket);
	}
}

/*
 * Creates printer implementations behind IPrinter. Create picks one by numeric type, and each
 * other method builds one fixed kind with default settings.
 */
using Renvavex.Printing.Models;

namespace Renvavex.Printing
{
    public class PrinterFactory
	{
		/// <summary>
		/// Create a printer object based on the given type.
		/// </summary>
		/// <param name="type">
		/// 1 - Ticket
		/// 2 - OrderResume
		/// 3 - No printer
		/// </param>
		public static IPrinter Create(int type, string printerName = null)
		{
			// Any type other than 1, 2 or 3, such as 0 or 7, falls through to a TicketPrinter, the
			// same as 1.
			switch(type)
			{
				case 1:
					return new TicketPrinter(printerName);
				case 2:
					return new OrderResumePrinter(printerName);
				case 3:
					return new NoPrinter();
			}

			return new TicketPrinter(printerName);
		}

		public static IPrinter CreateReceiptPrinter()
		{
			return new ReceiptPrinter();
		}

		public static IPrinter CreateNFCePrinter()
		{
			return new NFCePrinter();
		}

		public static IPrinter CreateTestPagePrinter()
		{
			return new TestPagePrinter();
		}

		/// <summary>
		/// printOnCenter chooses between centred lines and the default near alignment.
		/// </summary>
		public static IPrinter CreateStringPrinter(bool printOnCenter = true)
		{
			return new StringPrinter(printOnCenter);
		}

		public static IPrinter CreateImagePrinter()
		{
			return new ImagePrinter();
		}

		public static IPrinter CreateReliefPrinter()
		{
			return new ReliefPrinter();
		}

		public static IPrinter CreateSupplyPrinter()
		{
			return new SupplyPrinter();
		}
	}
}

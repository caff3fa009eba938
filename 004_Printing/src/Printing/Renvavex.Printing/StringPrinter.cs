/*
 * Prints a string by handing it, with the chosen alignment, to a new ReceiptPrinter's PrintString
 * and forwarding EndPrint.
 */
namespace Renvavex.Printing
{
    using System.Drawing.Printing;

	public class StringPrinter : IPrinter
	{
        private bool _printOnCenter;

		public event PrintEventHandler EndPrint;

		public StringPrinter(bool printOnCenter)
		{
			this._printOnCenter = printOnCenter;
		}

		public void Print(object content)
		{

            ReceiptPrinter receiptPrinter = new ReceiptPrinter(_printOnCenter);
            receiptPrinter.EndPrint += EndPrint;

            // A non-string argument throws InvalidCastException here; null passes the cast and
            // prints nothing.
            receiptPrinter.PrintString((string)content);
		}

	}
}

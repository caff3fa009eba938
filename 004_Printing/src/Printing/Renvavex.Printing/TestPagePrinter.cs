/*
 * Prints a test receipt on the default printer using the ReceiptPrinter layout and forwarded
 * EndPrint handlers. The receipt is a fixed sample with a fresh GUID id and the current time.
 */
namespace Renvavex.Printing
{
    using Renvavex.Printing.Models;
    using System.Drawing.Printing;

	public class TestPagePrinter : IPrinter
	{
		public event PrintEventHandler EndPrint;

		public void Print()
		{
            ReceiptPrinter receiptPrinter = new ReceiptPrinter();
            receiptPrinter.EndPrint += EndPrint;

            receiptPrinter.Print(new Receipt 
            { 
                name = "nome",
                description = "descrição",
                cardNumber = "1234567890123456",
                id = System.Guid.NewGuid().ToString(),
                value = "0,01",
                date = System.DateTime.Now.ToString()
            });
        }

		/// <summary>
		/// The argument is ignored; every call prints the same sample.
		/// </summary>
		public void Print(object o)
		{
			this.Print();
		}
        
	}
}

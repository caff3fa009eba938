/*
 * Meets the ticket printer interface without printing: Print only invokes the ticket's endPrint
 * callback, if one is set.
 */
using System.Drawing.Printing;
using Renvavex.Printing.Models;

namespace Renvavex.Printing
{
    public class NoPrinter : ITicketPrinter
    {
        public event PrintEventHandler EndPrint;

        public void Print(Ticket ticket)
        {
            ticket.endPrint?.Invoke();
        }

        public void Print(object o)
        {
            Print(o as Ticket);
        }
    }
}

/*
 * One product line of a remote print job, holding its name, quantity, value and attached notes.
 */
using System.Collections.Generic;

namespace VelteVan.Win.netcore.AntiCorruption.Models
{
    public class RemotePrintProductDetail
    {
        public string ProductName { get; set; }
        public int Quantity { get; set; }
        public double Value { get; set; }
        public IEnumerable<RemotePrintNote> Notes { get; set; }
    }
}

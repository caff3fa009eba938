/*
 * Property bag for a remote print job holding order identity, business, date, point of sale,
 * product lines and further text fields, with no behavior of its own.
 */
using System.Collections.Generic;

namespace VelteVan.Win.netcore.AntiCorruption.Models
{
    public class RemotePrint
    {        
        public string Id { get; set; }
        public string BusinessName { get; set; }
        public string Date { get; set; }
        public string PointOfSale { get; set; }
        public string Responsable { get; set; }

        public IEnumerable<RemotePrintProductDetail> Details { get; set; }

        public string PedidoPOSId { get; set; }
        public string Tag { get; set; }

    }
}

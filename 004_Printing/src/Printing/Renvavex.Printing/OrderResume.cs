/*
 * Summarises an order for printing: header fields, cancel state, and detail lines that each carry
 * quantity, unit value, printer routing and notes. The order total falls back to the sum of the
 * line totals, and OrderItemNote forms a tree through its Options list.
 */
namespace Renvavex.Printing.Models
{
	using System;
    using System.Collections.Generic;
    using System.Linq;

	public class OrderResume
	{
		public string id { get; set; }
		public string businessName { get; set; }
		public string customer { get; set; }
		public string tag { get; set; }
		public string responsable { get; set; }
		public string pointOfSale { get; set; }
		public DateTime date { get; set; }
		public bool isCanceled { get; set; }
		public string canceledBy { get; set; }
		/// <summary>
		/// Starts as an empty array, so Sum and foreach see zero lines instead of null. The private
		/// setter keeps outside code from assigning it directly.
		/// </summary>
		public OrderDetailResume[] details { get; private set; } = new OrderDetailResume[0];
		public double totalValue 
		{
			get 
			{
				if(_totalValue > 0) {
					return _totalValue;
				}

				return details.Sum(d => d.totalValue);
			}
			set 
			{
				_totalValue = value;
			}
		}
		public string prismNumber {get;set;}
		public string orderFriendlyId { get;set;}
		double _totalValue;
	}

	public class OrderDetailResume
	{
		public double quantity { get; set; }
		public string productName { get; set; }
		public string productCategory { get; set; }
		public double value { get; set; }
		public double totalValue 
		{
			get 
			{
				return this.quantity * this.value;
			}
		}
		public string orderNumber{ get; set; }
		public string printerName { get; set; }
		public string attendantName { get; set; }
		public string operatorName { get; set; }
		public Note[] notes { get; set; } = new Note[0];
	}

	public class OrderItemNote
    {
        public OrderItemNote()
        {
            Options = new List<OrderItemNote>();
        }

        public Guid Id { get; set; }
        public string Description { get; set; }
        public ICollection<OrderItemNote> Options { get; set; }
    }
}

/*
 * Describes a cash movement by operator, responsible person, point of sale, date and amount;
 * Relief adds a reason.
 */
namespace Renvavex.Printing.Models
{
	using System;

	public class Moviment
	{
		public string Operator { get; set; }

		public string Responsable { get; set; }

		public string PointOfSale { get; set; }

		public DateTime Date { get; set; }

		public decimal Value { get; set; }
	}

	public class Relief : Moviment
	{
		public string Reason { get; set; }
	}
}

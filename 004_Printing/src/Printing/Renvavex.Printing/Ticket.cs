using System;
using Renvavex.Printing.Models;

namespace Renvavex.Printing.Models
{
	public class Ticket
	{
		public string id { get; set; }
		public string paymentType { get; set; }
  		/// <summary>
		/// Document name
		/// </summary>
		public string documentName { get; set; }
		/// <summary>
		/// Ponto de Venda
		/// </summary>
		public string local { get; set; }
		/// <summary>
		/// Produto
		/// </summary>
		public string produto { get; set; }
		/// <summary>
		/// Categoria
		/// </summary>
		public string categoria { get; set; }
		/// <summary>
		/// Valor
		/// </summary>
		public double valor { get; set; }
		/// <summary>
		/// Código de barras
		/// </summary>
		public string codigoBarras { get; set; }
		/// <summary>
		/// Terminal
		/// </summary>
		public string terminal { get; set; }
		/// <summary>
		/// Data de Venda
		/// </summary>
		public DateTime dataVenda { get; set; }
		/// <summary>
		/// Ficha atual
		/// </summary>
		public int fichaAtual { get; set; }
		/// <summary>
		/// Total de fichas
		/// </summary>
		public int totalFichas { get; set; }
		/// <summary>
		/// Ação a ser executada antes do fim de impressão
		/// </summary>
		public Action endPrint { get; set; }
		/// <summary>
		/// Imprimir código de barras
		/// </summary>
		public bool? printBarCode { get; set; }
		/// <summary>
		/// Used only when the TicketPrinter was built with a null printer name.
		/// </summary>
		public string remotePrinter { get; set; }
		public string orderFriendlyId { get; set; }
		public string card { get; set; } = "";
		public string ticketNote { get; set; } = "";
		/// <summary>
		/// Defaults to true; card and ticketNote default to empty strings.
		/// </summary>
		public bool imprimirQRCodeFicha { get; set; } = true;
		/// <summary>
		/// TicketPrinter flattens these to their option strings and prints each one separately.
		/// </summary>
		public Note[] notes { get; set; } = new Note[0];

	}
}

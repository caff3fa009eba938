/*
 * Supply is a cash movement with no fields beyond those of Moviment.
 */
namespace Renvavex.Printing.Models
{
	public class Supply : Moviment { }
 
}

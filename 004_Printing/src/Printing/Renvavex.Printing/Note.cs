/*
 * Models an item note as a description plus option strings, which default to an empty array.
 * NoteOption is one option carrying order, printer and staff names.
 */
namespace Renvavex.Printing.Models
{
 public class Note
{
    public string description { get; set; }
    public string[] options { get; set; }= new string [0];
}

public class NoteOption
{
    public string description { get; set; }
    public string orderNumber { get; set; }
    public string printerName { get; set; }
		public string attendantName { get; set; }
		public string operatorName { get; set; }
}
}

/*
 * Lets the non-generic collection of installed printer names be queried with LINQ by lazily
 * yielding each item's string.
 */
using System.Collections;
using System.Collections.Generic;

namespace Renvavex.Printing
{
    public static class PrinterSettingsEx
    {
        public static IEnumerable<string> AsEnumerable(this System.Drawing.Printing.PrinterSettings.StringCollection collection)
        {
            foreach (object item in collection)
            {
                yield return item.ToString();
            }
        }
    }
}

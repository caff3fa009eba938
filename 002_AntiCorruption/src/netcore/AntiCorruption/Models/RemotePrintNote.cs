/*
 * A note on a printed product line, made of a description and its list of option strings.
 */
using System.Collections.Generic;

namespace VelteVan.Win.netcore.AntiCorruption.Models
{
    public class RemotePrintNote
    {
        public string Description { get; set; }
        public IEnumerable<string> Options { get; set; }
    }
}

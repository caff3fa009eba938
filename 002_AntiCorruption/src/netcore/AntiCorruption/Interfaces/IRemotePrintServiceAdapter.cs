/*
 * Contract for sending an order to a remote print service at a base URI and reporting overall
 * success.
 */
using Renvavex.Printing.Models;
using System.Threading.Tasks;

namespace VelteVan.Win.netcore.AntiCorruption.Interfaces
{
    public interface IRemotePrintServiceAdapter
    {
        Task<bool> Print(string uri, OrderResume printObject, string totemName);
    }
}

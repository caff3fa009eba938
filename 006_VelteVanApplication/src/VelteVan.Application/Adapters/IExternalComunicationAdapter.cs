/*
 * Abstracts the channel services use to run script, send numbered messages and read back command
 * results.
 */
using System.Threading.Tasks;

namespace VelteVan.Application.Adapters
{
    public interface IExternalComunicationAdapter
    {
        Task<T> GetValueFromCommand<T>(string commandIn, string CommandOut);
        Task SenMessage(int messageId, string message);
        Task<bool> ExecuteJavaScript(string script);
    }
}

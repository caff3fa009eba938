/*
 * Saves an order's request and response text as two files in an Orders folder under the process's
 * current directory, and reports success as a boolean.
 */
using VelteVan.Application.Adapters;
using VelteVan.Application.ViewModels.Configuration;
using Microsoft.Extensions.Logging;
using System.IO;
using System.Threading.Tasks;

namespace VelteVan.Application.Services
{
    public class OrderService : BaseService
    {
        public OrderService(IExternalComunicationAdapter externalComunicationAdapter, AppConfigurationData appConfigurationData, ILogger logger) : base(externalComunicationAdapter, appConfigurationData, logger)
        {
        }

        public async Task<bool> SaveInFileAsync(string id, string request, string response)
        {
            try
            {
                string path = Path.Combine(Directory.GetCurrentDirectory(), "Orders");
                Directory.CreateDirectory(path);

                // Both files are written at the same time on pool threads. For id "42" they become
                // Request_42.txt and Response_42.txt, and any existing files with those names are
                // overwritten.
                var task1 = Task.Run(() => File.WriteAllText(Path.Combine(path, $"Request_{id}.txt"), request));
                var task2 = Task.Run(() => File.WriteAllText(Path.Combine(path, $"Response_{id}.txt"), response));

                await Task.WhenAll(task1, task2);

                return true;
            }
            catch
            {
                // Any failure is swallowed and reported only as false, whether it comes from
                // creating the folder or from either write.
                return false;
            }
        }
    }
}

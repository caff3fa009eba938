/*
 * Sends an order to a remote print service by grouping its details per printer and posting one
 * JSON request per printer to the base URI plus /api/printer. Print does the grouping and posting,
 * and CreateRequest builds each payload. The HttpClient and logger are injected, and Print returns
 * true only when every attempted post succeeded.
 */
using VelteVan.Win.netcore.AntiCorruption.Interfaces;
using Renvavex.Printing.Models;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace VelteVan.Win.netcore.AntiCorruption.Adapters
{
    public class RemotePrintServiceAdapter : IRemotePrintServiceAdapter
    {
        private readonly HttpClient httpClient;
        private readonly ILogger<RemotePrintServiceAdapter> logger;

        public RemotePrintServiceAdapter(HttpClient httpClient, ILogger<RemotePrintServiceAdapter> logger)
        {
            this.httpClient = httpClient;
            this.logger = logger;
        }

        public async Task<bool> Print(string uri, OrderResume printObject, string totemName)
        {
            List<bool> results = new List<bool>();

            // Details with a null printer name fall into the empty-string group. For example,
            // printers A, A and null give group A with two details and group "" with one, which
            // the check below skips.
            var detailsByPrinter = printObject.details.GroupBy(detail => detail.printerName ?? "")
                                        .ToDictionary(group => group.Key, group => group.ToList());

            foreach (KeyValuePair<string, List<OrderDetailResume>> kvp in detailsByPrinter)
            {
                if (!string.IsNullOrWhiteSpace(kvp.Key))
                {
                    try
                    {
                        StringContent requestContent = CreateRequest(printObject, kvp.Value, totemName, kvp.Key);
                        string url = uri + "/api/printer";
                        logger.LogInformation("URI - REMOTE PRINTER" + url);
                        var response = await httpClient.PostAsync(url, requestContent);
                        // The status is recorded before the body is read, so if reading then
                        // throws, the catch adds a second false entry for the same printer.
                        results.Add(response.IsSuccessStatusCode);
                        string responseContent = await response.Content.ReadAsStringAsync();

                        logger.LogInformation("Remote Print Response." + responseContent);
                    }
                    catch (Exception e)
                    {
                        logger.LogError(e, "RemotePrintServiceAdapter");
                        results.Add(false);
                    }
                }
            }
            // All over an empty list is true, so an order whose details name no printer reports
            // success without sending any request.
            return results.All(x => x);
        }

        private StringContent CreateRequest(OrderResume printObject, IEnumerable<OrderDetailResume> details, string totemName, string printerName)
        {
            var businessName = printObject.businessName + " - " + printObject.orderFriendlyId;

            // The print body is serialized to its own string, so the outer request carries it as a
            // JSON string field rather than a nested object.
            var body = JsonConvert.SerializeObject(new
            {
                orderFriendlyId = printObject.orderFriendlyId,
                businessName = businessName,
                customer = printObject.customer,
                date = printObject.date,
                details = details,
                pointOfSale = totemName
            });

            // One timestamp fills both the start and end dates.
            var utc = DateTime.UtcNow;
            var request = JsonConvert.SerializeObject(new
            {
                requestId = Guid.NewGuid(),
                startDate = utc,
                endDate = utc,
                body = body,
                printerName = printerName,
                copies = 1,
                status = 0,
                statusDescription = string.Empty
            });

            logger.LogInformation("Remote Print Request." + request);

            return new StringContent(request, Encoding.UTF8, "application/json");
        }
    }
}

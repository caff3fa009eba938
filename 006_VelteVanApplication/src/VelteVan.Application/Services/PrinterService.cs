/*
 * Prints tickets, images, plain text, electronic invoices and order summaries with PrinterFactory
 * printers on pool threads, or sends an order to a remote print service. After ticket, invoice and
 * summary prints, the code polls the Windows print queue through WMI until the named job leaves
 * it. Each local print method logs any exception and returns false instead of throwing.
 */
using VelteVan.Application.Adapters;
using VelteVan.Application.ViewModels.Configuration;
using VelteVan.Win.netcore.AntiCorruption.Interfaces;
using Renvavex.Printing;
using Renvavex.Printing.Models;
using Microsoft.Extensions.Logging;
using System;
using System.Management;
using System.Threading;
using System.Threading.Tasks;

namespace VelteVan.Application.Services
{
    public class PrinterService : BaseService
    {
        private readonly IRemotePrintServiceAdapter remotePrintServiceAdapter;

        public PrinterService(IExternalComunicationAdapter externalComunicationAdapter, AppConfigurationData appConfigurationData, ILogger logger, IRemotePrintServiceAdapter remotePrintServiceAdapter) : base(externalComunicationAdapter, appConfigurationData, logger)
        {
            this.remotePrintServiceAdapter = remotePrintServiceAdapter;
        }

        public async Task<bool> Print(Ticket ticket)
        {
            try
            {
                // When the configured print type is anything other than Ticket, this returns true
                // without printing.
                if (this.appConfigurationData.PrintType != ViewModels.Configuration.PrintType.Ticket)
                    return true;

                return await Task.Run(() =>
                {
                    // Before printing, the QR-code, note and name settings from configuration are
                    // copied onto the caller's ticket object.
                    ticket.imprimirQRCodeFicha = this.appConfigurationData.PrintQRCodeTicket;
                    ticket.ticketNote = this.appConfigurationData.TicketNote;
                    ticket.local = this.appConfigurationData.TickectName;

                    var printer = PrinterFactory.Create((int)VelteVan.Application.ViewModels.Configuration.PrintType.Ticket);
                    printer.Print(ticket);

                    // The queued job is matched by the ticket's document name and checked every
                    // 500 ms, for at most 10 attempts.
                    return IsOrderPrinted(ticket.documentName, 500, 10);
                });
            }
            catch (Exception ex)
            {
                logger.LogError(ex, "");
                return false;
            }
        }

        public async Task<bool> PrintImage(ImagePrintModel model)
        {
            try
            {
                return await Task.Run(() =>
                {
                    var printer = PrinterFactory.CreateImagePrinter();
                    printer.Print(model);

                    // Here success only means the printer call returned; there is no queue check
                    // afterwards.
                    return true;
                });
            }
            catch (Exception ex)
            {
                logger.LogError(ex, "");
                return false;
            }
        }

        public async Task<bool> PrintString(string text)
        {
            try
            {
                return await Task.Run(() =>
                {
                    var printer = PrinterFactory.CreateStringPrinter(true);
                    printer.Print(text);

                    return true;
                });
            }
            catch (Exception ex)
            {
                logger.LogError(ex, "");
                return false;
            }
        }

        public async Task<bool> PrintEletronicInvoice(NFCe ticket)
        {
            try
            {
                return await Task.Run(() =>
                {
                    var printer = PrinterFactory.CreateNFCePrinter();
                    printer.Print(ticket);

                    // The invoice job is matched in the queue by its protocol value.
                    return IsOrderPrinted(ticket.protocol, 500, 10);
                });
            }
            catch (Exception ex)
            {
                logger.LogError(ex, "");
                return false;
            }
        }

        public async Task<bool> PrintResume(OrderResume order)
        {
            try
            {
                return await Task.Run(() =>
                {
                    // DontPrint selects the Ticket printer type, and every other setting selects
                    // OrderResume.
                    int type = this.appConfigurationData.PrintType != ViewModels.Configuration.PrintType.DontPrint ?
                        (int)ViewModels.Configuration.PrintType.OrderResume : (int)ViewModels.Configuration.PrintType.Ticket;

                    var printer = PrinterFactory.Create(type);
                    printer.Print(order);

                    return IsOrderPrinted(order.id, 500, 10);
                });
            }
            catch (Exception ex)
            {
                logger.LogError(ex, "");
                return false;
            }
        }

        /// <summary>
        /// Unlike the local print methods, this does not catch exceptions from the adapter; they
        /// reach the caller.
        /// </summary>
        public async Task<bool> RemotePrint(string uri, OrderResume order)
        {
            return await this.remotePrintServiceAdapter.Print(uri, order, this.appConfigurationData.UserAgent);
        }

        /// <summary>
        /// Searches Win32_PrintJob for a job whose Document matches name, ignoring case. Returns
        /// true as soon as no such job is listed. Returns false once a status outside Printing,
        /// UNKNOWN and OK is seen, or once all attempts have found the job. With 500 and 10, a job
        /// still listed at the tenth check gives false after nine 500 ms sleeps.
        /// </summary>
        private bool IsOrderPrinted(string name, int checkTimeInMillisec, int attempts)
        {
            string status = null;
            int currentAttempts = 0;
            do
            {
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * FROM Win32_PrintJob"))
                {
                    using var objs = searcher.Get();

                    bool found = false;
                    foreach (ManagementObject printJob in objs)
                    using (printJob)
                    {
                        // Document and Status are converted with ToString, so a null property
                        // value throws; the calling print method turns that into false.
                        var doc = printJob.Properties["Document"].Value.ToString();
                        if (string.Compare(doc, name, true) == 0)
                        {
                            found = true;
                            status = printJob.Properties["Status"].Value.ToString();
                            break;
                        }
                    }

                    // A job that is not in the queue counts as finished, including one that was
                    // never queued under that name.
                    if (!found)
                        return true;
                }

                currentAttempts++;
                if (currentAttempts >= attempts)
                    return false;

                Thread.Sleep(checkTimeInMillisec);

            } while (status.Contains("Printing") || status.Contains("UNKNOWN") || status.Contains("OK"));

            return false;
        }
    }
}

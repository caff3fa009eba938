/*
 * Forwards the page's messages to an ILogger, at information or error level.
 */
using Microsoft.Extensions.Logging;

namespace VelteVan.Win.netcore.Services
{
    // The page's log, written to the program's log.
    public class LoggerService
    {
        private readonly ILogger logger;

        public LoggerService(ILogger logger)
        {
            this.logger = logger;
        }

        public void LogInformation(string message)
        {
            // The message is an argument of a fixed template, so braces in the page's text aren't
            // read as placeholders.
            logger.LogInformation("{PageMessage}", message);
        }

        public void LogError(string message)
        {
            logger.LogError("{PageMessage}", message);
        }
    }
}

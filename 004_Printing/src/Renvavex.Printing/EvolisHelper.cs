/*
 * Holds the static connection settings that every shown ESPF request reads: server, port or pipe
 * name, and transport choice. Changing IP, Port or CommType therefore affects all later requests,
 * including CardPrinter's. The helper also wraps single supervision, echo and command calls. Each
 * wrapper builds a request object with a fixed id and sends it through EspfClientProcessor.Send.
 * ReadFully, which drains a stream into a byte array, and the Truncate string extension are
 * unrelated utilities.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Drawing;

namespace Evolis
{
    public static class BusinessHelper
    {
        /// <summary>
        /// With the pipe transport, IP is the pipe server ("." is the local machine) and Port is
        /// the pipe name. With TCP, Port must be a number.
        /// </summary>
        public static string IP = ".";
        public static string Port = "EspfServer00";
        public static string Printer = "Evolis Primacy";
        public static string Model = "Evolis Primacy";
        
        public static Color FgColor = Color.Black;
        public static Color BgColor = Color.WhiteSmoke;

        public static string CommType;
        public static EspfCommunicationPocessType CommProcType
        {
            get
            {
                // Only the exact string "TCP" selects TCP. Null or any other value, including
                // "tcp", selects the named pipe.
                return (CommType == "TCP") ? EspfCommunicationPocessType.TCP : EspfCommunicationPocessType.PIPE;
            }
        }
        #region SUPERVISION
        public static string PrinterSetEvent(string sEvent, string printer)
        {
            // Null or empty inputs throw NullReferenceException before any request is sent.
            if (string.IsNullOrEmpty(sEvent) || string.IsNullOrEmpty(printer))
                throw new NullReferenceException("BusinessHelper.PrinterSetEvent");

            // Fixed id, so repeated calls all send the same id.
            string id = "225";

            Evolis.EspfRequest.EspfParamsSupervision iparam = new Evolis.EspfRequest.EspfParamsSupervision();
            iparam.action = sEvent;
            iparam.device = printer;
            string sres = EspfClientProcessor.Send(IP, Port, CommProcType,
                new Evolis.EspfRequest.EspfSupervision() { method = "SUPERVISION.SetEvent", id = id, parameters = iparam });
            return sres;
        }

        public static string PrinterGetEvent(string printer)
        {
            if (string.IsNullOrEmpty(printer))
                throw new NullReferenceException("BusinessHelper.PrinterGetEvent");

            string id = "222";

            Evolis.EspfRequest.EspfParamsSupervision iparam = new Evolis.EspfRequest.EspfParamsSupervision();
            iparam.device = printer;
            string sres = EspfClientProcessor.Send(IP, Port, CommProcType,
                new Evolis.EspfRequest.EspfSupervision() { method = "SUPERVISION.GetEvent", id = id, parameters = iparam });
            return sres;
        }

        public static string PrinterGetState(string printer)
        {
            if (string.IsNullOrEmpty(printer))
                throw new NullReferenceException("BusinessHelper.PrinterGetState");

            string id = "223";

            Evolis.EspfRequest.EspfParamsSupervision iparam = new Evolis.EspfRequest.EspfParamsSupervision();
            iparam.device = printer;
            string sres = EspfClientProcessor.Send(IP, Port, CommProcType,
                new Evolis.EspfRequest.EspfSupervision() { method = "SUPERVISION.GetState", id = id, parameters = iparam });
            return sres;
        }
        public static string[] GetSupervisedPrinter(string model, string level)
        {
            try
            {
                if (string.IsNullOrEmpty(model))
                    throw new NullReferenceException("BusinessHelper.GetSupervisedPrinter");

                string id = "220";

                Evolis.EspfRequest.EspfParamsSupervision iparam = new Evolis.EspfRequest.EspfParamsSupervision();
                iparam.device = model;
                iparam.level = level;
                string sres = EspfClientProcessor.Send(IP, Port, CommProcType,
                    new Evolis.EspfRequest.EspfSupervision() { method = "SUPERVISION.List", id = id, parameters = iparam });

                // The reply is split on ';' into separate entries. An error message comes back as
                // a one-element array.
                return sres.Split(';');
            }
            catch (Exception)
            {
                // Any failure, including an empty model, returns null instead of throwing.
                return null;
            }
        }
        #endregion
        #region ECHO
        public static string SendEcho(string echo)
        {
            string id = "ECHO10";

            Evolis.EspfRequest.EspfParamsEcho iparam = new Evolis.EspfRequest.EspfParamsEcho();
            iparam.data = echo;
            string sres = EspfClientProcessor.Send(IP, Port, CommProcType,
                new Evolis.EspfRequest.EspfEcho() { method = "ECHO.Echo", id = id, parameters = iparam });
            return sres;
        }
        #endregion
        #region SUPERVISION
        public static string AddRemoveDevice(string device, bool needAdd)
        {
            string id = "SUPERVISION25";

            Evolis.EspfRequest.EspfParamsSupervision iparam = new Evolis.EspfRequest.EspfParamsSupervision();
            iparam.device = device;
            // needAdd chooses between AddDevice and RemoveDevice. Both send only the device.
            string sres = EspfClientProcessor.Send(IP, Port, CommProcType,
                new Evolis.EspfRequest.EspfSupervision() { method = (needAdd) ? "SUPERVISION.AddDevice" : "SUPERVISION.RemoveDevice", id = id, parameters = iparam });
            return sres;
        }
        #endregion
        #region CMD
        public static string SendCommand(string device, string cmd, string timeout)
        {
            string id = "CMD42";

            Evolis.EspfRequest.EspfParamsCmd iparam = new Evolis.EspfRequest.EspfParamsCmd();
            iparam.command = cmd;
            iparam.device = device;
            iparam.timeout = timeout;
            string sres = EspfClientProcessor.Send(IP, Port, CommProcType,
                new Evolis.EspfRequest.EspfCmd() { method = "CMD.SendCommand", id = id, parameters = iparam });
            return sres;
        }
        public static string GetStatus(string device)
        {
            string id = "CMD54";

            Evolis.EspfRequest.EspfParamsCmd iparam = new Evolis.EspfRequest.EspfParamsCmd();
            iparam.device = device;
            string sres = EspfClientProcessor.Send(IP, Port, CommProcType,
                new Evolis.EspfRequest.EspfCmd() { method = "CMD.GetStatus", id = id, parameters = iparam });
            return sres;
        }
        #endregion

        public static byte[] ReadFully(Stream stream, int initialLength)
        {
            // A length below 1 falls back to a 32768-byte starting buffer.
            if (initialLength < 1)            
                initialLength = 32768;           

            byte[] buffer = new byte[initialLength];
            int read = 0;

            int chunk;
            while ((chunk = stream.Read(buffer, read, buffer.Length - read)) > 0)
            {
                read += chunk;

                // When the buffer fills, one extra byte is read to tell a full buffer from more
                // data. For example, with length 4 and a 6-byte stream, it reads 4 bytes, puts
                // byte 5 into a doubled 8-byte buffer, reads the last byte, then trims to 6.
                if (read == buffer.Length)
                {
                    int nextByte = stream.ReadByte();

                    // The stream ended exactly at the buffer size, so the buffer is returned as
                    // is, without a copy.
                    if (nextByte == -1)                    
                        return buffer;
                    
                    byte[] newBuffer = new byte[buffer.Length * 2];
                    Array.Copy(buffer, newBuffer, buffer.Length);
                    newBuffer[read] = (byte)nextByte;
                    buffer = newBuffer;
                    read++;
                }
            }

            byte[] ret = new byte[read];
            Array.Copy(buffer, ret, read);
            return ret;
        }
        /// <summary>
        /// Extension method. Null or empty is returned unchanged, and "abcdef" with 3 gives "abc".
        /// </summary>
        public static string Truncate(this string value, int maxLength)
        {
            if (string.IsNullOrEmpty(value)) return value;
            return value.Length > maxLength ? value.Substring(0, maxLength) : value;
        }
    }
}

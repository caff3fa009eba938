/*
 * Sends a card print job to the ESPF service as JSON-RPC requests through
 * EspfClientProcessor.Send, using the server, transport and printer name held in BusinessHelper.
 * Print(Card) runs a fixed sequence: it ends any job open on the device, begins a job whose reply
 * becomes the session, sends ribbon and duplex settings, uploads the front bitmap, prints, and
 * ends the job. The session is kept in _session and shared by every step after InitPrinter, so
 * those steps depend on that order. PullCard, EjectCard, ResetPrinter and GetStatus are single
 * requests addressed by device that need no session.
 */
using Evolis.EspfRequest;
using Renvavex.Printing.Models;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;

namespace Renvavex.Printing
{
    public class CardPrinter : ICardPrinter
    {
        /// <summary>
        /// Reply of PRINT.Begin. ConfigPrinter, SetLayoutCard, Print and ClosePrint send it, so it
        /// only has meaning once InitPrinter has stored it.
        /// </summary>
        private string _session = null;
        /// <summary>
        /// Card of the current run. Print(Card) sets it before SetLayoutCard reads its image and
        /// colour flag.
        /// </summary>
        private Card _card = null;       
        public event PrintEventHandler EndPrint;
        
        public void Print(Card card)
        {
            // A null card is rejected before any request is sent. This includes the null that
            // Print(object) passes on for a non-Card argument.
            if (card == null)
                throw new Exception("Parâmetros inválidos");            

            _card = card;
            // The steps run in this order and their return values are ignored. An exception from
            // InitPrinter, ConfigPrinter, SetLayoutCard or Print stops the sequence, so ClosePrint
            // doesn't run.
            EndAllSessions();
            InitPrinter();
            ConfigPrinter();
            SetLayoutCard();
            Print();
            ClosePrint();
        }

        public void Print(object o)
        {
            Print(o as Card);
        }

        private string InitPrinter()
        {
            // Each request id is the step name plus a fresh GUID, so ids differ between requests.
            string id = "InitPrinter" + System.Guid.NewGuid().ToString();
            EspfParamsPrint iparam = new EspfParamsPrint();
            iparam.device = Evolis.BusinessHelper.Printer;
            string sres = Evolis.EspfClientProcessor.Send(Evolis.BusinessHelper.IP, Evolis.BusinessHelper.Port, Evolis.BusinessHelper.CommProcType,
                new EspfPrint() { method = "PRINT.Begin", id = id, parameters = iparam });
            // Whatever Send returns becomes the session: the result, or the error message when the
            // reply had no result.
            _session = sres;
            return sres;
        }
        private string ConfigPrinter()
        {
            // Semicolon-separated key=value settings, sent together as one PRINT.Set data string.
            string otherConf = "GRibbonType=RM_KBLACK;Duplex=HORIZONTAL;GDuplexType=DUPLEX_MM";
            string id = "ConfigPrinter" + System.Guid.NewGuid().ToString();
            EspfParamsPrint iparam = new EspfParamsPrint();
            iparam.data = otherConf;
            iparam.session = _session;
            // The CRLF prefix only changes the returned text, which Print(Card) discards.
            string sres = "\r\n" + Evolis.EspfClientProcessor.Send(Evolis.BusinessHelper.IP, Evolis.BusinessHelper.Port, Evolis.BusinessHelper.CommProcType,
                new EspfPrint() { method = "PRINT.Set", id = id, parameters = iparam });
            return sres;
        }
        private string SetLayoutCard()
        {
            // ColorPrint picks the panel: true sends the bitmap to "color", false to "resin". Only
            // the front face is sent.
            var pnl = (_card.ColorPrint) ? "color" : "resin";
            string id = "SetLayoutCard" + System.Guid.NewGuid().ToString();            
            // Writes a BMP copy to the working directory. The copy is named demo_front_color.bmp
            // or demo_front_resin.bmp and is overwritten on every run.
            _card.FrontImage.Save($"demo_front_{pnl}.bmp", ImageFormat.Bmp);
            var front = Bmp2Base64(_card.FrontImage);
                        
            EspfParamsPrint iparam = new EspfParamsPrint();
            iparam.face = "front";
            iparam.panel = pnl;
            // The bitmap travels inline as "base64:" followed by the encoded BMP file.
            iparam.data = "base64:" + front;
            iparam.session = _session;

            return Evolis.EspfClientProcessor.Send(Evolis.BusinessHelper.IP, Evolis.BusinessHelper.Port, Evolis.BusinessHelper.CommProcType,
                new EspfPrint() { method = "PRINT.SetBitmap", id = id, parameters = iparam });
        }
        private string Print()
        {
            string id = "Print" + System.Guid.NewGuid().ToString();
            EspfParamsPrint iparam = new EspfParamsPrint();
            iparam.session = _session;
            return Evolis.EspfClientProcessor.Send(Evolis.BusinessHelper.IP, Evolis.BusinessHelper.Port, Evolis.BusinessHelper.CommProcType,
                new EspfPrint() { method = "PRINT.Print", id = id, parameters = iparam });
        }
        private string ClosePrint()
        {
            string id = "EndPrint" + System.Guid.NewGuid().ToString();
            EspfParamsPrint iparam = new EspfParamsPrint();
            iparam.session = _session;
            // A failure to end the job is swallowed and reported as null.
            try
            {
                string sres = Evolis.EspfClientProcessor.Send(Evolis.BusinessHelper.IP, Evolis.BusinessHelper.Port, Evolis.BusinessHelper.CommProcType,
                                                            new EspfPrint() { method = "PRINT.End", id = id, parameters = iparam });
                return sres;
            }
            catch (Exception)
            {
                return null;
            }
        }
        private string EndAllSessions()
        {
            string id = "EndAllSessions" + System.Guid.NewGuid().ToString();
            EspfParamsPrint iparam = new EspfParamsPrint();
            // Targets the device rather than a session, which is why Print(Card) can send it
            // before InitPrinter. Any exception becomes null so the print can go on.
            iparam.device = Evolis.BusinessHelper.Printer;
            try
            {
                string sres = Evolis.EspfClientProcessor.Send(Evolis.BusinessHelper.IP, Evolis.BusinessHelper.Port, Evolis.BusinessHelper.CommProcType,
                                                            new EspfPrint() { method = "PRINT.End", id = id, parameters = iparam });
                return sres;
            }
            catch (Exception)
            {
                return null;
            }
        }
        
        public string PullCard()
        {
            string id = "PullCard" + System.Guid.NewGuid().ToString();
            EspfParamsCmd iparam = new EspfParamsCmd();
            iparam.device = Evolis.BusinessHelper.Printer;
            // Raw command string sent through CMD.SendCommand to the configured printer.
            iparam.command = "Sis";
            string sres = Evolis.EspfClientProcessor.Send(Evolis.BusinessHelper.IP, Evolis.BusinessHelper.Port, Evolis.BusinessHelper.CommProcType,
                new EspfCmd() { method = "CMD.SendCommand", id = id, parameters = iparam });
            return sres;
        }
        public string EjectCard()
        {
            string id = "EjectCard" + System.Guid.NewGuid().ToString();
            EspfParamsCmd iparam = new EspfParamsCmd();            
            iparam.device = Evolis.BusinessHelper.Printer;
            iparam.command = "Se";
            string sres = Evolis.EspfClientProcessor.Send(Evolis.BusinessHelper.IP, Evolis.BusinessHelper.Port, Evolis.BusinessHelper.CommProcType,
                new EspfCmd() { method = "CMD.SendCommand", id = id, parameters = iparam });
            return sres;
        }
        public string ResetPrinter()
        {
            string id = "ResetPrinter" + System.Guid.NewGuid().ToString();
            EspfParamsCmd iparam = new EspfParamsCmd();
            iparam.device = Evolis.BusinessHelper.Printer;
            string sres = Evolis.EspfClientProcessor.Send(Evolis.BusinessHelper.IP, Evolis.BusinessHelper.Port, Evolis.BusinessHelper.CommProcType,
                new EspfCmd() { method = "CMD.ResetCom", id = id, parameters = iparam });
            return sres;
        }
        public string GetStatus()
        {
            string id = "GetStatus" + System.Guid.NewGuid().ToString();
            EspfParamsCmd iparam = new EspfParamsCmd();
            iparam.device = Evolis.BusinessHelper.Printer;
            string sres = Evolis.EspfClientProcessor.Send(Evolis.BusinessHelper.IP, Evolis.BusinessHelper.Port, Evolis.BusinessHelper.CommProcType,
                new EspfCmd() { method = "CMD.GetStatus", id = id, parameters = iparam });
            return sres;
        }


        /// <summary>
        /// Saves the whole BMP file, header included, into memory and returns it as base64.
        /// </summary>
        private static string Bmp2Base64(Bitmap bitmap)
        {
            MemoryStream ms = new MemoryStream();
            bitmap.Save(ms, ImageFormat.Bmp);
            byte[] arr = ms.ToArray();
            return Convert.ToBase64String(arr);
        }
    }
}

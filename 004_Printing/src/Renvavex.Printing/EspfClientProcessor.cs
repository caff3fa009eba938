/*
 * Sends one JSON-RPC request to the ESPF service and returns its answer as a string. Send
 * serializes the request object with SerializationTools and renames "parameters" to "params".
 * SendRequest then picks the TCP or named-pipe transport, and the raw reply is parsed as an
 * EspfResponse. Send returns either the result or the error message. Both transports write the
 * UTF-8 request and read the reply in 1024-byte chunks until it is complete. RandomString is a
 * separate helper that uses the static Random.
 */
using System;
using System.Text;

using System.Net.Sockets;
using System.IO.Pipes;

using Evolis;
namespace Evolis
{
    public static class EspfClientProcessor
    {
        /// <summary>
        /// Last JSON sent and raw reply received. These static fields are shared by every caller
        /// and overwritten on each Send.
        /// </summary>
        public static string LastRequest = "";
        public static string LastAnswer = "";

        public static string Send(string ip, string port, EspfCommunicationPocessType ctype, object obj)
        {
            try
            {
                LastRequest = Evolis.SerializationTools.jsonSerialize(obj, obj.GetType());
                // post conversion
                LastRequest = LastRequest.Replace("\"parameters\":", "\"params\":");
            }
            catch (Exception ce)
            {
                // The rethrown message carries only the request's method name, not its JSON.
                throw new Exception("Serialisation Error(Server Side) : " + ce.Message+"\r\n obj:>"+ ((Evolis.EspfRequest.EspfRequest)obj).method);
            }
            LastAnswer = SendRequest(ctype, ip, port, LastRequest);            
            Evolis.EspfRequest.EspfResponse answer = new Evolis.EspfRequest.EspfResponse();

            try
            {
                answer = (Evolis.EspfRequest.EspfResponse)SerializationTools.jsonDeserialize(LastAnswer, typeof(Evolis.EspfRequest.EspfResponse));
            }
            catch (Exception ce)
            {
                throw new Exception("Serialisation Error : " + ce.Message + "\r\n answer:>" + LastAnswer + "<\r\n");
            }

            // A reply without a result yields its error message as an ordinary string, so callers
            // can't tell the two apart by type.
            return (answer.result == null) ? answer.error.message : answer.result;
        }
        public static string SendRequest(EspfCommunicationPocessType ctype, string ip, string port, string request)
        {
            // Repeats the rename done in Send. A request that is already renamed stays unchanged.
            request = request.Replace("\"parameters\":", "\"params\":");
            switch (ctype)
            {
                case EspfCommunicationPocessType.TCP: return SendRequestTcp(ip, port, request);
                case EspfCommunicationPocessType.PIPE: return SendRequestPipe(ip, port, request);
                default: throw new Exception("Unknown Serialization Process");
            }            
        }
        public static string SendRequestTcp(string ip, string port, string request)
        {
            
            // Port must be numeric text here, while the pipe transport uses it as a pipe name.
            TcpClient client = new TcpClient(ip, Int32.Parse(port));
            string ResponseData = string.Empty;
            try
            {
                NetworkStream stream = client.GetStream();
                Int32 ResponseBytes = 0;
                byte[] sendData = Encoding.UTF8.GetBytes(request);
                stream.Write(sendData, 0, sendData.Length);
                stream.Flush();
                Byte[] readData = new Byte[1024];
                char[] readChars = new char[Encoding.UTF8.GetMaxCharCount(readData.Length)];
                Decoder decoder = Encoding.UTF8.GetDecoder();
                int bytes = 0;
                bool complete = false;
                // The non-short-circuit OR keeps looping until a Read returns 0 bytes, which means
                // the server closed the connection, and no data is pending. Each Read blocks until
                // data arrives or the connection closes.
                while (stream.DataAvailable | complete == false)
                {

                    bytes = stream.Read(readData, 0, readData.Length);
                    ResponseBytes += bytes;
                    // The Decoder keeps an incomplete UTF-8 sequence between chunks, so a
                    // character split across two reads still decodes correctly.
                    ResponseData += new string(readChars, 0, decoder.GetChars(readData, 0, bytes, readChars, 0));
                    complete = bytes == 0;
                    System.Threading.Thread.Sleep(10);
                }
                stream.Close();

            }
            finally
            {
                client.Close();
            }
            return ResponseData;
        }

        public static string SendRequestPipe(string ip, string port, string request)
        {
            string ResponseData = string.Empty;

            // ip is the pipe server name and port the pipe name. With BusinessHelper's defaults
            // this is pipe EspfServer00 on the local machine (".").
            NamedPipeClientStream client = new NamedPipeClientStream(ip, port, PipeDirection.InOut);
            try
            {               

                // Waits up to 1000 ms for the pipe. On timeout Connect throws, and the finally
                // block closes the client.
                client.Connect(1000);//timeout
                client.ReadMode = PipeTransmissionMode.Message;
                if (client.IsConnected)
                {
                    byte[] sendData = Encoding.UTF8.GetBytes(request);
                    client.Write(sendData, 0, sendData.Length);
                    Int32 ResponseBytes = 0;
                    int bytes = 0;
                    byte[] readData = new Byte[1024];
                    char[] readChars = new char[Encoding.UTF8.GetMaxCharCount(readData.Length)];
                    Decoder decoder = Encoding.UTF8.GetDecoder();
                    // In message mode, reads go on until the server's whole message has arrived.
                    do
                    {
                        bytes = client.Read(readData, 0, readData.Length);
                        ResponseData += new string(readChars, 0, decoder.GetChars(readData, 0, bytes, readChars, 0));

                    } while (client.IsMessageComplete == false);                    
                }

            }
            finally
            {
                client.Close();
                client.Dispose();
            }
            return ResponseData;
        }

        /// <summary>
        /// Seeded once from the clock's ticks, cast to int.
        /// </summary>
        private static Random random = new Random((int)DateTime.Now.Ticks);


        public static string RandomString(int size)
        {
            StringBuilder builder = new StringBuilder();
            char ch;
            for (int i = 0; i < size; i++)
            {
                // NextDouble in [0,1) maps to character codes 32..125. For example, 0.5 gives
                // 94*0.5+32 = 79, which is 'O'.
                ch = Convert.ToChar(Convert.ToInt32(Math.Floor(94 * random.NextDouble() + 32)));
                builder.Append(ch);
            }
            return builder.ToString();
        }
    }
}

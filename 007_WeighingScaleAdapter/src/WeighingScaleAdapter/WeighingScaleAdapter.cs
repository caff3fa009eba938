/*
 * Reads weight frames from a serial port and raises them as events. The constructor sets up and
 * opens the port at 4800 baud with 8 data bits, no parity and one stop bit, then hooks up
 * DataReceivedHandler. The handler keeps unfinished input in pendingData and raises OnWeigthReaded
 * once for each complete '\r'-terminated frame. WeighingScaleFactory hands out the adapter as
 * IWeighingScale.
 */
using System;
using System.Globalization;
using System.IO.Ports;

namespace Renvavex.WeighingScale
{
    public class WeighingScaleAdapter : IWeighingScale
    {
        private string _portName;
        private SerialPort _mySerialPort;
        /// <summary>
        /// Last weight that parsed. It is resent for each frame that fails to parse, so it stays 0
        /// until the first good frame.
        /// </summary>
        private double lastValue = 0;
        private string pendingData = "";

        public event EventHandler<WeightData> OnWeigthReaded;

        //Init COM Port
        //Baud Rate 4800   Parity   None   Stop Bit 1
        public WeighingScaleAdapter(string portName)
        {
            _portName = portName;


            _mySerialPort = new SerialPort(_portName);
            _mySerialPort.BaudRate = 4800;
            _mySerialPort.Parity = Parity.None;
            _mySerialPort.StopBits = StopBits.One;
            _mySerialPort.DataBits = 8;
            _mySerialPort.Handshake = Handshake.None;

            _mySerialPort.DataReceived += new SerialDataReceivedEventHandler(DataReceivedHandler);

            // An UnauthorizedAccessException from Open is swallowed. Construction still succeeds,
            // but the port stays closed and no readings arrive.
            try
            {
                _mySerialPort.Open();
                
            }
            catch(UnauthorizedAccessException)
            {

            }

        }

        private void DataReceivedHandler(object sender, SerialDataReceivedEventArgs e)
        {
            // A frame ends with '\r'; what comes after the last one waits for the rest of its frame.
            String indata = pendingData + ((SerialPort)sender).ReadExisting();
            string[] trimmedData = indata.Split('\r');
            double value = 0;
            // The last piece has no closing '\r' yet. For "A12.5\rA13" the loop handles "A12.5"
            // and keeps "A13". Input that ends in '\r' leaves this empty.
            pendingData = trimmedData[trimmedData.Length - 1];

            for (int i = 0; i < trimmedData.Length - 1; i++)
            {
                // The frame's first character is dropped before parsing, and invariant culture
                // makes '.' the decimal point, so "A12.5" yields 12.5.
                if(trimmedData[i].Length > 0 && Double.TryParse(trimmedData[i].Substring(1), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                {
                    OnWeigthReaded?.Invoke(this, new WeightData(value));
                    lastValue = value;
                }else
                {
                    OnWeigthReaded?.Invoke(this, new WeightData(lastValue));
                }
            }
            
        }
       
    }

    public static class WeighingScaleFactory
    {
        public static IWeighingScale Create(string portName)
        {

            return new WeighingScaleAdapter(portName);
        }

    }
}

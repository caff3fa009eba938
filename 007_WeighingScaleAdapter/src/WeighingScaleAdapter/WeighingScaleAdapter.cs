using System;
using System.IO.Ports;

namespace Renvavex.WeighingScale
{
    public class WeighingScaleAdapter : IWeighingScale
    {
        private string _portName;
        private SerialPort _mySerialPort;
        private double lastValue = 0;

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
            String indata = ((SerialPort)sender).ReadExisting();
            string[] trimmedData = indata.Split('\r');
            double value = 0;

            if(trimmedData[0].Length > 0 && Double.TryParse(trimmedData[0].Substring(1),out value))
            {
                OnWeigthReaded?.Invoke(this, new WeightData(value));
                lastValue = value;
            }else
            {
                OnWeigthReaded?.Invoke(this, new WeightData(0));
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

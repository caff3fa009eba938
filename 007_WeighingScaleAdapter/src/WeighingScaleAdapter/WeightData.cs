/*
 * Holds the single weight value carried by each OnWeigthReaded event.
 */
namespace Renvavex.WeighingScale
{
    public class WeightData
    {
        public WeightData(double value)
        {
            Value = value;
        }

        public double Value { get; set; }
    }
}

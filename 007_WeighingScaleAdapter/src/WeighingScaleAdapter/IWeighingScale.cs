/*
 * Contract for a scale that reports each weight reading through an event.
 */
using System;

namespace Renvavex.WeighingScale
{
    public interface IWeighingScale
    {
        event EventHandler<WeightData> OnWeigthReaded;
    }
}

/*
 * A source of card reads, raising OnCardReaded for each card it reads.
 */
using System;

namespace Renvavex.SmartCard.MiFare.Desktop
{
    public interface ISmartCard
    {
        event EventHandler<CardData> OnCardReaded;
    }
}

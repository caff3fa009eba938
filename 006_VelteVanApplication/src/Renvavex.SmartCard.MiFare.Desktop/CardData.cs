/*
 * Event data for a card read, with Tag holding the card's identifier as text.
 */
using System;

namespace Renvavex.SmartCard.MiFare.Desktop
{
    public class CardData : EventArgs
    {
        public string Tag { get; set; }
    }
}

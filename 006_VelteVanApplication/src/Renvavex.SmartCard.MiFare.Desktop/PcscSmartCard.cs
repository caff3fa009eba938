/*
 * Reads card UIDs from a PC/SC reader for ISmartCard subscribers. The constructor opens a context
 * and picks the first reader. The first subscription starts a background thread that waits on
 * SCardGetStatusChange. On each card arrival, Read connects, sends GetDataUid and raises
 * OnCardReaded with the UID in hex. The constructor, the watcher and Read share one context, which
 * is released when no reader is found or when the watcher stops.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace Renvavex.SmartCard.MiFare.Desktop
{
    // Watches the first PC/SC reader and reads the UID of each card laid on it.
    internal class PcscSmartCard : ISmartCard
    {
        private const uint StatusTimeout = 500;
        private static readonly byte[] GetDataUid = { 0xFF, 0xCA, 0x00, 0x00, 0x00 };

        private readonly object _lock = new object();
        private readonly IntPtr _context;
        private readonly string _reader;
        private EventHandler<CardData> _onCardReaded;
        private Thread _watcher;

        public PcscSmartCard()
        {
            // If the context fails, _reader stays null, so no watcher ever starts and the event is
            // never raised.
            if (WinSCard.SCardEstablishContext(WinSCard.SCARD_SCOPE_USER, IntPtr.Zero, IntPtr.Zero, out _context) != WinSCard.SCARD_S_SUCCESS)
                return;

            _reader = FirstReader();
            if (_reader == null)
                WinSCard.SCardReleaseContext(_context);
        }

        // The reader is watched from the first subscription on, so a card already lying there is not missed.
        public event EventHandler<CardData> OnCardReaded
        {
            add
            {
                lock (_lock)
                {
                    _onCardReaded += value;
                    // Only the first subscription starts the thread; removing handlers never stops
                    // it.
                    if (_watcher != null || _reader == null)
                        return;

                    _watcher = new Thread(Watch) { IsBackground = true, Name = "SmartCard" };
                    _watcher.Start();
                }
            }
            remove
            {
                lock (_lock)
                    _onCardReaded -= value;
            }
        }

        private string FirstReader()
        {
            uint length = 0;
            // The first call, with no buffer, only reports the length the list needs; the second
            // fills it.
            if (WinSCard.SCardListReaders(_context, null, null, ref length) != WinSCard.SCARD_S_SUCCESS)
                return null;

            var readers = new byte[length];
            if (WinSCard.SCardListReaders(_context, null, readers, ref length) != WinSCard.SCARD_S_SUCCESS)
                return null;

            // Names in the list are separated by zero bytes, so the first zero ends the first
            // name; a zero at index 0 means an empty list.
            var end = Array.IndexOf(readers, (byte)0);
            return end > 0 ? Encoding.Default.GetString(readers, 0, end) : null;
        }

        private void Watch()
        {
            // Starting from UNAWARE makes the first call return the current state at once, so a
            // card already lying on the reader counts as arriving.
            var state = new WinSCard.SCARD_READERSTATE { szReader = _reader, dwCurrentState = WinSCard.SCARD_STATE_UNAWARE, rgbAtr = new byte[36] };

            while (true)
            {
                var result = WinSCard.SCardGetStatusChange(_context, StatusTimeout, ref state, 1);
                if (result == WinSCard.SCARD_E_TIMEOUT)
                    continue;
                // Any other error ends the loop for good, and _watcher stays set, so no later
                // subscription restarts it.
                if (result != WinSCard.SCARD_S_SUCCESS)
                    break;

                // A read happens only when PRESENT is newly set, so a card left on the reader is
                // read once.
                var arrived = (state.dwEventState & WinSCard.SCARD_STATE_PRESENT) != 0 && (state.dwCurrentState & WinSCard.SCARD_STATE_PRESENT) == 0;
                // Feeding the reported state back as the current one makes the next call wait for
                // a further change.
                state.dwCurrentState = state.dwEventState & ~WinSCard.SCARD_STATE_CHANGED;
                if (arrived)
                    Read();
            }

            WinSCard.SCardReleaseContext(_context);
        }

        private void Read()
        {
            if (WinSCard.SCardConnect(_context, _reader, WinSCard.SCARD_SHARE_SHARED, WinSCard.SCARD_PROTOCOL_T0 | WinSCard.SCARD_PROTOCOL_T1, out var card, out var protocol) != WinSCard.SCARD_S_SUCCESS)
                return;

            var request = new WinSCard.SCARD_IO_REQUEST { dwProtocol = protocol, cbPciLength = (uint)Marshal.SizeOf(typeof(WinSCard.SCARD_IO_REQUEST)) };
            // 258 bytes hold up to 256 bytes of data plus the two-byte status word.
            var response = new byte[258];
            var length = (uint)response.Length;
            var result = WinSCard.SCardTransmit(card, ref request, GetDataUid, (uint)GetDataUid.Length, IntPtr.Zero, response, ref length);
            WinSCard.SCardDisconnect(card, WinSCard.SCARD_LEAVE_CARD);

            // The answer is the UID followed by the status word 90 00.
            if (result != WinSCard.SCARD_S_SUCCESS || length <= 2 || response[length - 2] != 0x90 || response[length - 1] != 0x00)
                return;

            // Handlers run on the watcher thread. For a response of 04 A1 B2 C3 90 00 (length 6),
            // the Tag is "04A1B2C3".
            _onCardReaded?.Invoke(this, new CardData { Tag = BitConverter.ToString(response, 0, (int)length - 2).Replace("-", "") });
        }
    }
}

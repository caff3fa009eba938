/*
 * Declares the winscard.dll functions, constants and structs used to list readers, wait for a card
 * and exchange one command with it.
 */
using System;
using System.Runtime.InteropServices;

namespace Renvavex.SmartCard.MiFare.Desktop
{
    // PC/SC as Windows' winscard.dll exports it: LONG and DWORD are 32 bits, SCARDCONTEXT and SCARDHANDLE pointer-sized.
    internal static class WinSCard
    {
        private const string Dll = "winscard.dll";

        public const int SCARD_S_SUCCESS = 0;
        /// <summary>
        /// Written unchecked because the code has its high bit set; returned when the wait ends
        /// with no change.
        /// </summary>
        public const int SCARD_E_TIMEOUT = unchecked((int)0x8010000A);
        public const uint SCARD_SCOPE_USER = 0;
        public const uint SCARD_SHARE_SHARED = 2;
        public const uint SCARD_PROTOCOL_T0 = 1;
        public const uint SCARD_PROTOCOL_T1 = 2;
        public const uint SCARD_LEAVE_CARD = 0;
        public const uint SCARD_STATE_UNAWARE = 0x0000;
        public const uint SCARD_STATE_CHANGED = 0x0002;
        public const uint SCARD_STATE_PRESENT = 0x0020;

        /// <summary>
        /// Ansi marshals szReader as an ANSI string; rgbAtr must be exactly 36 bytes long when
        /// passed.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct SCARD_READERSTATE
        {
            public string szReader;
            public IntPtr pvUserData;
            public uint dwCurrentState;
            public uint dwEventState;
            public uint cbAtr;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 36)]
            public byte[] rgbAtr;
        }

        /// <summary>
        /// Header SCardTransmit needs: the protocol and the header's own length in bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct SCARD_IO_REQUEST
        {
            public uint dwProtocol;
            public uint cbPciLength;
        }

        [DllImport(Dll)]
        public static extern int SCardEstablishContext(uint dwScope, IntPtr pvReserved1, IntPtr pvReserved2, out IntPtr phContext);

        [DllImport(Dll)]
        public static extern int SCardReleaseContext(IntPtr hContext);

        /// <summary>
        /// mszReaders is a byte array so that the whole zero-separated list comes back; a string
        /// would stop at the first zero.
        /// </summary>
        [DllImport(Dll, EntryPoint = "SCardListReadersA", CharSet = CharSet.Ansi)]
        public static extern int SCardListReaders(IntPtr hContext, string mszGroups, [Out] byte[] mszReaders, ref uint pcchReaders);

        /// <summary>
        /// A single struct is passed by reference, so cReaders is 1.
        /// </summary>
        [DllImport(Dll, EntryPoint = "SCardGetStatusChangeA", CharSet = CharSet.Ansi)]
        public static extern int SCardGetStatusChange(IntPtr hContext, uint dwTimeout, ref SCARD_READERSTATE rgReaderStates, uint cReaders);

        [DllImport(Dll, EntryPoint = "SCardConnectA", CharSet = CharSet.Ansi)]
        public static extern int SCardConnect(IntPtr hContext, string szReader, uint dwShareMode, uint dwPreferredProtocols, out IntPtr phCard, out uint pdwActiveProtocol);

        /// <summary>
        /// pcbRecvLength goes in as the buffer's size and comes back as the number of bytes
        /// received.
        /// </summary>
        [DllImport(Dll)]
        public static extern int SCardTransmit(IntPtr hCard, ref SCARD_IO_REQUEST pioSendPci, byte[] pbSendBuffer, uint cbSendLength, IntPtr pioRecvPci, [Out] byte[] pbRecvBuffer, ref uint pcbRecvLength);

        [DllImport(Dll)]
        public static extern int SCardDisconnect(IntPtr hCard, uint dwDisposition);
    }
}

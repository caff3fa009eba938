/*
 * Turns key messages into KeyboardPressed events. The constructor installs the filter in the
 * application's message loop, each key message is offered to the handlers, and Dispose removes the
 * filter again.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace VelteVan.Win.netcore.KeybordIntercept
{
    // The key messages of the program's windows, taken by a Windows Forms message filter before they reach their
    // window (a Windows low-level keyboard hook can't load under Mono).
    public class GlobalKeyboardHook : IMessageFilter, IDisposable
    {
        /// <summary>
        /// Windows' WM_KEYDOWN, WM_KEYUP, WM_SYSKEYDOWN and WM_SYSKEYUP message codes.
        /// </summary>
        public enum KeyboardState
        {
            KeyDown = 0x0100,
            KeyUp = 0x0101,
            SysKeyDown = 0x0104,
            SysKeyUp = 0x0105
        }

        public event EventHandler<GlobalKeyboardHookEventArgs> KeyboardPressed;

        public GlobalKeyboardHook()
        {
            System.Windows.Forms.Application.AddMessageFilter(this);
        }

        public bool PreFilterMessage(ref Message m)
        {
            // Every other message passes on untouched.
            if (!Enum.IsDefined(typeof(KeyboardState), m.Msg))
            {
                return false;
            }

            // For these messages, WParam holds the virtual-key code.
            var eventArgs = new GlobalKeyboardHookEventArgs(new LowLevelKeyboardInputEvent { VirtualCode = (int)m.WParam }, (KeyboardState)m.Msg);
            KeyboardPressed?.Invoke(this, eventArgs);
            // A handler that sets Handled swallows the message, so the window never sees the key.
            return eventArgs.Handled;
        }

        /// <summary>
        /// Until this runs, the filter stays installed and keeps this instance alive.
        /// </summary>
        public void Dispose()
        {
            System.Windows.Forms.Application.RemoveMessageFilter(this);
        }
    }

    public struct LowLevelKeyboardInputEvent
    {
        public int VirtualCode;
    }

    public class GlobalKeyboardHookEventArgs : HandledEventArgs
    {
        public GlobalKeyboardHookEventArgs(LowLevelKeyboardInputEvent keyboardData, GlobalKeyboardHook.KeyboardState keyboardState)
        {
            KeyboardData = keyboardData;
            KeyboardState = keyboardState;
        }

        public GlobalKeyboardHook.KeyboardState KeyboardState { get; }
        public LowLevelKeyboardInputEvent KeyboardData { get; }
    }
}

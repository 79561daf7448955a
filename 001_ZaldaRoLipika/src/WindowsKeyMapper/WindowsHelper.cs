/*
 * Wraps user32 so the key mapper can read and set window styles, find the foreground window and
 * its title, and type text into another window. Window handles travel as uint through the public
 * methods and are widened to IntPtr at each native call. TypeText brings the target window
 * forward, builds a key-down and key-up pair for each UTF-16 character and sends the whole batch
 * in one SendInput call.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace ZaldaRo.WindowsKeyMapper
{
    /// <summary>
    /// The user32 calls of the key mapper: window styles, the foreground window and typed input.
    /// </summary>
    public static class WindowsHelper
    {
        private const uint InputKeyboard = 1;
        /// <summary>
        /// With this flag, Scan carries a UTF-16 code unit and Key stays zero, so each character is
        /// typed as itself without any keyboard-layout lookup.
        /// </summary>
        private const uint KeyUnicode = 0x0004;
        private const uint KeyUp = 0x0002;

        [StructLayout(LayoutKind.Sequential)]
        private struct KeyboardInput
        {
            public ushort Key;
            public ushort Scan;
            public uint Flags;
            public uint Time;
            public IntPtr ExtraInfo;
        }

        /// <summary>
        /// Declared only so that an input has the size user32 expects.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct MouseInput
        {
            public int X;
            public int Y;
            public uint Data;
            public uint Flags;
            public uint Time;
            public IntPtr ExtraInfo;
        }

        /// <summary>
        /// Both members start at offset zero, as in the native union, so writing Keyboard leaves
        /// the remaining bytes zero from the default struct.
        /// </summary>
        [StructLayout(LayoutKind.Explicit)]
        private struct InputUnion
        {
            [FieldOffset(0)] public MouseInput Mouse;
            [FieldOffset(0)] public KeyboardInput Keyboard;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct Input
        {
            public uint Type;
            public InputUnion Data;
        }

        [DllImport("user32.dll", EntryPoint = "GetWindowLong")]
        private static extern int GetWindowLong(IntPtr hwnd, int index);

        [DllImport("user32.dll", EntryPoint = "SetWindowLong")]
        private static extern int SetWindowLong(IntPtr hwnd, int index, int value);

        [DllImport("user32.dll")]
        private static extern IntPtr GetForegroundWindow();

        [DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hwnd);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern int GetWindowText(IntPtr hwnd, StringBuilder text, int count);

        [DllImport("user32.dll", SetLastError = true)]
        private static extern uint SendInput(uint count, Input[] inputs, int size);

        public static int GetWindowLong(uint hwnd, int index)
        {
            return GetWindowLong(new IntPtr(hwnd), index);
        }

        public static int SetWindowLong(uint hwnd, int index, int value)
        {
            return SetWindowLong(new IntPtr(hwnd), index, value);
        }

        public static uint GetForegroundWindowHandle()
        {
            // The result is 0 when no window has the foreground, which ContextManager treats as no
            // new context.
            return (uint)GetForegroundWindow();
        }

        public static string GetWindowTitle(uint hwnd)
        {
            // The capacity, including the terminating null, is passed as the limit, so titles
            // longer than 255 characters come back cut.
            StringBuilder title = new StringBuilder(256);
            GetWindowText(new IntPtr(hwnd), title, title.Capacity);
            return title.ToString();
        }

        /// <summary>
        /// Brings the window forward and types the text into it, one Unicode character at a time.
        /// </summary>
        public static void TypeText(uint hwnd, string text)
        {
            SetForegroundWindow(new IntPtr(hwnd));
            // Two entries per character: for "ab" the array holds four inputs, in order down a, up
            // a, down b, up b; a surrogate pair is sent as two separate code units.
            Input[] inputs = new Input[text.Length * 2];
            for (int i = 0; i < text.Length; i++)
            {
                inputs[2 * i] = new Input { Type = InputKeyboard, Data = new InputUnion { Keyboard = new KeyboardInput { Scan = text[i], Flags = KeyUnicode } } };
                inputs[2 * i + 1] = new Input { Type = InputKeyboard, Data = new InputUnion { Keyboard = new KeyboardInput { Scan = text[i], Flags = KeyUnicode | KeyUp } } };
            }
            // The size argument must equal the native INPUT size, or SendInput inserts no events.
            SendInput((uint)inputs.Length, inputs, Marshal.SizeOf<Input>());
        }
    }
}

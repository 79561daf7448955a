using System.Collections.Generic;
using System.Threading.Tasks;
using ZaldaRo.WindowsKeyMapper.Nodes;

namespace ZaldaRo.WindowsKeyMapper.Controller
{
    /// <summary>
    /// Knows the app's own windows and the other window that text is typed into.
    /// </summary>
    public class ContextManager
    {
        public HashSet<uint> MyWindows { get; } = new HashSet<uint>();

        public WindowContext CurrentContextWindow { get; set; }

        /// <summary>
        /// Takes the foreground window as the context when it is not one of the app's own.
        /// </summary>
        public bool IsWindowsContextAvailable()
        {
            uint handle = WindowsHelper.GetForegroundWindowHandle();
            if (handle != 0 && !this.MyWindows.Contains(handle))
            {
                this.CurrentContextWindow = new WindowContext(handle);
            }
            return this.CurrentContextWindow != null;
        }
    }

    public class WindowContext
    {
        public uint WindowHandle { get; }
        public string WindowTitle { get; }
        public WindowEventHub EventHub { get; } = new WindowEventHub();

        public WindowContext(uint handle)
        {
            this.WindowHandle = handle;
            this.WindowTitle = WindowsHelper.GetWindowTitle(handle);
        }
    }

    /// <summary>
    /// Types translated keys and text into a window.
    /// </summary>
    public class WindowEventHub
    {
        public void ConsumeTranslation(TranslatedKey key)
        {
            WindowsHelper.TypeText(key.TargetWindow, string.Concat(key.TranslatedWords));
        }

        public Task ConsumeTextAsync(string text, uint windowHandle)
        {
            return Task.Run(() => WindowsHelper.TypeText(windowHandle, text));
        }
    }
}

/*
 * Holds a ConfigOption and closes by hiding, not closing. When it loads, it adds its native window
 * handle to the shared registry in Setup.Instance.ContextWindowsRegistry.MyWindows.
 */
using ZaldaRo.Word.Config;
using ZaldaRo.WindowsKeyMapper;
using System;
using System.Windows;

namespace ZaldaRo.Lipika.GUI
{

    public partial class AboutWindow : Window
    {
        ConfigOption _config;
        public AboutWindow(ConfigOption option)
        {

            _config = option;
            InitializeComponent();
        }

        private void UpdateButton_Click(object sender, RoutedEventArgs e)
        {
        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {

            // Hide leaves the window object alive, so the same instance can be shown again.
            Hide();
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            Hide();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // The native handle exists by the time Loaded fires. Any exception here is logged
                // rather than rethrown, so the window still opens.
                var hwnd = (uint)new System.Windows.Interop.WindowInteropHelper(this).Handle;
                Setup.Instance.ContextWindowsRegistry.MyWindows.Add(hwnd);
            }
            catch (Exception ex)
            {
                XZen.Core.Diagnostic.Console.WriteError(ex, true);
            }
        }
    }
}

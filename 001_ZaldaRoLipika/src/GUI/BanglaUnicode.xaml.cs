/*
 * Shows a window of buttons, one for each character in a fixed Unicode range, and sends the
 * clicked character to another window. On load it records its own native handle and registers it.
 * It then takes the current context window as its target and fills the list. Context change
 * notifications keep the target pointing at the latest window other than this one. A click either
 * sends the character to the target through the current context window's event hub, or, when there
 * is no target, stores it in SelectedKey and may close the window.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Interop;
using ZaldaRo.Lipika.Controller;
using ZaldaRo.Lipika.Models;
using ZaldaRo.WindowsKeyMapper.Controller;
using ZaldaRo.WindowsKeyMapper.Models;
using ZaldaRo.WindowsKeyMapper.Nodes;
using XZen.Core.Diagnostic;
using Console = XZen.Core.Diagnostic.Console;

namespace ZaldaRo.Lipika.GUI
{
    /// <summary>
    /// Interaction logic for BanglaUnicode.xaml
    /// </summary>
    public partial class BanglaUnicode : Window
    {
        /// <summary>
        /// Must be assigned before a key is clicked: ButtonKey_Click uses it without a null check,
        /// and the resulting exception is only logged, while Window_Loaded tolerates null.
        /// </summary>
        public ContextManager ContextManager { get; set; }
        /// <summary>
        /// Zero means no target window; ButtonKey_Click then keeps the character in SelectedKey
        /// instead of sending it.
        /// </summary>
        public uint TargetWindowHandle { get; set; } = 0;
        /// <summary>
        /// Stays zero until Window_Loaded reads this window's native handle.
        /// </summary>
        public uint MyHandle { get; set; } = 0;
        public WindowsKeyMapper.Models.UnicodeInfo SelectedKey { get; set; }

        public BanglaUnicode()
        {
            InitializeComponent();
        }

        ~BanglaUnicode()
        {
        }

        public void OnWindowContextChanged(object sender, WindowContext context)
        {
            try
            {
                // Skipping this window's own handle stops focus on the picker from replacing the
                // target, so the target stays the last other window reported.
                if (context.WindowHandle != MyHandle)
                {
                    TargetWindowHandle = context.WindowHandle;
                }
            }
            catch (Exception ex)
            {
                Console.WriteError(ex, true);
            }
        }

        private void btnFill_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var items = FillBangla();
                lstChar.ItemsSource = items;
            }
            catch (Exception ex)
            {
                Console.WriteError(ex, true);
            }
        }

        private void ButtonKey_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Without an available context nothing is recorded or sent.
                if (!ContextManager.IsWindowsContextAvailable())
                    return;

                var btn = (Button)e.Source;
                if (btn != null)
                {
                    // The button's DataContext must be a UnicodeInfo; any other type makes the
                    // cast throw, and the catch below logs it.
                    var char2send = (UnicodeInfo)btn.DataContext;
                    SelectedKey = char2send;
                    // With no target the window acts as a picker: the choice stays in SelectedKey,
                    // and if close-on-click is checked the window hides, setting DialogResult only
                    // when shown modally because WPF throws if it is set on a non-modal window.
                    if (this.TargetWindowHandle == 0)
                    {
                        if (chkCloseOnClick.IsChecked ?? false)
                        {
                            if (this.IsModal())
                            {
                                this.DialogResult = true;
                            }
                            this.Hide();
                        }
                    }
                    else
                    {
                        // Space is used as the triggering key and the target handle is attached;
                        // the chosen character becomes the translated word, and nothing is sent
                        // when the current context window is null.
                        var virtualKey = new VirtualKeyArgs
                        {
                            Key = System.Windows.Forms.Keys.Space,
                            WindowHandle = this.TargetWindowHandle,
                        };

                        var translatedKey = new TranslatedKey(virtualKey)
                        {
                            TargetWindow = this.TargetWindowHandle,
                        };
                        translatedKey.AddTranslatedWord(char2send.Character);
                        ContextManager.CurrentContextWindow?.EventHub.ConsumeTranslation(translatedKey);
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteError(ex, true);
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // The native handle exists once the window has loaded, so it is read here rather
                // than in the constructor.
                MyHandle = (uint)new WindowInteropHelper(this).Handle;
                Setup.Instance.ContextWindowsRegistry.MyWindows.Add(MyHandle);
                if (ContextManager != null)
                {
                    if (ContextManager.CurrentContextWindow != null)
                    {
                        TargetWindowHandle = ContextManager.CurrentContextWindow.WindowHandle;
                    }
                }
                // Reuses the fill button's handler so the list is populated as soon as the window
                // loads.
                btnFill_Click(sender, e);
            }
            catch (Exception ex)
            {
                Console.WriteError(ex, true);
            }
        }

        private List<WindowsKeyMapper.Models.UnicodeInfo> FillBangla()
        {
            List<WindowsKeyMapper.Models.UnicodeInfo> items = new List<WindowsKeyMapper.Models.UnicodeInfo>();

            string startch = "ঀ";
            string endch = "৾";
            // Only the first char of each string is used, and the loop includes both ends, so
            // every UTF-16 code unit between them gets exactly one entry.
            int startint = startch[0];
            int endint = endch[0];

            for (int i = startint; i <= endint; i++)
            {
                char c = (char)i;
                items.Add(new WindowsKeyMapper.Models.UnicodeInfo
                {
                    Character = c.ToString(),
                    Name = "char_" + c.ToString(),
                    IntValue = i,
                    HexaValue = i.ToString("X4")
                });
            }
            return items;
        }
    }
}

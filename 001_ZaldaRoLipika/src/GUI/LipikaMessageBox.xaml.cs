/*
 * Shows a given message in a modal window. The static Show builds the box with the text, fills its
 * notepad and waits in ShowDialog until OK or Close hides it. On load the window records its own
 * handle in the shared registry and fills the notepad again.
 */
using System;
using System.Windows;
using System.Windows.Interop;
using Console = XZen.Core.Diagnostic.Console;

namespace ZaldaRo.Lipika.GUI
{
    /// <summary>
    /// Interaction logic for LipikaMessageBox.xaml
    /// </summary>
    public partial class LipikaMessageBox : Window
    {
        /// <summary>
        /// Only the string constructor sets this; the parameterless one leaves it null.
        /// </summary>
        private string _message;

        public LipikaMessageBox()
        {
            InitializeComponent();
        }

        public LipikaMessageBox(string message)
        {
            this._message = message;
            InitializeComponent();
        }

        public void SetMessage()
        {
            // Clearing first lets this run twice without duplicating text: Show calls it before
            // display, and Window_Loaded calls it again.
            txtNotepad.Document.Blocks.Clear();
            txtNotepad.AppendTextThreadSafe(_message);
        }

        public static void Show(string message)
        {
            try
            {
                LipikaMessageBox inputBox = new LipikaMessageBox(message);                
                inputBox.SetMessage();
                // Waits here until OK or Close hides the window. Any exception from building or
                // showing the box is logged, not rethrown.
                inputBox.ShowDialog();
            }
            catch (Exception ex)
            {
                Console.WriteError(ex, true);
            }
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            this.Hide();
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Hide();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                IntPtr hwnd = new WindowInteropHelper(this).Handle;
                // The handle is narrowed with ToInt32, then cast to uint for MyWindows.
                uint ownHandle = (uint)hwnd.ToInt32();
                Setup.Instance.ContextWindowsRegistry.MyWindows.Add(ownHandle);
                SetMessage();
            }
            catch (Exception ex)
            {
                Console.WriteError(ex, true);
            }
        }
    }
}

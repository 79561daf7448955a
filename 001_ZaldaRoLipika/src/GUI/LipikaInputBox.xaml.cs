/*
 * A modal dialog where the user types text and picks a language. On load it records its own window
 * handle in the shared registry. On OK it copies the notepad text into InputString and ends with a
 * true result.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using Console = XZen.Core.Diagnostic.Console;

namespace ZaldaRo.Lipika.GUI
{
    /// <summary>
    /// Interaction logic for LipikaInputBox.xaml
    /// </summary>
    public partial class LipikaInputBox : Window
    {
        /// <summary>
        /// Stays unset until OK succeeds and then holds the notepad text, which SelectedText also
        /// returns.
        /// </summary>
        public string InputString { get; set; }
        public string SelectedText => InputString;
        /// <summary>
        /// Lowercases the combo text, so "English" comes back as "english".
        /// </summary>
        public string SelectedLanguage => cmbLanguage.Text.ToLower();        

        public LipikaInputBox()
        {
            InitializeComponent();
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.InputString = txtNotepad.GetText();
                // The text is read before DialogResult is set. If reading throws, the error is
                // logged and the dialog stays open.
                this.DialogResult = true;
                this.Hide();
            }
            catch (Exception ex)
            {
                Console.WriteError(ex, true);
            }
        }   

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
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
            }
            catch (Exception ex)
            {
                Console.WriteError(ex, true);
            }
        }
    }
}

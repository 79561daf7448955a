/*
 * Dialog that returns hotkeys for the main and suggest windows. Saving always sets them to F6 and
 * F8, then reports true and hides the window.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;

namespace ZaldaRo.Lipika.GUI
{
    /// <summary>
    /// Interaction logic for SettingWindow.xaml
    /// </summary>
    public partial class SettingWindow : Window
    {
        /// <summary>
        /// Keys is the Windows Forms key enum, imported alongside WPF.
        /// </summary>
        public Keys MainWindowHotKey { get; set; }

        public Keys SuggestWindowHotKey { get; set; }
        public SettingWindow()
        {
            InitializeComponent();
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            MainWindowHotKey = Keys.F6;
            SuggestWindowHotKey =  Keys.F8;
            this.DialogResult = true;
            this.Hide();

        }
    }
}

/*
 * Hosts a notepad control from its XAML and lets callers read the notepad's current text through
 * GetText.
 */
using System.Windows.Controls;


namespace ZaldaRo.Lipika.GUI.Controls
{
    /// <summary>
    /// Interaction logic for EditControl.xaml
    /// </summary>
    public partial class EditControl : UserControl
    {
        public EditControl()
        {
            InitializeComponent();
        }

        public string GetText()
        {
           return  this.txtNotepad.GetText();
        }
    }
}

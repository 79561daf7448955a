/*
 * Decodes HTML character entities from the source box into plain text in the target box on click;
 * for example, "&amp;" becomes "&".
 */
using System.Net;
using System.Windows;

namespace ZaldaRo.Lipika.GUI
{
    /// <summary>
    /// Interaction logic for UTFText.xaml
    /// </summary>
    public partial class UTFText : Window
    {
        public UTFText()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.targetText.Text = WebUtility.HtmlDecode(this.sourceText.Text); 
        }
    }
}

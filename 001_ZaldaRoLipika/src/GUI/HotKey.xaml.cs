using System.Windows;
using System.Windows.Controls;

namespace ZaldaRo.Lipika.GUI
{
    /// <summary>
    /// Interaction logic for HotKey.xaml
    /// </summary>
    public partial class HotKey : Window
    {
        /// <summary>
        /// Only loads the XAML, which holds an empty grid.
        /// </summary>
        public HotKey()
        {
            InitializeComponent();
        }
    }
}

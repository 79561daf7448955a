/*
 * Dialog for editing a poetry build configuration. Set copies a model into the controls. OK reads
 * the controls back into Config, which is a new instance by default, and sets DialogResult to
 * true. Cancel sets it to false and leaves Config untouched, and both buttons hide the window
 * instead of closing it.
 */
using ZaldaRo.ML.Builder;
using ZaldaRo.Data;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace ZaldaRo.Lipika.GUI
{
    /// <summary>
    /// Interaction logic for TextOption.xaml
    /// </summary>
    public partial class TextOption : Window
    {
        public PoetryBuildConfig Config
        {
            get;
            set;
        } = new PoetryBuildConfig();
        public TextOption()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Only fills the controls and does not replace Config, so OK writes into the existing
        /// Config object, not into the model passed here.
        /// </summary>
        public void Set(PoetryBuildConfig model)
        {
            this.txtAksharCount.Text = model.AksharCount.ToString();
            this.txtLineCount.Text = model.LineCount.ToString();
            this.cmbRhymeScheme.SelectedValue = model.RhymeSheme;
            this.txtSeedText.Text = model.SeedText;
            this.chkOddEven.IsChecked = model.OddEvenEnabled;
            this.txtBrittoScheme.Text = model.BrittoScheme;

        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            this.Config.AksharCount = this.txtAksharCount.Text.ToInt();
            this.Config.LineCount = this.txtLineCount.Text.ToInt();
            this.Config.RhymeSheme = this.cmbRhymeScheme.SelectionBoxItem.ToString();
            this.Config.SeedText = this.txtSeedText.Text;
            // A checkbox in the indeterminate (null) state is stored as false.
            this.Config.OddEvenEnabled = this.chkOddEven.IsChecked.GetValueOrDefault();
            this.Config.BrittoScheme = this.txtBrittoScheme.Text;
            this.DialogResult = true;
            this.Hide();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Hide();
        }

        /// <summary>
        /// An empty seed box gets the default SeedText of a freshly built configuration.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrEmpty(this.txtSeedText.Text))
            {
                this.txtSeedText.Text = new  PoetryBuildConfig().SeedText;

            }
        }
    }
}

/*
 * Shows a word, looks up rhyming words for it through an assigned IWordManager, and lets the user
 * pick one from the results. The rhyme button prints to txtConsole every match whose rank reaches
 * the slider value. Single clicks and key presses in that box record the word at the caret in
 * SelectedWord. A double click then reports a true dialog result, so the caller can read
 * SelectedWord.
 */
using ZaldaRo.Data;
using ZaldaRo.ML.Data;
using System;
using System.Windows;
using System.Windows.Input;
using KeyEventArgs = System.Windows.Input.KeyEventArgs;

namespace ZaldaRo.Lipika.GUI
{
	/// <summary>
	/// Interaction logic for contextwindow.xaml
	/// </summary>
	public partial class ContextWindow : Window
	{
		
		/// <summary>
		/// The word goes straight into txtWord, and GivenWord reads it back from the text box, so
		/// edits by the user change it.
		/// </summary>
		public ContextWindow(string word)
		{
			this.InitializeComponent();
			GivenWord = word;
		}

		private IWordManager wordManager;
		private string selectedWord;


		public string GivenWord
		{
			get { return this.txtWord.Text; }
			set{  this.txtWord.Text = value; }
		}
		public string SelectedWord
		{
			get { return this.selectedWord; }
			set { this.selectedWord = value; }
		}
		/// <summary>
		/// Must be assigned before the rhyme button is used; until then the field is null, and the
		/// call on it fails inside the try block and is reported in the console.
		/// </summary>
		public IWordManager Manager
		{
			get => this.wordManager;
			set => this.wordManager = value;
		}




		private void btnRhymerAll_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				this.txtConsole.Document.Blocks.Clear();
				this.txtConsole.AppendTextThreadSafe("Started search rhyming words");
                int size = this.txtSize.Text.ToInt();
                int rank = (int)this.slideRank.Value;
                string word = this.txtWord.Text;
				bool spaceIncluded = this.chkSpaceIncluded.IsChecked.GetValueOrDefault();
                this.txtConsole.AppendTextThreadSafe(Environment.NewLine);
                // Only one size is passed. Results are filtered below: with the slider at 3, a
                // rhyme of rank 2 is skipped and one of rank 5 prints as word =>5.
                var rhymes = wordManager.GetRhymingWords(word, new int[1] { size });

				foreach (var rhyme in rhymes)
				{
					if (rhyme.Rank >= rank)
						this.txtConsole.AppendTextThreadSafe(Environment.NewLine + rhyme.Word + " =>" + rhyme.Rank);

				}
			}
			catch( Exception ex)
			{
                this.txtConsole.AppendTextThreadSafe(Environment.NewLine);
                this.txtConsole.AppendTextThreadSafe($"Error in searching rhyming words:" + ex.Message);
			}
			finally
			{
				// The finally block writes the end marker after both success and error.
				this.txtConsole.AppendTextThreadSafe(Environment.NewLine);
				this.txtConsole.AppendTextThreadSafe("Ended search rhyming words");


			}
		}

		private void txtConsole_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			if (!string.IsNullOrEmpty(this.SelectedWord))
			{
				this.DialogResult = true;
				this.Hide();
			}
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{

		}

		private void txtConsole_KeyUp(object sender, KeyEventArgs e)
		{
			this.selectedWord = this.txtConsole.GetCurrentWord();
        }

		private void txtConsole_SelectionChanged(object sender, RoutedEventArgs e)
		{
			
		}

		private void txtConsole_MouseUp(object sender, MouseButtonEventArgs e)
		{
			// The second click of a double click is skipped so it does not replace the word
			// recorded by the first click before the double-click handler reads it.
			if(e.ClickCount < 2)
			{
                this.selectedWord = this.txtConsole.GetCurrentWord();
            }
		}

        private void slideRank_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {

        }
    }
}

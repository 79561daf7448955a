/*
 * Looks up words through a word manager and lets the user pick one from the output console. It can
 * list rhyming candidates, test whether two words rhyme, or list prefix matches. Manager is never
 * assigned in this class, so the caller must set it before searching; otherwise the handler's
 * catch reports the error in the console. Each search handler writes start and end markers around
 * its results in txtConsole. Clicking or typing in the console copies the word at the caret into
 * txtWith, which SelectedWord returns, and a double click with a word chosen sets DialogResult to
 * true.
 */
using ZaldaRo.Data;
using ZaldaRo.ML.Data;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using XZen.Blogger.Models;

namespace ZaldaRo.Lipika.GUI
{
    /// <summary>
    /// Interaction logic for Search.xaml
    /// </summary>
    public partial class Search : Window
    {

        /// <summary>
        /// Backing field of Manager. The prefix search reads this field directly, while the rhyme
        /// handlers go through Manager, which is the same object.
        /// </summary>
        IWordManager wordManager;

        public Search()
        {
            InitializeComponent();
        }

        /// <summary>
        /// InitializeComponent must run first because GivenWord writes straight into txtWord.
        /// </summary>
        public Search(string word)
        {
            InitializeComponent();
            this.GivenWord = word;
        }

        /// <summary>
        /// Stores no value of its own: reads and writes the text box.
        /// </summary>
        public string GivenWord { get { return this.txtWord.Text; } set { this.txtWord.Text = value; } }

        public string SelectedWord { get { return this.txtWith.Text; } }

        public IWordManager Manager { get => wordManager; set => wordManager = value; }

        /// <summary>
        /// Clears the console, then asks for rhyming words of the entered word with a single size
        /// taken from txtSize. It lists only words whose Rank is at least txtRank. Example: with
        /// rank 3, a word ranked 2 is skipped and one ranked 3 is shown as "word =&gt;3". The
        /// finally block appends the end marker even after an error.
        /// </summary>
        private void btnRhymerAll_Click(object sender, RoutedEventArgs e)
        {

            try
            {
                this.txtConsole.Document.Blocks.Clear();
                this.txtConsole.AppendTextThreadSafe(Environment.NewLine);
                this.txtConsole.AppendTextThreadSafe("Started search rhyming words");
                string position = this.cmbPosition.SelectionBoxItem.ToString();
                int size = this.txtSize.Text.ToInt();
                int rank = this.txtRank.Text.ToInt();

                string word = this.txtWord.Text;
                string wordWith = this.txtWith.Text;
                this.txtConsole.AppendTextThreadSafe(Environment.NewLine);




                // Sizes are passed as an array; this handler always sends exactly one.
                List<LikeWord> list = this.Manager.GetRhymingWords(word, new int[] { size });
                foreach (var w in list)
                {
                    if (w.Rank >= rank)
                    {
                        this.txtConsole.AppendTextThreadSafe(Environment.NewLine + w.Word + " =>" + w.Rank.ToString());

                    }
                }
            }
            catch (Exception ex)
            {
                this.txtConsole.AppendTextThreadSafe(Environment.NewLine);
                this.txtConsole.AppendTextThreadSafe("Error in searching rhyming words:" + ex.Message);
            }
            finally
            {
                this.txtConsole.AppendTextThreadSafe(Environment.NewLine);
                this.txtConsole.AppendTextThreadSafe("Ended search rhyming words");
            }
        }

        /// <summary>
        /// Unlike the list search, this handler keeps earlier console output. It tests the entered
        /// word against txtWith: a rank above zero counts as a match, and zero or below is reported
        /// as not found. The rank is printed in both cases.
        /// </summary>
        private void btnRhyme_Click(object sender, RoutedEventArgs e)
        {

            try
            {
                this.txtConsole.AppendTextThreadSafe(Environment.NewLine);
                this.txtConsole.AppendTextThreadSafe("Started search rhyming words");
                string position = this.cmbPosition.SelectionBoxItem.ToString();
                int size = this.txtSize.Text.ToInt();
                int rank = this.txtRank.Text.ToInt();

                string word = this.txtWord.Text;
                string wordWith = this.txtWith.Text;
                this.txtConsole.AppendTextThreadSafe(Environment.NewLine);
                var rhymeRank = this.Manager.TestRhymingWords(word, wordWith);
                if (rhymeRank > 0)
                {
                    this.txtConsole.AppendTextThreadSafe(Environment.NewLine + " Match Found:" + word + " ranks [" + rhymeRank + "] with " + wordWith);
                    this.txtConsole.AppendTextThreadSafe(Environment.NewLine);
                }
                else
                {
                    this.txtConsole.AppendTextThreadSafe(Environment.NewLine + " Match not Found:" + word + " ranks [" + rhymeRank + "] with " + wordWith);
                    this.txtConsole.AppendTextThreadSafe(Environment.NewLine);
                }
            }
            catch (Exception ex)
            {
                this.txtConsole.AppendTextThreadSafe(Environment.NewLine);
                this.txtConsole.AppendTextThreadSafe("Error in searching rhyming words:" + ex.Message);
            }
            finally
            {
                this.txtConsole.AppendTextThreadSafe(Environment.NewLine);
                this.txtConsole.AppendTextThreadSafe("Ended search rhyming words");
            }
        }

        /// <summary>
        /// Runs a lookup only when the position combo shows "prefix", asking for up to 100 words.
        /// Any other selection prints just the start and end markers.
        /// </summary>
        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {

            try
            {
                this.txtConsole.AppendTextThreadSafe(Environment.NewLine + "Started search prefix words");
                string position = this.cmbPosition.SelectionBoxItem.ToString();
                int size = this.txtSize.Text.ToInt();
                string word = this.txtWord.Text;

                if (position == "prefix")
                {
                    List<LikeWord> list = this.wordManager.GetWordByPrefix(word, 100);
                    foreach (var w in list)
                    {
                        this.txtConsole.AppendTextThreadSafe(Environment.NewLine + w.Word);
                    }
                }
            }
            catch (Exception ex)
            {
                this.txtConsole.AppendTextThreadSafe(Environment.NewLine + "Error in searching prefix words:" + ex.Message);
            }
            finally
            {
                this.txtConsole.AppendTextThreadSafe(Environment.NewLine + "Ended search prefix words");
            }
        }

        /// <summary>
        /// Accepting needs a non-empty txtWith; otherwise the double click does nothing.
        /// </summary>
        private void txtConsole_MouseDoubleClick(object? sender, MouseButtonEventArgs e)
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

        /// <summary>
        /// Keeps txtWith in step with the word at the caret as the user moves with the keyboard.
        /// </summary>
        private void txtConsole_KeyUp(object sender, KeyEventArgs e)
        {
            string currentword = this.txtConsole.GetCurrentWord();
            this.txtWith.Text = currentword;
        }

        private void txtConsole_SelectionChanged(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// The second MouseUp of a double click has ClickCount 2 and is skipped here. This leaves
        /// txtWith as the first click set it when the double-click handler accepts it.
        /// </summary>
        private void txtConsole_MouseUp(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount < 2)
            {
                string currentword = this.txtConsole.GetCurrentWord();
                this.txtWith.Text = currentword;
            }
        }
    }
}

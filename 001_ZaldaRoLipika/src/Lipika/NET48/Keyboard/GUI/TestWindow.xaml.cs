/*
 * A manual test window for the shared word manager's Bengali spelling features. Each button runs a
 * fixed Bengali word through the manager. For each word it gets back, it checks whether that word
 * is a key of the manager's Akadamy collection, writes a line to the diagnostic console and
 * appends "Correct" or "InCorrect" to the output text box.
 */
using XZen.Core;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ZaldaRo.Lipika;
using ZaldaRo.ML.Data;

namespace Lipika.NET48.Keyboard.GUI
{
    public partial class TestWindow : Window
    {
        public TestWindow()
        {
            InitializeComponent();
        }


        /// <summary>
        /// This handler does not clear txtOutput first, so repeated clicks keep appending below
        /// earlier results.
        /// </summary>
        private void btnWordTest_Click(object sender, RoutedEventArgs e)
        {
            string bengali = "বানলা";
            // The cast throws InvalidCastException if the shared instance's WordManager is not a
            // WordManager.
            WordManager wordManager = (WordManager)Setup.Instance.WordManager;
            Dictionary<string, int> words = wordManager.GetSpellCombinationWords(bengali, 1);
            foreach (var word in words)
            {
                string correct = wordManager.Akadamy.Keys.Contains(word.Key) ? "Correct" : "InCorrect";

                XZen.Core.Diagnostic.Console.WriteLine(bengali + " => " + word.Key + " ||  " + correct);
                // Only the verdict goes to the text box; the candidate word itself appears only in
                // the console line.
                txtOutput.Text += System.Environment.NewLine + correct;
            }
        }
        private void btnWordTestSuggest_Click(object sender, RoutedEventArgs e)
        {
            txtOutput.Text = "";
            string bengali = "সিদুর";
            WordManager wordManager = (WordManager)Setup.Instance.WordManager;
            Dictionary<string, int> words = wordManager.GetSpellCombinationWords(bengali, 1);

            List<XZen.Blogger.Models.LikeWord> suggestedWords = wordManager.GetSpellSuggestion(bengali, 50, 6);
            foreach (var word in suggestedWords)
            {
                string correct = wordManager.Akadamy.Keys.Contains(word.Word) ? "Correct" : "InCorrect";
                XZen.Core.Diagnostic.Console.WriteLine(word.Word + " => " + word.Rank + " ||  " + correct);
                txtOutput.Text += System.Environment.NewLine + correct;
            }
        }
    }
}

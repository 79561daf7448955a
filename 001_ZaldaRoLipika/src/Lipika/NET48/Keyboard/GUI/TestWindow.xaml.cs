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


        private void btnWordTest_Click(object sender, RoutedEventArgs e)
        {
            string Bengali = "বানলা";
            // Direct cast throws if the registered word manager is not a WordManager.
            WordManager wordManager = (WordManager)Setup.Instance.WordManager;
            Dictionary<string, int> words = wordManager.GetSpellCombinationWords(Bengali, 1);
            foreach (var Word in words)
            {
                string correct = wordManager.Akadamy.Keys.Contains(Word.Key) ? "Correct" : "InCorrect";

                XZen.Core.Diagnostic.Console.WriteLine(Bengali + " => " + Word.Key + " ||  " + correct);
                // Appends without clearing, so repeated clicks pile up results. The box gets only
                // the verdict, while the console line also carries the word.
                txtOutput.Text += System.Environment.NewLine + correct;
            }
        }
        private void btnWordTestSuggest_Click(object sender, RoutedEventArgs e)
        {
            // Cleared first, unlike the Test button, so the box holds only this run's verdicts.
            txtOutput.Text = "";
            string Bengali = "সিদুর";
            WordManager wordManager = (WordManager)Setup.Instance.WordManager;
            Dictionary<string, int> words = wordManager.GetSpellCombinationWords(Bengali, 1);

            List<XZen.Blogger.Models.LikeWord> suggestedWords = wordManager.GetSpellSuggestion(Bengali, 50, 6);
            foreach (var Word in suggestedWords)
            {
                string correct = wordManager.Akadamy.Keys.Contains(Word.Word) ? "Correct" : "InCorrect";
                XZen.Core.Diagnostic.Console.WriteLine(Word.Word + " => " + Word.Rank + " ||  " + correct);
                txtOutput.Text += System.Environment.NewLine + correct;
            }
        }
    }
}

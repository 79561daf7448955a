/*
 * Tester has no members beyond an empty constructor. SpellCheckerConsoleInterface2 trains a Prano
 * spell checker on the keys of manager.Akadamy, checks one fixed sample word, and writes the
 * outcome to Console.
 */
namespace ZaldaRo.Lipika.Models
{
    using ZaldaRo.ML.Data;
    using QuadeTia.Core.Collection;
    using System.Linq;
    using QuadeTia.Core.Diagnostic;
    using ZaldaRo.ML.Data.Utils;
    using ZaldaRo.Lipika.Properties;

    ///<summary>
    ///A mixed class for experiment and test purposes only
    ///</summary>

    internal class Tester
    {
        public Tester()
        {
        }
    }
 
    class SpellCheckerConsoleInterface2
    {
        internal SpellCheckerConsoleInterface2() {
        }

        internal void startConsole(ZaldaRo.ML.Data.WordManager manager)
        {
            var spellChecker = new TweakedPeterNorvigSpellChecker(Language.Prano);

            spellChecker.CurrentLang = Language.Prano;
            // The words to train on are the keys of Akadamy, not its values.
            var source = manager.Akadamy.Keys.ToList();
            spellChecker.trainFromWordListWordManager(Language.Prano, source);
            var data= "প্রকাসিত";
            // correct returns a candidate word list and reports through isCorrect. The list is
            // printed only when the word is judged incorrect.
            var wordListLv1 =spellChecker.correct(data, out var isCorrect);

            
            if(isCorrect)
            {
                Console.WriteLine("Word is Correct!");
            }
            else
                Console.WriteLine("Correct word: " + TweakedPeterNorvigSpellChecker.wordListToString(wordListLv1));
           
        }
    }
}

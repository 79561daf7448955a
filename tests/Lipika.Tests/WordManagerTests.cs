/*
 * Tests a WordManager built over a small store of Bengali text, which is used to look up
 * neighbouring words, rhymes, akshara splits, suggestions, prefix and suffix searches, and spell
 * checks. CreateStore writes one text file and one speller list into a temporary workspace and
 * opens it through NativeFactoryManager. xUnit makes a new test class instance for each test, so
 * every test gets a fresh store.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xunit;
using ZaldaRo.ML.Data;

namespace Lipika.Tests
{
    public class WordManagerTests
    {
        public const string Text = "আমি গান গাই। আমি গান শুনি। তুমি ভাত খাও। নদী জলে আলো ভাসে। বাতাসে সুর ভাসে। ঘাসে শিশির হাসে। স্বপ্ন ক্ষুদ্র।";

        private readonly WordManager manager;

        public WordManagerTests()
        {
            // Each speller line holds a word with an optional tab and gloss; a line without a tab,
            // such as সিঁদুর, gets an empty gloss.
            this.manager = CreateStore(Text, "নদী\tতটিনী\nসিঁদুর\nবাংলা\tবঙ্গভাষা\n");
        }

        /// <summary>
        /// Writes a store under a new temporary folder and opens it as the app does.
        /// </summary>
        public static WordManager CreateStore(string text, string speller = "")
        {
            string root = Path.Combine(Path.GetTempPath(), "lipika-" + Guid.NewGuid());
            Directory.CreateDirectory(Path.Combine(root, "ws", "_doc", "texts"));
            Directory.CreateDirectory(Path.Combine(root, "ws", "_repo"));
            File.WriteAllText(Path.Combine(root, "ws", "_doc", "texts", "a.txt"), text);
            File.WriteAllText(Path.Combine(root, "ws", "_repo", "words.txt"), speller);
            var manager = (WordManager)new NativeFactoryManager().CreateWordManager(root, "ws");
            // The speller is loaded as its own step; the Akadamy and spell lookups below depend on
            // it.
            manager.ReadSpeller();
            return manager;
        }

        [Fact]
        public void NextAndPreviousWordsAreCountedNeighboursInASentence()
        {
            var next = manager.NextWord("আমি", 5).ToList();
            Assert.Equal("গান", next[0].Word);
            // "আমি গান" occurs twice in the text, so the rank counts pairs: 2.
            Assert.Equal(2, next[0].Rank);
            Assert.Equal(new[] { "আমি" }, manager.PreviousWord("গান", 5).Select(x => x.Word));
            // The sentence ends at the danda, so "গাই" has no next word.
            Assert.Empty(manager.NextWord("গাই", 5));
            Assert.Empty(manager.NextWord("অজানা", 5));
            // A null word gives an empty result and does not throw.
            Assert.Empty(manager.PreviousWord(null, 5));
        }

        [Fact]
        public void RhymeRankIsTheCommonEnding()
        {
            // The rank is the length of the shared ending: ভাসে and হাসে share the last three
            // characters া, স and ে, which gives 3, while গান and ভাত differ in their last
            // character, which gives 0.
            Assert.Equal(3, manager.TestRhymingWords("ভাসে", "হাসে"));
            Assert.Equal(0, manager.TestRhymingWords("গান", "ভাত"));

            var rhymes = manager.GetRhymingWords("ভাসে", new[] { 1, 2, 3 });
            // All three tie at rank 3, so they are sorted ordinally before comparing.
            Assert.Equal(new[] { "ঘাসে", "বাতাসে", "হাসে" }, rhymes.Take(3).Select(x => x.Word).Order(StringComparer.Ordinal));
            Assert.DoesNotContain(rhymes, x => x.Word == "ভাসে" || x.Rank == 0);
            // বাতাসে has three aksharas, so a size filter of two leaves it out.
            Assert.DoesNotContain(manager.GetRhymingWords("ভাসে", new[] { 2 }), x => x.Word == "বাতাসে");
            Assert.Empty(manager.GetRhymingWords("অজানা", new[] { 1, 2, 3 }));
        }

        [Fact]
        public void AksharasKeepConjunctsAndSignsTogether()
        {
            // A conjunct joined by a virama stays in one akshara, so স্বপ্ন splits into two.
            Assert.Equal(new[] { "স্ব", "প্ন" }, manager.GetSyllable("স্বপ্ন"));
            Assert.Equal(new[] { "ন", "দী", "র" }, manager.GetSyllable("নদীর"));
            Assert.Equal(2, manager.GetAksharCount("ক্ষুদ্র"));
            // The candrabindu and the vowel signs stay on their consonants: সিঁ, দু and র give 3.
            Assert.Equal(3, manager.GetAksharCount("সিঁদুর"));
            Assert.Equal(0, manager.GetAksharCount(""));
        }

        [Fact]
        public void SuggestionsAndPrefixSearch()
        {
            var suggestions = manager.GetWordSuggestion("নদি", 5, 1).ToList();
            // The misspelled "নদি" is matched to the speller entry নদী, and its gloss is returned
            // with it.
            Assert.Equal("নদী", suggestions.Single().Word);
            Assert.Equal("তটিনী", suggestions.Single().Gloss);
            Assert.Equal(new[] { "আমি", "আলো" }, manager.GetWordByPrefix("আ", 10).Select(x => x.Word));
        }

        [Fact]
        public async Task PrefixSuffixSizeSearchWithAndWithoutRhyme()
        {
            var plain = await manager.SearchWordsByPrefixSuffixSize(given: "", "", "সে", size: new[] { 2 }, take: 10);
            // বাতাসে also ends in সে but has three aksharas, so size 2 leaves it out. ভাসে occurs
            // twice but is listed once.
            Assert.Equal(new[] { "ভাসে", "ঘাসে", "হাসে" }, plain.Select(x => x.Word));

            var rhyme = await manager.SearchWordsByPrefixSuffixSizeRhyme("ভাসে", "", "", new[] { 2, 3 }, take: 10);
            // Results are ordered by rank. জলে shares only the final vowel sign ে with ভাসে, so it
            // ranks 1, and ভাসে itself is left out.
            Assert.Equal(new[] { "বাতাসে:3", "ঘাসে:3", "হাসে:3", "জলে:1" }, rhyme.Select(x => x.Word + ":" + x.Rank));
        }

        [Fact]
        public void AllWordsAndTheSpeller()
        {
            // The corpus has 18 distinct words after repeats are merged; speller-only words such
            // as বাংলা are not counted.
            Assert.Equal(18, manager.GetAllWords().Count());
            Assert.Equal("তটিনী", manager.Akadamy["নদী"]);
            Assert.Equal("", manager.Akadamy["সিঁদুর"]);

            Assert.Equal("সিঁদুর", manager.GetSpellSuggestion("সিদুর", 5, 2).First().Word);
            var combinations = manager.GetSpellCombinationWords("বানলা", 1);
            // The input maps to 0 and the generated variant বাংলা to 1. Of the generated keys,
            // only বাংলা is a speller word.
            Assert.Equal(0, combinations["বানলা"]);
            Assert.Equal(1, combinations["বাংলা"]);
            Assert.Equal(new[] { "বাংলা" }, combinations.Keys.Where(manager.Akadamy.ContainsKey));
        }

        [Fact]
        public void AStoreFolderThatDoesNotExistIsCreatedEmpty()
        {
            string root = Path.Combine(Path.GetTempPath(), "lipika-" + Guid.NewGuid());
            // With an empty workspace name, _doc and _repo are created straight under the root.
            IWordManager empty = new NativeFactoryManager().CreateWordManager(root, "");
            Assert.True(Directory.Exists(Path.Combine(root, "_doc")));
            Assert.True(Directory.Exists(Path.Combine(root, "_repo")));
            Assert.Empty(empty.GetAllWords());
        }
    }
}

/*
 * Builds poems with LocalKamolika over a small word store made from a fixed Bangla text and checks
 * each form's line count, akshar count per line and rhyme pairs. AssertForm is the shared check:
 * each line's akshar count is the sum over its space-separated words, and every pair of lines
 * sharing a scheme letter must score at least 2 on TestRhymingWords for their last words. The
 * store is static and built once for the class, while each test instance gets its own
 * LocalKamolika.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xunit;
using ZaldaRo.Indian;
using ZaldaRo.ML.Builder;
using ZaldaRo.ML.Data;
using ZaldaRo.ML.Poetry;

namespace Lipika.Tests
{
    public class PoetryTests
    {
        /// <summary>
        /// Seven rhyme families (সে, লে, রে, কে, নে, ায়, তে) and words of one akshar.
        /// </summary>
        private const string Text = "মেঘ ভাসে আর পাখি হাসে। সে আসে আর বসে। মাঠের ঘাসে বাতাসে দোলে। আলো জ্বলে আর নদী চলে। " +
            "সে কথা বলে আর জলে দোলে। মা কাজ করে আর ঘরে ফেরে। সে হাত ধরে আর মন ভরে। পাখি ডাকে আর মাঠে থাকে। " +
            "মা ছবি আঁকে আর তাকে রাখে। সে গান শোনে আর ধান বোনে। মনে মনে বনে বনে। সে যায় আর গান গায়। " +
            "মা চায় আর ভাত খায়। রাতে হাতে পাতে সাথে।";

        private static readonly IWordManager Store = WordManagerTests.CreateStore(Text);
        private readonly LocalKamolika kamolika = new LocalKamolika(Store);

        /// <summary>
        /// Every line has the akshar count, and every two lines of one rhyme letter rhyme by two.
        /// </summary>
        private static void AssertForm(Poem poem, string scheme, int aksharCount)
        {
            List<string> lines = poem.Lines.Select(x => x.Line).ToList();
            // The scheme passed here is already expanded to one letter per line, so its length is
            // the expected line count.
            Assert.Equal(scheme.Length, lines.Count);
            Assert.All(lines, x => Assert.Equal(aksharCount, x.Split(' ').Sum(Store.GetAksharCount)));
            for (int i = 0; i < lines.Count; i++)
            {
                for (int j = i + 1; j < lines.Count; j++)
                {
                    if (scheme[i] == scheme[j])
                    {
                        Assert.True(Store.TestRhymingWords(lines[i].Split(' ').Last(), lines[j].Split(' ').Last()) >= 2, lines[i] + " / " + lines[j]);
                    }
                }
            }
        }

        [Fact]
        public async Task PoemRepeatsItsRhymeScheme()
        {
            var poem = await kamolika.WritePoem(new PoetryBuildConfig { SeedText = "পাখি", RhymeSheme = "ABBA", LineCount = 8, AksharCount = 10 });
            // A four-letter scheme over eight lines repeats, so ABBA is checked as ABBAABBA; every
            // line also starts with the seed word.
            AssertForm(poem, "ABBAABBA", 10);
            Assert.All(poem.Lines, x => Assert.StartsWith("পাখি", x.Line));
        }

        [Fact]
        public async Task SonnetIsFourteenLinesAbabCdcdEfefGg()
        {
            // A sonnet keeps the form ABABCDCDEFEFGG; the default gives 14 akshar per line, and a
            // config of 24 changes only the line length.
            AssertForm(await kamolika.WriteSonnet("মেঘ"), "ABABCDCDEFEFGG", 14);
            AssertForm(await kamolika.WriteSonnet(new PoetryBuildConfig { LineCount = 14, AksharCount = 24 }), "ABABCDCDEFEFGG", 24);
        }

        [Fact]
        public async Task VillanelleRepeatsItsRefrains()
        {
            var poem = await kamolika.WriteVillanelle("নদী");
            // The nineteen lines use just two rhyme letters, and LineRhymeScheme holds the same
            // lines in order under keys 1 to 19.
            AssertForm(poem, "ABAABAABAABAABAABAA", 14);
            Assert.Equal(Enumerable.Range(1, 19), poem.LineRhymeScheme.Keys);
            string[] text = poem.LineRhymeScheme.Values.Select(x => x.TextLine).ToArray();
            Assert.Equal(poem.Lines.Select(x => x.Line), text);
            Assert.All(new[] { 6, 12, 18 }, x => Assert.Equal(text[0], text[x - 1]));
            Assert.All(new[] { 9, 15, 19 }, x => Assert.Equal(text[2], text[x - 1]));
            Assert.NotEqual(text[0], text[2]);
        }

        [Fact]
        public async Task TwoLinerRubaiAndTheBengaliDate()
        {
            // LineCount 3 yields three lines that all rhyme with each other, so this form takes
            // its length from LineCount.
            AssertForm(await kamolika.WriteTwoLiner(new PoetryBuildConfig { LineCount = 3, AksharCount = 22 }), "AAA", 22);
            AssertForm(await kamolika.WriteRubix(), "AABA", 14);
            // ToSafeDateString writes day, month and year in Bengali digits joined by hyphens.
            Assert.Equal("০৯-১২-২০২৬", Speaker.Bengali.ToSafeDateString(new DateTime(2026, 12, 9)));
        }

        [Fact]
        public async Task NextLineRhymesWithTheGivenLine()
        {
            // Both generated lines rhyme with each other, and the first one also ends in a word
            // rhyming with the last word of the given line.
            var poem = await kamolika.WriteNextLine(new PoetryBuildConfig { LineCount = 2, AksharCount = 8 }, "আমি দেখি মেঘ ভাসে");
            AssertForm(poem, "AA", 8);
            Assert.True(Store.TestRhymingWords("ভাসে", poem.Lines.First().Line.Split(' ').Last()) >= 2);
        }

        [Fact]
        public async Task OddEvenPairsAndUnknownSeeds()
        {
            // With OddEvenEnabled each even line rhymes with the odd line before it, so ABAB is
            // checked as AABB; seed words missing from the store still give non-empty lines.
            var config = new PoetryBuildConfig { SeedText = "অচেনা শব্দ", RhymeSheme = "ABAB", OddEvenEnabled = true, LineCount = 4, AksharCount = 12 };
            var poem = await kamolika.WritePoem(config);
            AssertForm(poem, "AABB", 12);
            Assert.All(poem.Lines, x => Assert.NotEmpty(x.Line));
            // The first and last lines end in different words, so the two rhyme pairs do not reuse
            // one ending.
            Assert.NotEqual(poem.Lines.First().Line.Split(' ').Last(), poem.Lines.Last().Line.Split(' ').Last());
        }

        [Fact]
        public async Task ProseFollowsTheLinksAndASmallStoreStillFillsItsLines()
        {
            // One chain of one-akshar words that never rhyme: a line of prose can only follow it.
            var chain = new LocalKamolika(WordManagerTests.CreateStore("ক খ গ ঘ ঙ চ ছ জ ঝ ঞ ক"));
            // The prose scheme needs no rhyme; from ক the chain gives five one-akshar words to
            // fill AksharCount 5, and every line repeats the same five.
            var prose = await chain.WritePoem(new PoetryBuildConfig { SeedText = "ক", RhymeSheme = "prose", LineCount = 6, AksharCount = 5 });
            Assert.All(prose.Lines, x => Assert.Equal("ক খ গ ঘ ঙ", x.Line));

            var rubai = await chain.WriteRubix();
            Assert.Equal(4, rubai.Lines.Count());
            // With no rhyming words the rubai still gives four lines, each of fourteen one-akshar
            // words, which is the default count of 14 akshar.
            Assert.All(rubai.Lines, x => Assert.Equal(14, x.Line.Split(' ').Length));
        }
    }
}

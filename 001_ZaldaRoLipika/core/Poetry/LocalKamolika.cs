using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using XZen.Blogger.Models;
using ZaldaRo.ML.Builder;
using ZaldaRo.ML.Data;

namespace ZaldaRo.ML.Poetry
{
    /// <summary>
    /// Writes poems from the words of a word manager: each line grows from a seed word along the
    /// next-word links to the configured akshar count and ends on a word picked from the rhyming
    /// words, so that the lines of one rhyme letter rhyme, by MinimumAntomil where the store allows.
    /// </summary>
    public class LocalKamolika
    {
        private const string SonnetScheme = "ABABCDCDEFEFGG";
        private const string VillanelleScheme = "ABAABAABAABAABAABAA";

        private readonly IWordManager manager;
        private readonly Random random = new Random();

        /// <summary>
        /// The akshar count of every known word, most frequent first; read on the first poem.
        /// </summary>
        private Dictionary<string, int> sizes;

        public LocalKamolika(IWordManager manager)
        {
            this.manager = manager;
        }

        public Task<Poem> WritePoem(PoetryBuildConfig config)
        {
            string scheme = config.RhymeSheme;
            if (config.OddEvenEnabled)
            {
                scheme = string.Concat(Enumerable.Range(0, config.LineCount).Select(x => (char)('A' + x / 2)));
            }
            else if (string.IsNullOrEmpty(scheme) || scheme.Equals("prose", StringComparison.OrdinalIgnoreCase))
            {
                scheme = null;
            }
            return Task.Run(() => this.Write(config, scheme, null));
        }

        public Task<Poem> WriteSonnet(string seed)
        {
            return this.WriteSonnet(new PoetryBuildConfig { SeedText = seed, LineCount = 14 });
        }

        public Task<Poem> WriteSonnet(PoetryBuildConfig config)
        {
            return Task.Run(() => this.Write(config, SonnetScheme, null));
        }

        /// <summary>
        /// Nineteen lines, ABA five times and ABAA; line 1 comes back as lines 6, 12 and 18, line 3
        /// as lines 9, 15 and 19.
        /// </summary>
        public async Task<Poem> WriteVillanelle(string seed)
        {
            Poem poem = await Task.Run(() => this.Write(new PoetryBuildConfig { SeedText = seed, LineCount = 19 }, VillanelleScheme, null));
            List<PlainTextLine> lines = poem.Lines.ToList();
            foreach (int i in new[] { 5, 11, 17 })
            {
                lines[i] = lines[0];
            }
            foreach (int i in new[] { 8, 14, 18 })
            {
                lines[i] = lines[2];
            }
            poem.Lines = lines;
            poem.LineRhymeScheme = Enumerable.Range(1, 19).ToDictionary(x => x, x => new RhymeLine { TextLine = lines[x - 1].Line });
            return poem;
        }

        /// <summary>
        /// config.LineCount lines that all rhyme.
        /// </summary>
        public Task<Poem> WriteTwoLiner(PoetryBuildConfig config)
        {
            return Task.Run(() => this.Write(config, "A", null));
        }

        /// <summary>
        /// A rubai: four lines, AABA.
        /// </summary>
        public Task<Poem> WriteRubix()
        {
            return Task.Run(() => this.Write(new PoetryBuildConfig { LineCount = 4 }, "AABA", null));
        }

        /// <summary>
        /// config.LineCount lines that rhyme with the last word of lastLine and grow from the
        /// words that follow it.
        /// </summary>
        public Task<Poem> WriteNextLine(PoetryBuildConfig config, string lastLine)
        {
            string last = Words(lastLine).LastOrDefault();
            PoetryBuildConfig next = config.Clone();
            if (last != null)
            {
                next.SeedText = string.Join(" ", this.manager.NextWord(last, 20).Select(x => x.Word));
            }
            return Task.Run(() => this.Write(next, "A", last));
        }

        private static IEnumerable<string> Words(string text)
        {
            return Regex.Matches(text ?? "", @"[\p{L}\p{M}]+").Select(x => x.Value);
        }

        /// <summary>
        /// Builds config.LineCount lines of config.AksharCount aksharas; scheme gives each line its
        /// rhyme letter (null: none), and rhymeWith, when given, is the word they all rhyme with.
        /// </summary>
        private Poem Write(PoetryBuildConfig config, string scheme, string rhymeWith)
        {
            this.sizes ??= this.manager.GetAllWords().ToDictionary(x => x.Word, x => this.manager.GetAksharCount(x.Word));
            int size = Math.Max(0, config.AksharCount);
            // reach[n]: n aksharas can be made of known words, so a word fits when the rest still can.
            List<int> lengths = this.sizes.Values.Where(x => x > 0).Distinct().ToList();
            bool[] reach = new bool[size + 1];
            reach[0] = true;
            for (int n = 1; n <= size; n++)
            {
                reach[n] = lengths.Any(x => x <= n && reach[n - x]);
            }
            bool fits(string word, int left) => this.sizes.TryGetValue(word, out int s) && s > 0 && s <= left && reach[left - s];

            List<string> seeds = Words(config.SeedText).Where(this.sizes.ContainsKey).ToList();
            Dictionary<char, List<string>> families = new Dictionary<char, List<string>>();
            Dictionary<char, int> uses = new Dictionary<char, int>();
            HashSet<string> used = new HashSet<string>();
            List<PlainTextLine> lines = new List<PlainTextLine>();
            for (int i = 0; i < config.LineCount; i++)
            {
                string end = null;
                if (scheme != null)
                {
                    char letter = scheme[i % scheme.Length];
                    if (!families.TryGetValue(letter, out List<string> family))
                    {
                        int needed = Enumerable.Range(0, config.LineCount).Count(x => scheme[x % scheme.Length] == letter);
                        families[letter] = family = this.Family(needed, size, rhymeWith, config.MinimumAntomil, used, fits);
                    }
                    uses[letter] = uses.GetValueOrDefault(letter) + 1;
                    end = family.Count > 0 ? family[(uses[letter] - 1) % family.Count] : null;
                }
                string start = seeds.Count > 0 ? seeds[i % seeds.Count] : null;
                List<string> words = this.Body(start, size - (end == null ? 0 : this.sizes[end]), fits);
                if (end != null)
                {
                    words.Add(end);
                }
                lines.Add(new PlainTextLine { Line = string.Join(" ", words) });
            }
            return new Poem { Lines = lines };
        }

        /// <summary>
        /// The line ends of one rhyme letter: a word and the words that rhyme with it by at least
        /// minimum, or by the best rank the store has. With an anchor, its rhymes only.
        /// </summary>
        private List<string> Family(int needed, int size, string anchor, int minimum, HashSet<string> used, Func<string, int, bool> fits)
        {
            int[] all = Enumerable.Range(1, size).ToArray();
            IEnumerable<string> anchors = anchor != null
                ? new[] { anchor }
                : this.sizes.Keys.Where(x => !used.Contains(x) && fits(x, size)).OrderBy(x => this.random.Next()).Take(50);
            List<string> best = new List<string>();
            int strongest = -1;
            foreach (string word in anchors)
            {
                List<LikeWord> partners = this.manager.GetRhymingWords(word, all).Where(x => !used.Contains(x.Word) && fits(x.Word, size)).ToList();
                List<string> strong = partners.Where(x => x.Rank >= minimum).Select(x => x.Word).ToList();
                if (strong.Count > strongest)
                {
                    strongest = strong.Count;
                    best = strong.Count > 0 ? strong : partners.Take(1).Select(x => x.Word).ToList();
                    if (anchor == null)
                    {
                        best.Insert(0, word);
                    }
                }
                if (strongest > 0 && best.Count >= needed)
                {
                    break;
                }
            }
            if (best.Count == 0 && anchor != null && fits(anchor, size))
            {
                best.Add(anchor);
            }
            used.UnionWith(best);
            return best;
        }

        /// <summary>
        /// Words from start along the next-word links that make target aksharas; a random known
        /// word that fits takes over where the links give none.
        /// </summary>
        private List<string> Body(string start, int target, Func<string, int, bool> fits)
        {
            List<string> words = new List<string>();
            int left = target;
            string word = start != null && fits(start, left) ? start : null;
            while (left > 0)
            {
                word ??= this.sizes.Keys.Where(x => fits(x, left)).OrderBy(x => this.random.Next()).FirstOrDefault()
                    ?? this.sizes.Keys.Where(x => this.sizes[x] > 0 && this.sizes[x] <= left).OrderBy(x => this.random.Next()).FirstOrDefault();
                if (word == null)
                {
                    break;
                }
                words.Add(word);
                left -= this.sizes[word];
                word = this.manager.NextWord(word, 20).Select(x => x.Word).Where(x => fits(x, left)).OrderBy(x => this.random.Next()).FirstOrDefault();
            }
            return words;
        }
    }
}

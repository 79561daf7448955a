/*
 * Builds in-memory tables from Bangla text: a count per word, and for each word how often every
 * other word directly followed or preceded it within a sentence. Learn fills these tables and
 * ReadSpeller fills Akadamy; the queries only read them, so their answers reflect whatever has
 * been learned so far. Every result is made by Like, which also attaches the speller gloss.
 * Suggestions rank by an edit distance that counts a swap of neighbours as one edit, and rhyme
 * rank compares characters from the end.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using XZen.Blogger.Models;
using ZaldaRo.Word.IO;

namespace ZaldaRo.ML.Data
{
    /// <summary>
    /// Learns word counts and neighbours from Bangla texts and answers from them. Rhyme rank is
    /// the length of the common ending (antomil) of two words.
    /// </summary>
    public class WordManager : IWordManager
    {
        private const char Hasanta = '\u09CD';

        /// <summary>
        /// Letters, vowel signs and marks of the Bangla block, the alphabet of the spell edits.
        /// </summary>
        private static readonly char[] BanglaLetters = Enumerable.Range(0x0980, 0x80).Select(x => (char)x)
            .Where(x => char.IsLetter(x) || IsMark(x)).ToArray();

        private readonly DiskDb db;
        /// <summary>
        /// counts[w] is how many times w was seen across all learned texts.
        /// </summary>
        private readonly Dictionary<string, int> counts = new Dictionary<string, int>();
        /// <summary>
        /// nexts[a][b] is how often b came right after a; previous holds the same pairs reversed.
        /// </summary>
        private readonly Dictionary<string, Dictionary<string, int>> nexts = new Dictionary<string, Dictionary<string, int>>();
        private readonly Dictionary<string, Dictionary<string, int>> previous = new Dictionary<string, Dictionary<string, int>>();

        /// <summary>
        /// The speller words with their glosses ("" when none), filled by ReadSpeller.
        /// </summary>
        public Dictionary<string, string> Akadamy { get; } = new Dictionary<string, string>();

        public WordManager(DiskDb db)
        {
            this.db = db;
        }

        /// <summary>
        /// Counts the words of a text and the neighbours within each sentence.
        /// </summary>
        public void Learn(string text)
        {
            // Sentences end at danda, double danda, '.', '!', '?' or line breaks, so no neighbour
            // link crosses a sentence end; in "a b। c d" a links to b and c to d, but b never
            // links to c.
            foreach (string sentence in Regex.Split(text, @"[।॥.!?\r\n]+"))
            {
                string last = null;
                // A word is a run of letters and combining marks, so vowel signs and hasanta stay
                // inside it, while digits, spaces and punctuation separate words.
                foreach (Match match in Regex.Matches(sentence, @"[\p{L}\p{M}]+"))
                {
                    string word = match.Value;
                    this.counts[word] = this.counts.GetValueOrDefault(word) + 1;
                    if (last != null)
                    {
                        // Each pair is stored in both directions, so NextWord and PreviousWord are
                        // both single dictionary lookups.
                        AddNeighbour(this.nexts, last, word);
                        AddNeighbour(this.previous, word, last);
                    }
                    last = word;
                }
            }
        }

        /// <summary>
        /// Loads every .txt of the repository: one word a line, or word TAB gloss.
        /// </summary>
        public void ReadSpeller()
        {
            foreach (string file in Directory.EnumerateFiles(this.db.RepoRepository.RootDirectory, "*.txt", SearchOption.AllDirectories))
            {
                foreach (string line in File.ReadLines(file))
                {
                    // Only the first tab separates word from gloss, and any further fields are
                    // ignored; a word listed again overwrites its earlier gloss.
                    string[] parts = line.Split('\t');
                    string word = parts[0].Trim();
                    if (word.Length > 0)
                    {
                        this.Akadamy[word] = parts.Length > 1 ? parts[1].Trim() : "";
                    }
                }
            }
        }

        public IEnumerable<LikeWord> NextWord(string word, int take)
        {
            return this.Neighbours(this.nexts, word, take);
        }

        public IEnumerable<LikeWord> PreviousWord(string word, int take)
        {
            return this.Neighbours(this.previous, word, take);
        }

        public List<LikeWord> GetRhymingWords(string word, int[] sizes)
        {
            // The candidates are the learned words other than word itself whose akshar count is in
            // sizes; Rhymes then drops the ones with no common final character.
            return this.Rhymes(word, this.counts.Keys.Where(x => x != word && sizes.Contains(this.GetAksharCount(x)))).ToList();
        }

        public int TestRhymingWords(string word, string other)
        {
            int rank = 0;
            // Walks back from the last character of each word; "karon" and "moron" share "ron",
            // giving 3, and 0 means they share no ending.
            while (rank < word.Length && rank < other.Length && word[word.Length - 1 - rank] == other[other.Length - 1 - rank])
            {
                rank++;
            }
            return rank;
        }

        public int GetAksharCount(string word)
        {
            return this.GetSyllable(word).Count;
        }

        /// <summary>
        /// Splits a word into aksharas: a letter with the vowel signs and marks after it, and a
        /// consonant after a hasanta joins the akshar before it. Other characters only divide.
        /// </summary>
        public List<string> GetSyllable(string word)
        {
            List<string> aksharas = new List<string>();
            StringBuilder current = new StringBuilder();
            foreach (char c in word ?? "")
            {
                // A mark joins a non-empty akshar, and any character after a hasanta (itself a
                // mark) joins as well, which fuses a conjunct: ক, ্ and ত form one akshar ক্ত,
                // while কমল gives three.
                bool joins = current.Length > 0 && (IsMark(c) || current[current.Length - 1] == Hasanta);
                if (!joins && current.Length > 0)
                {
                    aksharas.Add(current.ToString());
                    current.Clear();
                }
                // Only letters and joining marks are kept, so a mark at the very start is dropped,
                // and digits or spaces break an akshar without being added.
                if (char.IsLetter(c) || (joins && IsMark(c)))
                {
                    current.Append(c);
                }
            }
            if (current.Length > 0)
            {
                aksharas.Add(current.ToString());
            }
            return aksharas;
        }

        public IEnumerable<LikeWord> GetWordSuggestion(string word, int take, int distance)
        {
            return this.Closest(this.counts.Keys, word, take, distance);
        }

        public List<LikeWord> GetWordByPrefix(string prefix, int take)
        {
            // Ordinal prefix match over the learned words, most frequent first.
            return this.ByCount(this.counts.Keys.Where(x => x.StartsWith(prefix, StringComparison.Ordinal))).Take(take).ToList();
        }

        public Task<List<LikeWord>> SearchWordsByPrefixSuffixSize(string given, string prefix, string suffix, int[] size, int take)
        {
            // Runs the scan over every learned word, with an akshar count for each, on the thread
            // pool.
            return Task.Run(() => this.ByCount(this.Search(given, prefix, suffix, size)).Take(take).ToList());
        }

        public Task<List<LikeWord>> SearchWordsByPrefixSuffixSizeRhyme(string word, string prefix, string suffix, int[] size, int take)
        {
            return Task.Run(() => this.Rhymes(word, this.Search(word, prefix, suffix, size)).Take(take).ToList());
        }

        public IEnumerable<LikeWord> GetAllWords()
        {
            return this.ByCount(this.counts.Keys);
        }

        /// <summary>
        /// Every string within distance edits (delete, swap, replace, insert over the Bangla
        /// letters) of the word, the word itself at 0, each with its fewest edits.
        /// </summary>
        public Dictionary<string, int> GetSpellCombinationWords(string word, int distance)
        {
            // The word itself starts at distance 0; TryAdd keeps the first, and so smallest,
            // distance each string reaches.
            Dictionary<string, int> words = new Dictionary<string, int> { [word] = 0 };
            List<string> frontier = new List<string> { word };
            for (int d = 1; d <= distance; d++)
            {
                List<string> next = new List<string>();
                foreach (string edit in frontier.SelectMany(Edits))
                {
                    if (words.TryAdd(edit, d))
                    {
                        next.Add(edit);
                    }
                }
                // Only the strings new in this round are expanded next, which keeps the search
                // breadth-first; the count still grows by about word length times the alphabet
                // size for each added distance.
                frontier = next;
            }
            return words;
        }

        public List<LikeWord> GetSpellSuggestion(string word, int take, int distance)
        {
            // Candidates are the speller words, but ties break on learned counts, so a speller
            // word never seen in a text counts as 0.
            return this.Closest(this.Akadamy.Keys, word, take, distance).ToList();
        }

        private static bool IsMark(char c)
        {
            UnicodeCategory category = char.GetUnicodeCategory(c);
            return category == UnicodeCategory.NonSpacingMark || category == UnicodeCategory.SpacingCombiningMark;
        }

        private static void AddNeighbour(Dictionary<string, Dictionary<string, int>> links, string word, string neighbour)
        {
            if (!links.TryGetValue(word, out Dictionary<string, int> words))
            {
                links[word] = words = new Dictionary<string, int>();
            }
            words[neighbour] = words.GetValueOrDefault(neighbour) + 1;
        }

        private static IEnumerable<string> Edits(string word)
        {
            // i runs to word.Length inclusive, so insertions after the last character are
            // generated as well.
            for (int i = 0; i <= word.Length; i++)
            {
                string left = word.Substring(0, i), right = word.Substring(i);
                if (right.Length > 0)
                {
                    yield return left + right.Substring(1);
                }
                if (right.Length > 1)
                {
                    // Swaps the two characters at i and i+1.
                    yield return left + right[1] + right[0] + right.Substring(2);
                }
                foreach (char c in BanglaLetters)
                {
                    if (right.Length > 0)
                    {
                        // Replacing a character with itself gives back the same string;
                        // GetSpellCombinationWords drops such repeats through TryAdd.
                        yield return left + c + right.Substring(1);
                    }
                    yield return left + c + right;
                }
            }
        }

        /// <summary>
        /// Edits between two words (delete, insert, replace, swap of neighbours).
        /// </summary>
        private static int Distance(string a, string b)
        {
            // d[i, j] is the distance between the first i characters of a and the first j
            // characters of b.
            int[,] d = new int[a.Length + 1, b.Length + 1];
            for (int i = 0; i <= a.Length; i++)
            {
                for (int j = 0; j <= b.Length; j++)
                {
                    d[i, j] = i == 0 || j == 0 ? i + j : Math.Min(Math.Min(d[i - 1, j] + 1, d[i, j - 1] + 1), d[i - 1, j - 1] + (a[i - 1] == b[j - 1] ? 0 : 1));
                    // Adds the swap of two neighbours as a single edit, so "ab" against "ba" gives
                    // 1 rather than 2.
                    if (i > 1 && j > 1 && a[i - 1] == b[j - 2] && a[i - 2] == b[j - 1])
                    {
                        d[i, j] = Math.Min(d[i, j], d[i - 2, j - 2] + 1);
                    }
                }
            }
            return d[a.Length, b.Length];
        }

        private IEnumerable<LikeWord> Neighbours(Dictionary<string, Dictionary<string, int>> links, string word, int take)
        {
            if (word == null || !links.TryGetValue(word, out Dictionary<string, int> words))
            {
                return Enumerable.Empty<LikeWord>();
            }
            // Accuracy is each neighbour's share of all links from word; with links {x: 3, y: 1},
            // x gets Rank 3 and Accuracy 0.75.
            double total = words.Values.Sum();
            // Ties on count are ordered by ordinal key, so results are repeatable.
            return words.OrderByDescending(x => x.Value).ThenBy(x => x.Key, StringComparer.Ordinal)
                .Take(take).Select(x => this.Like(x.Key, x.Value, x.Value / total)).ToList();
        }

        /// <summary>
        /// Words within distance edits of word, closest first; Rank is the distance.
        /// </summary>
        private IEnumerable<LikeWord> Closest(IEnumerable<string> words, string word, int take, int distance)
        {
            // Distance is computed against every candidate, so the cost grows with the size of the
            // word list.
            return words.Select(x => new { Word = x, Distance = Distance(word, x) })
                .Where(x => x.Distance <= distance)
                .OrderBy(x => x.Distance).ThenByDescending(x => this.counts.GetValueOrDefault(x.Word))
                .Take(take)
                .Select(x => this.Like(x.Word, x.Distance, 1.0 - (double)x.Distance / Math.Max(1, Math.Max(word.Length, x.Word.Length))))
                .ToList();
        }

        /// <summary>
        /// The words that rhyme with word, Rank being the rhyme rank, highest first.
        /// </summary>
        private IEnumerable<LikeWord> Rhymes(string word, IEnumerable<string> words)
        {
            // Accuracy stays 0 here; Rank carries the rhyme rank.
            return words.Select(x => this.Like(x, this.TestRhymingWords(word, x), 0))
                .Where(x => x.Rank > 0)
                .OrderByDescending(x => x.Rank).ThenByDescending(x => this.counts[x.Word]);
        }

        private IEnumerable<string> Search(string except, string prefix, string suffix, int[] size)
        {
            // A null prefix or suffix counts as "", which matches any word; except leaves out the
            // given word itself.
            return this.counts.Keys.Where(x => x != except
                && x.StartsWith(prefix ?? "", StringComparison.Ordinal)
                && x.EndsWith(suffix ?? "", StringComparison.Ordinal)
                && size.Contains(this.GetAksharCount(x)));
        }

        private IEnumerable<LikeWord> ByCount(IEnumerable<string> words)
        {
            // Equal counts are ordered by ordinal word, and Rank is the count.
            return words.OrderByDescending(x => this.counts[x]).ThenBy(x => x, StringComparer.Ordinal)
                .Select(x => this.Like(x, this.counts[x], 0));
        }

        private LikeWord Like(string word, int rank, double accuracy)
        {
            // Gloss is null for a word not in Akadamy, and "" for a speller word listed without
            // one.
            return new LikeWord { Word = word, Rank = rank, Accuracy = accuracy, Gloss = this.Akadamy.GetValueOrDefault(word) };
        }
    }
}

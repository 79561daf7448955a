/*
 * Declares the queries over a learned Bangla word store: neighbour lookups, rhymes, akshar
 * counting, edit-distance suggestions and filtered searches. Each result is a LikeWord whose Rank
 * means whatever that query says. Only the two Search methods are asynchronous.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using XZen.Blogger.Models;

namespace ZaldaRo.ML.Data
{
    /// <summary>
    /// Words, neighbours, rhymes and aksharas learned from a Bangla store.
    /// </summary>
    public interface IWordManager
    {
        IEnumerable<LikeWord> NextWord(string word, int take);
        IEnumerable<LikeWord> PreviousWord(string word, int take);
        /// <summary>
        /// sizes lists the akshar counts a result may have, for example {2, 3}.
        /// </summary>
        List<LikeWord> GetRhymingWords(string word, int[] sizes);
        int TestRhymingWords(string word, string other);
        int GetAksharCount(string word);
        List<string> GetSyllable(string word);
        IEnumerable<LikeWord> GetWordSuggestion(string word, int take, int distance);
        List<LikeWord> GetWordByPrefix(string prefix, int take);
        Task<List<LikeWord>> SearchWordsByPrefixSuffixSize(string given, string prefix, string suffix, int[] size, int take);
        Task<List<LikeWord>> SearchWordsByPrefixSuffixSizeRhyme(string word, string prefix, string suffix, int[] size, int take);
        IEnumerable<LikeWord> GetAllWords();
    }
}

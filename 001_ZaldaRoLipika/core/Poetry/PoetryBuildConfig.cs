namespace ZaldaRo.ML.Builder
{
    /// <summary>
    /// How a poem is built: the seed words that lines grow from, the line and akshar counts, the
    /// rhyme scheme (one letter a line, repeated; "" or "prose" for none) and the least rhyme rank.
    /// </summary>
    public class PoetryBuildConfig
    {
        public string SeedText { get; set; } = "আকাশে মেঘ ভাসে নদীর পাশে গ্রাম";
        public int LineCount { get; set; } = 8;
        public int AksharCount { get; set; } = 14;
        /// <summary>
        /// Each even line rhymes with the odd line before it, whatever RhymeSheme says.
        /// </summary>
        public bool OddEvenEnabled { get; set; } = false;
        public string RhymeSheme { get; set; } = "AABB";
        public int MinimumAntomil { get; set; } = 2;
        public string BrittoScheme { get; set; } = "অক্ষরবৃত্ত";

        public PoetryBuildConfig Clone()
        {
            return (PoetryBuildConfig)this.MemberwiseClone();
        }
    }

    public class PlainTextLine
    {
        public string Line { get; set; }

        public string Representation => this.Line;

        public string ToLine()
        {
            return this.Line;
        }
    }
}

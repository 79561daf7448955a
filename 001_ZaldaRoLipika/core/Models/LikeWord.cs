namespace XZen.Blogger.Models
{
    /// <summary>
    /// A word found for another word: its rank (count, rhyme rank or distance, as the search
    /// says), an accuracy between 0 and 1 and the speller's gloss when it has one.
    /// </summary>
    public class LikeWord
    {
        public string Word { get; set; }
        public int Rank { get; set; }
        public double Accuracy { get; set; }
        public string Gloss { get; set; }
    }
}

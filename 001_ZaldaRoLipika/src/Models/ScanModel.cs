namespace XZen.Blogger.Utility
{
    /// <summary>
    /// What the command window works on: a url and its owner.
    /// </summary>
    public class ScanModel
    {
        public string Url { get; set; }
        public string Owner { get; set; }
    }
}

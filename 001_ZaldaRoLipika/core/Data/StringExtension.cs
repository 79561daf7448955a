namespace ZaldaRo.Data
{
    public static class StringExtension
    {
        /// <summary>
        /// The number in the text, or 0 when it holds none.
        /// </summary>
        public static int ToInt(this string text)
        {
            return int.TryParse(text, out int value) ? value : 0;
        }
    }
}

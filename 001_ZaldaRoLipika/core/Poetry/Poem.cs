using System;
using System.Collections.Generic;
using System.Linq;
using ZaldaRo.ML.Builder;

namespace ZaldaRo.ML.Poetry
{
    public class Poem
    {
        public IEnumerable<PlainTextLine> Lines { get; set; }

        /// <summary>
        /// The villanelle's lines by number, 1 to 19; null for other forms.
        /// </summary>
        public Dictionary<int, RhymeLine> LineRhymeScheme { get; set; }

        public string GetText()
        {
            return string.Join(Environment.NewLine, this.Lines.Select(x => x.Line));
        }
    }

    public class RhymeLine
    {
        public string TextLine { get; set; }
    }
}

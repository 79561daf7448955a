using System.Globalization;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;

namespace ZaldaRo.Lipika
{
    /// <summary>
    /// The text, the word and the line at the caret of the editors, and their changes.
    /// </summary>
    public static class TextBoxExtension
    {
        /// <summary>
        /// The whole text, without the break that ends the last paragraph.
        /// </summary>
        public static string GetText(this RichTextBox box)
        {
            string text = new TextRange(box.Document.ContentStart, box.Document.ContentEnd).Text;
            return text.EndsWith("\r\n") ? text.Substring(0, text.Length - 2) : text;
        }

        public static string GetCurrentWord(this RichTextBox box)
        {
            return GetWordRange(box).Text;
        }

        public static string GetCurrentLine(this RichTextBox box)
        {
            Paragraph paragraph = box.CaretPosition.Paragraph;
            return paragraph == null ? "" : new TextRange(paragraph.ContentStart, paragraph.ContentEnd).Text;
        }

        /// <summary>
        /// The caret's offset from the start of the document.
        /// </summary>
        public static string ToPosition(this RichTextBox box)
        {
            return box.Document.ContentStart.GetOffsetToPosition(box.CaretPosition).ToString();
        }

        public static void GetCurrentWordWithSuggested(this RichTextBox box, string word)
        {
            GetWordRange(box).Text = word;
        }

        /// <summary>
        /// Puts the word after the current word, or before it when isword is false.
        /// </summary>
        public static void InsertNextWordWithSuggested(this RichTextBox box, string word, bool isword = true)
        {
            TextRange current = GetWordRange(box);
            if (isword)
            {
                current.End.InsertTextInRun(" " + word);
            }
            else
            {
                current.Start.InsertTextInRun(word + " ");
            }
        }

        public static void AppendLine(this RichTextBox box, string line)
        {
            box.Document.Blocks.Add(new Paragraph(new Run(line)));
        }

        public static void AppendTextThreadSafe(this TextBoxBase box, string text)
        {
            box.Dispatcher.Invoke(() => box.AppendText(text));
        }

        /// <summary>
        /// Starts the document with one empty paragraph and the caret in it.
        /// </summary>
        public static void InitWithText(this RichTextBox box)
        {
            box.Document.Blocks.Clear();
            box.Document.Blocks.Add(new Paragraph());
            box.CaretPosition = box.Document.ContentStart;
        }

        /// <summary>
        /// The selection, or the word at the caret when nothing is selected.
        /// </summary>
        public static TextRange GetCurrentTextRange(this RichTextBox box)
        {
            return box.Selection.IsEmpty ? GetWordRange(box) : new TextRange(box.Selection.Start, box.Selection.End);
        }

        public static void ReplaceWord(this RichTextBox box, TextRange range, string word)
        {
            range.Text = word;
        }

        /// <summary>
        /// The letters and signs around the caret, within its run of text.
        /// </summary>
        private static TextRange GetWordRange(RichTextBox box)
        {
            TextPointer caret = box.CaretPosition;
            string before = caret.GetTextInRun(LogicalDirection.Backward);
            string after = caret.GetTextInRun(LogicalDirection.Forward);
            int back = 0, forward = 0;
            while (back < before.Length && IsWordChar(before[before.Length - 1 - back]))
            {
                back++;
            }
            while (forward < after.Length && IsWordChar(after[forward]))
            {
                forward++;
            }
            return new TextRange(caret.GetPositionAtOffset(-back), caret.GetPositionAtOffset(forward));
        }

        private static bool IsWordChar(char c)
        {
            UnicodeCategory category = char.GetUnicodeCategory(c);
            return char.IsLetterOrDigit(c) || category == UnicodeCategory.NonSpacingMark || category == UnicodeCategory.SpacingCombiningMark;
        }
    }
}

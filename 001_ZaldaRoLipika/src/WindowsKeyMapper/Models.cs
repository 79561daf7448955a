using System.Collections.Generic;
using System.Windows.Forms;
using ZaldaRo.WindowsKeyMapper.Models;

namespace ZaldaRo.WindowsKeyMapper.Models
{
    /// <summary>
    /// A key pressed in a window.
    /// </summary>
    public class VirtualKeyArgs
    {
        public Keys Key { get; set; }
        public uint WindowHandle { get; set; }
    }

    public class UnicodeInfo
    {
        public string Character { get; set; }
        public string Name { get; set; }
        public int IntValue { get; set; }
        public string HexaValue { get; set; }
    }
}

namespace ZaldaRo.WindowsKeyMapper.Models.UI
{
    public interface IRankedWord
    {
        string Word { get; set; }
        int Rank { get; set; }
    }
}

namespace ZaldaRo.WindowsKeyMapper.Nodes
{
    /// <summary>
    /// A key press and the words it was translated to, for the window they go to.
    /// </summary>
    public class TranslatedKey
    {
        public VirtualKeyArgs PressedKey { get; }
        public uint TargetWindow { get; set; }
        public List<string> TranslatedWords { get; } = new List<string>();

        public TranslatedKey(VirtualKeyArgs key)
        {
            this.PressedKey = key;
        }

        public void AddTranslatedWord(string word)
        {
            this.TranslatedWords.Add(word);
        }
    }
}

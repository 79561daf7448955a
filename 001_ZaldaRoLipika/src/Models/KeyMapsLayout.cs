/*
 * Describes one key of a layout: its key event, Windows Forms key code, name, and the text shown
 * with no modifier, with Shift and with Alt.
 */
using ZaldaRo.WindowsKeyMapper.Models;
using System.Windows.Forms;

namespace ZaldaRo.Lipika.Models
{
    public class KeyMapsLayout
    {
        public VirtualKeyArgs PressedKey { get; set; }
        public Keys Keys { get; set; }
        public string KeyName { get; set; }
        public string NoneDisplay { get; set; }
        public string ShiftDisplay { get; set; }
        public string AltDisplay { get; set; }
    }

}

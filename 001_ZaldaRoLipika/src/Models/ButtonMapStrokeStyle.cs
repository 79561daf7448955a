/*
 * Pairs an on-screen WPF Button with the VirtualKeyArgs key event it represents; the constructor
 * sets both.
 */
using ZaldaRo.WindowsKeyMapper.Models;
using System.Windows.Controls;

namespace ZaldaRo.Lipika.Models
{
 
    public class ButtonMapStrokeStyle
    {

        public VirtualKeyArgs PressedEvent { get; set; }

        public Button KeyButton { get; set; }

        public ButtonMapStrokeStyle(Button btn, VirtualKeyArgs style)
        {
            this.PressedEvent = style;
            this.KeyButton = btn;
        }
    }

}

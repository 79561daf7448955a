/*
 * Tracks whether each Windows Forms key is pressed, plus its button backgrounds, in a static
 * dictionary shared by the whole process.
 */
using System.Collections.Concurrent;
using System.Windows.Forms;
using System.Windows.Media;

namespace ZaldaRo.Lipika.Models
{
    public class KeyPressState
    {
        public bool OnState { get; set; }
        /// <summary>
        /// Both brushes start as Silver.
        /// </summary>
        public Brush PreviousBackground { get; set; } = Brushes.Silver;
        public Brush CurrentBackground { get; set; } = Brushes.Silver;

        
        public static ConcurrentDictionary<Keys,KeyPressState> PressedState { get; set; } = new ConcurrentDictionary<Keys, KeyPressState>();

        public static bool IsPressed(Keys key)
        {
            // For a key never seen before, even a read stores a new entry marked not pressed.
            // After the first call for a key, every key asked about has an entry.
            var isFound = PressedState.ContainsKey(key);
            if (!isFound)
            {
                PressedState[key] = new KeyPressState() { OnState = false };
                return false;
            }
            var state = PressedState[key];
            return state.OnState;

        }
        public static void SetPressed(Keys key,bool onOff)
        {
            var isFound = PressedState.ContainsKey(key);
            if (!isFound)
            {
                // Creates the entry on first use, or else flips OnState on the existing entry and
                // keeps its brushes.
                PressedState[key] = new KeyPressState() { OnState = onOff}; 
            }
            else
                PressedState[key].OnState = onOff;
        }
    }
}

/*
 * Holds on/off flags for the lock and modifier keys, all starting false; nothing here keeps them
 * in step with the keyboard.
 */
namespace ZaldaRo.Lipika.Models
{
    public class KeyBoardState
    {
        public bool CapsLockOn { get; set; } = false;
        public bool ShiftKeyLockOn { get; set; } = false;
        public bool AltKeyLockOn { get; set; } = false;
        public bool ControlKeyLockOn { get; set; } = false;
        public bool NumLockOn { get; set; } = false;
        public bool ScrollLock { get; set; } = false;
    }
}

/*
 * Collects brace-wrapped key names as string constants for keys that have no plain printable
 * character, plus braced plus and minus signs; the class is abstract, so it cannot be instantiated
 * and only serves as a holder for these values.
 */
namespace SBO.ID
{
    public abstract class SendKey
    {
        public const string BACKSPACE = "{BACKSPACE}";
        public const string BREAK = "{BREAK}";
        public const string CAPSLOCK = "{CAPSLOCK}";
        public const string DELETE = "{DELETE}";
        /// <summary>
        /// Some names differ from the text inside the braces, for example DOWNARROW is "{DOWN}",
        /// PAGEDOWN is "{PGDN}" and PRINTSCREEN is "{PRTSC}", so search by value as well as by
        /// name.
        /// </summary>
        public const string DOWNARROW = "{DOWN}";
        public const string END = "{END}";
        public const string ENTER = "{ENTER}";
        public const string ESC = "{ESC}";
        public const string HELP = "{HELP}";
        public const string HOME = "{HOME}";
        public const string INSERT = "{INSERT}";
        public const string LEFTARROW = "{LEFT}";
        public const string NUMLOCK = "{NUMLOCK}";
        public const string PAGEDOWN = "{PGDN}";
        public const string PAGEUP = "{PGUP}";
        public const string PRINTSCREEN = "{PRTSC}";
        public const string RIGHTARROW = "{RIGHT}";
        public const string SCROLLLOCK = "{SCROLLLOCK}";
        public const string TAB = "{TAB}";
        public const string UPARROW = "{UP}";
        public const string F1 = "{F1}";
        public const string F2 = "{F2}";
        public const string F3 = "{F3}";
        public const string F4 = "{F4}";
        public const string F5 = "{F5}";
        public const string F6 = "{F6}";
        public const string F7 = "{F7}";
        public const string F8 = "{F8}";
        public const string F9 = "{F9}";
        public const string F10 = "{F10}";
        public const string F11 = "{F11}";
        public const string F12 = "{F12}";
        /// <summary>
        /// PLUS and MINUS wrap the symbol itself rather than a key name.
        /// </summary>
        public const string PLUS = "{+}";
        public const string MINUS = "{-}";
    }
}

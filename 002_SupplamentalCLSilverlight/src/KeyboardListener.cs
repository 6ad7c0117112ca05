/*
 * Turns a Silverlight Key plus a shift flag into the text that key would type, and raises events
 * for editing keys instead of returning text. A static table built once maps unshifted characters
 * to their shifted forms, and GetKeyChar consults it only for top-row digits. Backspace and Delete
 * raise BackspaceKeyDown, Enter and Escape raise EnterKeyDown, and both return an empty string.
 * Keys it does not handle also give an empty string.
 */
namespace SupplamentalCL.Silverlight
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
using System.Windows.Input;

    /// <summary>
    /// Converts character key codes into Unicode strings.
    /// </summary>
    public class KeyboardListener
    {
        #region - Private Members -
        /// <summary>
        /// Maps each unshifted character to its shifted one: the hand-listed punctuation pairs plus
        /// a to z mapped to upper case. It is shared by all instances and only read after the
        /// static constructor.
        /// </summary>
        static IDictionary<char, char> s_dicShiftLetters;
        #endregion

        #region - Public Events -
        public event EventHandler BackspaceKeyDown;
        public event EventHandler EnterKeyDown;
        #endregion

        #region - Static Initializer -
        static KeyboardListener()
        {
            // GetKeyChar only looks up the digit entries of these pairs.
            KeyValuePair<char, char>[] arrSimilarSpecialCharacters = new[]
                {
                    new KeyValuePair<char, char>('`','~'),
                    new KeyValuePair<char, char>('1','!'),
                    new KeyValuePair<char, char>('2','@'),
                    new KeyValuePair<char, char>('3','#'),
                    new KeyValuePair<char, char>('4','$'),
                    new KeyValuePair<char, char>('5','%'),
                    new KeyValuePair<char, char>('6','^'),
                    new KeyValuePair<char, char>('7','&'),
                    new KeyValuePair<char, char>('8','*'),
                    new KeyValuePair<char, char>('9','('),
                    new KeyValuePair<char, char>('0',')'),
                    new KeyValuePair<char, char>('-','_'),
                    new KeyValuePair<char, char>('=','+'),
                    new KeyValuePair<char, char>('[','{'),
                    new KeyValuePair<char, char>(']','}'),
                    new KeyValuePair<char, char>('\\','|'),
                    new KeyValuePair<char, char>(':',';'),
                    new KeyValuePair<char, char>('\'','"'),
                    new KeyValuePair<char, char>(',','<'),
                    new KeyValuePair<char, char>('.','>'),
                    new KeyValuePair<char, char>('/','?')
                };

            var aShiftKeys = new List<KeyValuePair<char, char>>(arrSimilarSpecialCharacters);

            // Lower-case ASCII letters sit 32 above upper case, so 'a' (97) maps to 'A' (65).
            for (char chLower = 'a'; chLower <= 'z'; chLower++)
                aShiftKeys.Add(new KeyValuePair<char,char>(chLower,(char)(chLower-32)));

            // ToDictionary throws on a duplicate key, so each character may appear only once
            // across both lists.
            s_dicShiftLetters = aShiftKeys.ToDictionary(pair=>pair.Key,pair=>pair.Value);
        }
        #endregion

        #region - Public Methods -
        /// <summary>
        /// Assuming key is lower case.
        /// </summary>
        public string GetKeyChar(Key a_key)
        {
            return this.GetKeyChar(a_key, false);
        }

        public string GetKeyChar(Key a_key, bool a_bShift)
        {
            if (a_key >= Key.A && a_key <= Key.Z)
            {
                // Letter keys are named by their upper-case letter, so Key.Q gives "Q", which is
                // lowered to "q" without shift.
                var strResult = a_key.ToString();
                if (!a_bShift)
                    strResult = strResult.ToLower();

                return strResult;
            }

            if (a_key >= Key.D0 && a_key <= Key.D9)
            {
                // Digit keys are named D0 to D9, so the character after the D is the digit: D7
                // gives "7", and with shift the table turns it into "&".
                var strResult = a_key.ToString().Substring(1,1);
                if (strResult == null || strResult.Length != 1)
                    return strResult;

                if (!a_bShift)
                    return strResult;

                if (!s_dicShiftLetters.ContainsKey(strResult[0]))
                    return strResult;

                return s_dicShiftLetters[strResult[0]].ToString();
            }

            // Number pad keys are named NumPad0 to NumPad9, so the seventh character is the digit;
            // shift is ignored here.
            if (a_key >= Key.NumPad0 && a_key <= Key.NumPad9)
                return a_key.ToString().Substring(6,1);

            if (a_key == Key.Back || a_key == Key.Delete)
            {
                this.OnBackspaceKeyDown();
                return "";
            }

            if (a_key == Key.Enter || a_key == Key.Escape)
            {
                this.OnEnterKeyDown();
                return "";
            }

            switch (a_key)
            {
                case Key.Divide: return "/";
                case Key.Multiply: return "*";
                case Key.Add: return "+";
                case Key.Subtract: return "-";
                case Key.Space: return " ";
                // Decimal falls through to the empty string, like any key not listed.
                case Key.Decimal: break;
            }
            return "";
        }
        #endregion

        #region - Event Raisers -
        private void OnBackspaceKeyDown()
        {
            if (this.BackspaceKeyDown != null)
                this.BackspaceKeyDown(this, EventArgs.Empty);
        }

        private void OnEnterKeyDown()
        {
            if (this.EnterKeyDown != null)
                this.EnterKeyDown(this, EventArgs.Empty);
        }
        #endregion
    }
}

/*
 * Accepts digits only and builds a phone number of the form (123) 456-7890 while they are typed,
 * adding the bracket, space and hyphen itself. Any other character returns '\0' and leaves text
 * and pos untouched. The length of the text before the keystroke decides what is appended and
 * where the caret goes.
 */
using UnityEngine;


namespace TMPro
{
    [System.Serializable]
    public class TMP_PhoneNumberValidator : TMP_InputValidator
    {
        // Custom text input validation function
        public override char Validate(ref string text, ref int pos, char ch)
        {
            Debug.Log("Trying to validate...");
            // Check for valid character input
            if (ch < '0' || ch > '9') return '\0'; // Allow only digits

            // The old length picks the slot, and only the case whose index equals it appends
            // anything.
            int length = text.Length;
            // Format text as (123) 456 7890
            for (int i = 0; i < length + 1; i++)
            {
                // The loop visits every case from 0 up to the old length, so pos ends with the
                // value from the last case reached: for "(123) " (length 6) it appends 4 and
                // leaves pos at 7.
                switch (i)
                {
                    // Empty text starts with the opening bracket, so typing 5 gives "(5".
                    case 0:
                        if (i == length) text = "(" + ch;
                        pos = 2;
                        break;
                    case 1:
                        if (i == length) text += ch;
                        pos = 2;
                        break;
                    case 2:
                        if (i == length) text += ch;
                        pos = 3;
                        break;
                    // The third digit also adds the closing bracket and a space, taking "(12" to
                    // "(123) " and the caret to 6.
                    case 3:
                        if (i == length) text += ch + ") ";
                        pos = 6;
                        break;
                    // Lengths 4 and 5 cover text cut short after the digits or after the bracket,
                    // so the missing separator goes before the digit.
                    case 4:
                        if (i == length) text += ") " + ch;
                        pos = 7;
                        break;
                    case 5:
                        if (i == length) text += " " + ch;
                        pos = 7;
                        break;
                    case 6:
                        if (i == length) text += ch;
                        pos = 7;
                        break;
                    case 7:
                        if (i == length) text += ch;
                        pos = 8;
                        break;
                    // The sixth digit is followed by a hyphen: "(123) 45" becomes "(123) 456-",
                    // with the caret at 10.
                    case 8:
                        if (i == length) text += ch + "-";
                        pos = 10;
                        break;
                    case 9:
                        if (i == length) text += "-" + ch;
                        pos = 11;
                        break;
                    case 10:
                        if (i == length) text += ch;
                        pos = 11;
                        break;
                    case 11:
                        if (i == length) text += ch;
                        pos = 12;
                        break;
                    case 12:
                        if (i == length) text += ch;
                        pos = 13;
                        break;
                    // Fourteen characters complete the number. At length 14 or more no case
                    // appends, pos stays at 14 and the text is unchanged.
                    case 13:
                        if (i == length) text += ch;
                        pos = 14;
                        break;
                }
            }

            // The digit is returned even when nothing was appended.
            return ch;
        }
    }
}

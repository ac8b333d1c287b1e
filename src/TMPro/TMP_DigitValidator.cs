using UnityEngine;


namespace TMPro
{
    /// <summary>
    /// Accepts only ASCII 0 to 9, appending at the end and advancing the caret. Returning char 0
    /// rejects the character.
    /// </summary>
    [System.Serializable]
    public class TMP_DigitValidator : TMP_InputValidator
    {
        // Custom text input validation function
        public override char Validate(ref string text, ref int pos, char ch)
        {
            // Check for valid character input
            if (ch >= '0' && ch <= '9')
            {
                text += ch;
                pos += 1;
                return ch;
            }

            return (char)0;
        }
    }
}

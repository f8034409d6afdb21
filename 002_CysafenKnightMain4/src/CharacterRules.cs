/*
 * Checks that the trimmed input holds only ASCII letters, digits and Chinese characters in the
 * U+4E00–U+9FA5 range; on a mismatch it shows an error in the label, clears the text box and
 * returns false.
 */
namespace Cysafen.Knight.Main4
{
    using System;
    using System.Text.RegularExpressions;
    using System.Windows.Forms;

    public class CharacterRules
    {
        // method :clear the unlegale character
        public static bool ClearPwd(string str, TextBox txb, Label lab)
        {

            string trimmed = str.Trim();
            if (!(string.IsNullOrEmpty(trimmed)))
            {
                Regex regex = new Regex(@"^[\u4e00-\u9fa5a-zA-Z0-9]+$");
                if (!regex.IsMatch(trimmed))
                {
                    lab.Text = "非法字符！";
                    txb.Clear();
                    return false;
                }
                else
                {
                    lab.Text = "";
                    return true;
                }
            }
            // Empty or whitespace-only input returns false without touching the label or the text
            // box.
            return false;
        }
    }
}

using System.Text;

/// <summary>
/// Letters the friends list sorts and groups names by. A Latin letter stands for itself; a
/// level-1 GB2312 hanzi (the common ones, which GB2312 orders by pinyin) for the first letter of
/// its pinyin. Other characters are kept as they are and group under "#".
/// </summary>
public static class SWPinyinConverter
{
    private const string LETTERS = "ABCDEFGHJKLMNOPQRSTWXYZ";

    // GB2312 code of the first level-1 hanzi under each of LETTERS, then the end of level 1.
    private static readonly int[] LETTER_STARTS = { 0xB0A1, 0xB0C5, 0xB2C1, 0xB4EE, 0xB6EA, 0xB7A2, 0xB8C1, 0xB9FE,
        0xBBF7, 0xBFA6, 0xC0AC, 0xC2E8, 0xC4C3, 0xC5B6, 0xC5BE, 0xC6DA, 0xC8BB, 0xC8F6, 0xCBFA, 0xCDDA,
        0xCEF4, 0xD1B9, 0xD4D1, 0xD7FA };

    /// <summary>
    /// fullLetter gets every character's letter ("张三" gives "ZS", "Bob" gives "BOB"); firstLetter
    /// gets the first of them, or "#" when that is not A to Z. lowerCase gives fullLetter in lower case.
    /// </summary>
    public static void GetChineseSpell(string name, ref string fullLetter, ref string firstLetter, bool lowerCase)
    {
        StringBuilder sb = new StringBuilder();
        if (!string.IsNullOrEmpty(name))
        {
            Encoding gb2312 = Encoding.GetEncoding(936);
            foreach (char c in name)
            {
                sb.Append(letterOf(c, gb2312));
            }
        }
        fullLetter = sb.ToString();
        firstLetter = fullLetter.Length > 0 && fullLetter[0] >= 'A' && fullLetter[0] <= 'Z' ? fullLetter.Substring(0, 1) : "#";
        if (lowerCase)
        {
            fullLetter = fullLetter.ToLowerInvariant();
        }
    }

    private static char letterOf(char c, Encoding gb2312)
    {
        if (c < 128)
        {
            return char.ToUpperInvariant(c);
        }
        byte[] bytes = gb2312.GetBytes(new char[] { c });
        if (bytes.Length == 2)
        {
            int code = (bytes[0] << 8) | bytes[1];
            for (int i = 0; i < LETTERS.Length; i++)
            {
                if (code >= LETTER_STARTS[i] && code < LETTER_STARTS[i + 1])
                {
                    return LETTERS[i];
                }
            }
        }
        return c;
    }
}

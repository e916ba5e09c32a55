/*
 * Splits text into alternating runs of letters or digits and of everything else, masks each
 * letter-or-digit run that matches a blocked word ignoring case, and passes the result to the
 * callback before RequestFilteredText returns.
 */
using System;
using System.Text;

/// <summary>
/// Checks text players write for others to read (clan descriptions): blocked words are replaced
/// by asterisks, whole words only, ignoring case.
/// </summary>
public class TextFilterSystem : Singleton<TextFilterSystem>
{
    private static readonly string[] _blockedWords = { "stinky", "dummy", "loser", "noob" };

    public void RequestFilteredText(string text, Action<string> onFiltered)
    {
        // Null text is filtered as empty, so the callback receives an empty string.
        string filtered = Filter(text == null ? string.Empty : text);
        if (onFiltered != null)
        {
            onFiltered(filtered);
        }
    }

    private static string Filter(string text)
    {
        StringBuilder result = new StringBuilder(text.Length);
        int start = 0;
        while (start < text.Length)
        {
            int end = start;
            bool isWord = char.IsLetterOrDigit(text[start]);
            // A run ends where letter-or-digit status changes, e.g. "noob!! x" splits into "noob",
            // "!! ", "x", and only "noob" becomes "****"; "noob123" is one run, so it is not
            // blocked.
            while (end < text.Length && char.IsLetterOrDigit(text[end]) == isWord)
            {
                end++;
            }

            string part = text.Substring(start, end - start);
            if (isWord && IsBlocked(part))
            {
                // One asterisk per character keeps the text's length unchanged.
                result.Append('*', part.Length);
            }
            else
            {
                result.Append(part);
            }
            start = end;
        }
        return result.ToString();
    }

    private static bool IsBlocked(string word)
    {
        foreach (string blockedWord in _blockedWords)
        {
            if (string.Equals(blockedWord, word, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
        }
        return false;
    }
}

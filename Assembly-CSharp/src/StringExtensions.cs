using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Tobii.EyeX.Intro.Localization
{
    /// <summary>
    /// Text helpers for the HUD's TextMesh, which neither wraps lines nor orders right-to-left scripts.
    /// </summary>
    public static class StringExtensions
    {
        /// <summary>
        /// Breaks the text into rows of at most rowLength characters at spaces. A word longer than wordLength is first cut
        /// into pieces of wordLength characters. Line breaks already in the text are kept.
        /// </summary>
        public static string WrapText(string text, int rowLength, int wordLength)
        {
            var rows = new List<string>();
            foreach (var line in text.Split('\n'))
            {
                var row = new StringBuilder();
                foreach (var word in line.Split(' ').Where(w => w.Length > 0).SelectMany(w => Cut(w, wordLength)))
                {
                    if (row.Length > 0 && row.Length + 1 + word.Length > rowLength)
                    {
                        rows.Add(row.ToString());
                        row.Clear();
                    }
                    if (row.Length > 0) row.Append(' ');
                    row.Append(word);
                }
                rows.Add(row.ToString());
            }
            return string.Join("\n", rows);
        }

        private static IEnumerable<string> Cut(string word, int length)
        {
            for (var i = 0; i < word.Length; i += length)
                yield return word.Substring(i, System.Math.Min(length, word.Length - i));
        }

        /// <summary>
        /// Reverses each line that holds Hebrew or Arabic letters, so that a renderer drawing left to right shows it in
        /// reading order. Other lines are left as they are.
        /// </summary>
        public static string BidirectionalUnicodeFix(string text)
        {
            return string.Join("\n", text.Split('\n').Select(line =>
                line.Any(c => c >= '\u0590' && c <= '\u08FF') ? new string(line.Reverse().ToArray()) : line));
        }
    }
}

// Stand-in for UnityPersianPatcher: shapes Persian and Arabic text for a renderer that neither
// joins letters nor runs right to left. Each letter takes its isolated, initial, medial or final
// presentation form by its neighbours, and the text is reversed for left-to-right display.
using System;
using System.Collections.Generic;

namespace UnityPersianPatcher
{
    public static class PersianCharacterPatcher
    {
        /// <summary>A letter's isolated form, then final, initial and medial; kind U joins
        /// nothing, R only the letter before it, D both sides.</summary>
        static readonly Dictionary<char, (int isolated, char kind)> letters = new Dictionary<char, (int, char)>();

        static PersianCharacterPatcher()
        {
            // U+0621..U+063A and U+0641..U+064A have their forms one after another from U+FE80.
            const string kinds = "URRRRDRDRDDDDDRRRRDDDDDDDD" + "DDDDDDDRRD";
            int form = 0xFE80;
            for (int i = 0; i < kinds.Length; i++)
            {
                letters[(char)(i < 26 ? 0x621 + i : 0x641 + i - 26)] = (form, kinds[i]);
                form += kinds[i] == 'U' ? 1 : kinds[i] == 'R' ? 2 : 4;
            }
            // The Persian letters pe, che, zhe, keheh, gaf and farsi yeh.
            letters['\u067E'] = (0xFB56, 'D');
            letters['\u0686'] = (0xFB7A, 'D');
            letters['\u0698'] = (0xFB8A, 'R');
            letters['\u06A9'] = (0xFB8E, 'D');
            letters['\u06AF'] = (0xFB92, 'D');
            letters['\u06CC'] = (0xFBFC, 'D');
        }

        public static string Patch(string text)
        {
            char[] shaped = text.ToCharArray();
            for (int i = 0; i < text.Length; i++)
            {
                if (!letters.TryGetValue(text[i], out var letter) || letter.kind == 'U')
                    continue;
                bool joinsBefore = i > 0 && letters.TryGetValue(text[i - 1], out var before) && before.kind == 'D';
                bool joinsAfter = letter.kind == 'D' && i + 1 < text.Length && letters.TryGetValue(text[i + 1], out var after) && after.kind != 'U';
                shaped[i] = (char)(letter.isolated + (joinsBefore ? (joinsAfter ? 3 : 1) : (joinsAfter ? 2 : 0)));
            }
            Array.Reverse(shaped);
            return new string(shaped);
        }
    }
}

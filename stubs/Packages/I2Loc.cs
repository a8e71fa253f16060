// Stands in for the I2 Localization package (I2.Loc): LocalizationManager (CurrentLanguage,
// CurrentLanguageCode, GetTranslation).
// Terms come from data/Localization.csv next to the program. Its first row is the header
// "Key,<Language name> [<code>],..." (a column headed Type or Desc is skipped); each further row is a
// term and its translations (RFC 4180 quoting). The current language starts as the first one;
// setting a code that is not in the file picks the language with the same base code ("pt-BR" ->
// "pt"), else the first language. A term without text in the current language gives the first
// language's text; an unknown term gives null, as the package does.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        static List<string> names, codes;
        static Dictionary<string, string[]> terms;
        static int current;
        static bool hooked;

        static readonly string csvPath = Path.Combine(AppContext.BaseDirectory, "data", "Localization.csv");

        static void Ensure()
        {
            if (!hooked) { hooked = true; Engine.Resetting += OnReset; }
            if (terms != null) return;
            names = new List<string>();
            codes = new List<string>();
            terms = new Dictionary<string, string[]>();
            current = 0;
            if (!File.Exists(csvPath)) return;
            var rows = ParseCsv(File.ReadAllText(csvPath));
            if (rows.Count == 0) return;
            var cols = new List<int>();
            for (int i = 1; i < rows[0].Count; i++)
            {
                var h = rows[0][i].Trim();
                if (h.Length == 0 || h.Equals("Type", StringComparison.OrdinalIgnoreCase) || h.Equals("Desc", StringComparison.OrdinalIgnoreCase)) continue;
                int open = h.LastIndexOf('['), close = h.LastIndexOf(']');
                if (open >= 0 && close > open) { names.Add(h.Substring(0, open).Trim()); codes.Add(h.Substring(open + 1, close - open - 1).Trim()); }
                else { names.Add(h); codes.Add(h); }
                cols.Add(i);
            }
            for (int r = 1; r < rows.Count; r++)
            {
                var row = rows[r];
                if (row.Count == 0 || row[0].Trim().Length == 0) continue;
                var texts = new string[cols.Count];
                for (int c = 0; c < cols.Count; c++) texts[c] = cols[c] < row.Count ? row[cols[c]] : "";
                terms[row[0].Trim()] = texts;
            }
        }

        static void OnReset()
        {
            terms = null;
            current = 0;
            hooked = false;
            Engine.Resetting -= OnReset;
        }

        public static string CurrentLanguage
        {
            get { Ensure(); return names.Count > 0 ? names[current] : ""; }
            set { Ensure(); int i = names.FindIndex(n => n.Equals(value, StringComparison.OrdinalIgnoreCase)); if (i >= 0) current = i; }
        }

        public static string CurrentLanguageCode
        {
            get { Ensure(); return codes.Count > 0 ? codes[current] : ""; }
            set
            {
                Ensure();
                if (value == null) return;
                int i = codes.FindIndex(c => c.Equals(value, StringComparison.OrdinalIgnoreCase));
                if (i < 0) { var b = value.Split('-')[0]; i = codes.FindIndex(c => c.Split('-')[0].Equals(b, StringComparison.OrdinalIgnoreCase)); }
                current = i < 0 ? 0 : i;
            }
        }

        public static string GetTranslation(string Term)
        {
            Ensure();
            if (Term == null || !terms.TryGetValue(Term.Trim(), out var texts) || texts.Length == 0) return null;
            var t = texts[current];
            return string.IsNullOrEmpty(t) ? texts[0] : t;
        }

        static List<List<string>> ParseCsv(string text)
        {
            var rows = new List<List<string>>();
            var row = new List<string>();
            var cell = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < text.Length; i++)
            {
                char ch = text[i];
                if (quoted)
                {
                    if (ch == '"' && i + 1 < text.Length && text[i + 1] == '"') { cell.Append('"'); i++; }
                    else if (ch == '"') quoted = false;
                    else cell.Append(ch);
                }
                else if (ch == '"') quoted = true;
                else if (ch == ',') { row.Add(cell.ToString()); cell.Clear(); }
                else if (ch == '\r') { }
                else if (ch == '\n') { row.Add(cell.ToString()); cell.Clear(); rows.Add(row); row = new List<string>(); }
                else cell.Append(ch);
            }
            if (cell.Length > 0 || row.Count > 0) { row.Add(cell.ToString()); rows.Add(row); }
            return rows;
        }
    }
}

/*
 * Turns free-form command, UI element and info strings into short telemetry identifiers. Command
 * names go through FormatCommandName. Element names go through FormatUiElementName, which strips
 * listed symbols, removes noise words and caps the length at 40 characters. Button, toggle and
 * checkbox names are first compacted by MakeAbbreviations, which splits words, swaps in
 * abbreviations from the map and cuts each word to three letters; they then get a type suffix.
 * Additional info takes the element-name path but keeps up to 100 characters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace GarveDex.DataAnalytics
{
    public static class TelemetryTextValueFormatter
    {
        /// <summary>
        /// RemoveInvalidSymbols drops every character in this set, including underscore and space,
        /// so "Save As" becomes "SaveAs".
        /// </summary>
        private static readonly HashSet<char> _invalidSymbols = new HashSet<char> {
                '\\', ':', ';', '{', '}', '[', ']', '|', '<', '>', '?', '\'', '~',
                '_', '-', '(', ')', '/',  ' ', '\n', '\r', '$'
                };

        /// <summary>
        /// RemoveExcludedWords removes these as case-sensitive substrings anywhere in a name.
        /// "ViewModel" is listed whole so that it goes before the View regex runs, which would
        /// otherwise leave "Model" behind.
        /// </summary>
        private static readonly string[] _excludedWords = {
                    "TreeViewNodeProvider",
                    "DisplayNameKey",
                    "CustomConnectionBase",
                    "RuleParameterExtended",
                    "NameIRuleParameterProviderExtended",
                    "ScrollerWINDOWWIDTH",
                    "String",
                    "TextNotes",
                    "VConnectionsrule",
                    "TreeWindowTab",
                    "VM",
                    "ViewModel",
                    "MainView",
                    "treenode",
                };

        /// <summary>
        /// Keys are lower case because ApplyAbbriavationsMap matches case-insensitively and looks
        /// up the lowercased match. Matches are not limited to whole words, so "Timeline" becomes
        /// "TimeLn".
        /// </summary>
        private static Dictionary<string, string> _abbriaviationMap = new Dictionary<string, string>
                {
                    { "point", "Pt" },
                    { "line", "Ln" },
                    { "curve", "Crv" },
                    { "face", "Fc" },
                    { "based", "Bsd" },
                    { "side", "Sd" },
                    { "opening", "Op" },
                    { "offset", "Oft" },
                    { "level", "Lvl" },
                    { "nailing", "Nl" },
                    { "nail", "Nl" },
                    { "part", "Pa" },
                    { "parts", "Pa" },
                    { "families", "Fms" },
                    { "family", "Fm" },
                    { "categories", "Cats" },
                    { "category", "Cat" },
                    { "filter", "Flt" },
                    { "types", "Tp" },
                    { "type", "Tp" },
                    { "groups", "Gp" },
                    { "group", "Gp" },
                    { "configurations",  "Cfg" },
                    { "configuration", "Cfg" },
                    { "configs", "Cfg" },
                    { "config", "Cfg" },
                    { "placement", "Plc" },
                    { "place", "Plc" },
                    { "expander", "Exp" },
                    { "connections", "Cnn" },
                    { "connection", "Cnn" },
                    { "selection", "Sel" },
                    { "select", "Sel" },
                    { "tab", "Tb" },
                    { "manage", "Mng" },
                    { "main", "Mn" },
                    { "menu", "M" },
                    { "items", "I" },
                    { "item", "I" },
                    { "rules", "Rl" },
                    { "rule", "Rl" },
                    { "parameters", "Prms" },
                    { "parameter", "Prm" },
                    { "information", "Inf" },
                    { "description", "Dsc" },
                    { "window", "Wdw" },
                    { "dialog", "Dlg" },
                    { "control", "Ctrl" },
                    { "button", "Btn" },
                    { "toggle", "Tgl" },
                    { "checkbox", "Chk" },
                    { "combobox", "Cb" },
                    { "browser", "Brw" },
                    { "browse", "Brw" },
                    { "layout", "Lyt" }
                };

        /// <summary>
        /// Matches "View" only when it is not followed by "s", so "LayoutView" loses it but
        /// "ViewsPanel" keeps it. The match is case-sensitive, so "Preview" is untouched.
        /// </summary>
        private static readonly Regex _viewRegex = new Regex("View(?!s)", RegexOptions.Compiled);
        /// <summary>
        /// Example: "Command: Save" becomes "Command__Save", then "Command_Save"; it then loses the
        /// case-insensitive "command" prefix and the leading underscore, ending as "SaveCmd".
        /// Truncation to 40 happens before the suffix is added, so the result can reach 43
        /// characters.
        /// </summary>
        public static string FormatCommandName(string name)
        {
            if (string.IsNullOrEmpty(name))
                return string.Empty;

            string value = Regex.Replace(name, "[\\W]", "_");
            value = Regex.Replace(value, "_+", "_");
            value = value.First40();
            value = value.Trim('_');
            if (value.StartsWith("command", StringComparison.OrdinalIgnoreCase))
            {
                value = value.Substring("command".Length).TrimStart('_');
            }

            // Only a lowercase leading "c" is removed, so "cExport" becomes "ExportCmd" while
            // "Copy" becomes "CopyCmd".
            if (value.StartsWith("c"))
            {
                value = value.Substring(1);
            }
            if (!value.EndsWith("Cmd"))
            {
                value += "Cmd";
            }
            return value;
        }
        public static string FormatUiElementName(string name)
        => name?.RemoveInvalidSymbols().RemoveExcludedWords().First40().Trim('_');
        public static string FormatParentName(string parent)
        {
            // Keeps the last dot-separated segment, so "App.Views.MainWindow" yields "MainWindow".
            // A null parent becomes an empty string rather than null.
            var value = parent?.Split('.')?.LastOrDefault() ?? "";

            return FormatUiElementName(value);
        }
        /// <summary>
        /// Example: "OpenFamily" splits into "Open Family", maps "Family" to "Fm" and truncates to
        /// "Ope" and "Fm". These join to "OpeFm", which becomes "OpeFmBtn".
        /// </summary>
        public static string FormatButtonName(string button)
        => FormatUiElementName(button.MakeAbbreviations("", 3, true) + "Btn");
        public static string FormatToggleButtonName(string button)
        => FormatUiElementName(button.MakeAbbreviations("", 3, true) + "Tgl");
        public static string FormatCheckBoxNameChecked(string button)
        => FormatUiElementName(button.MakeAbbreviations("", 3, true) + "Chk");
        public static string FormatCheckBoxNameUnchecked(string button)
        => FormatUiElementName(button.MakeAbbreviations("", 3, true) + "UnChk");

        public static string FormatAdditionalInfo(string text)
        => text?.RemoveInvalidSymbols().RemoveExcludedWords().First100().Trim('_');

        private static string RemoveInvalidSymbols(this string name)
        {
            if (string.IsNullOrEmpty(name))
                return string.Empty;
            var sb = new StringBuilder(name.Length);

            for (int i = 0; i < name.Length; i++)
            {
                var c = name[i];

                if (c == '_' && i + 1 < name.Length && name[i + 1] == '_')
                {
                    i++;
                    continue;
                }

                if (_invalidSymbols.Contains(c))
                    continue;

                sb.Append(c);
            }

            return sb.ToString();
        }
        private static string RemoveExcludedWords(this string name)
        {
            if (string.IsNullOrEmpty(name))
                return string.Empty;

            StringBuilder sb = new StringBuilder(name);

            foreach (var w in _excludedWords)
                sb = sb.Replace(w, "");

            // The final Trim removes spaces left at the ends of space-separated text from
            // MakeAbbreviations, so "View Save" becomes "Save".
            return _viewRegex.Replace(sb.ToString(), "").Trim();
        }
        public static string First40(this string name)
        {
            if (string.IsNullOrEmpty(name))
                return string.Empty;

            if (name.Length > 40)
                return name.Substring(0, 40);
            return name;
        }
        public static string First100(this string text)
        {
            if (string.IsNullOrEmpty(text))
                return string.Empty;

            if (text.Length > 100)
                return text.Substring(0, 100);

            return text;
        }
        private static string ApplyAbbriavationsMap(this string input)
        {
            // Longest keys come first so that "configurations" is tried before "config" and
            // "nailing" before "nail". The pattern is rebuilt on each call.
            string pattern = string.Join("|",
                _abbriaviationMap.Keys
                    .OrderByDescending(k => k.Length)
                    .Select(Regex.Escape));

            return Regex.Replace(input, pattern, m =>
            {
                return _abbriaviationMap.TryGetValue(m.Value.ToLower(), out string abbr) ? abbr : m.Value;
            }, RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
        }
        public static string MakeAbbreviations(this string text, string postFix = "", int length = 3, bool noJoinSymbol = false)
        {
            // Non-word characters become underscores, and each run of underscores becomes a single
            // space, so "Save-As" turns into "Save As".
            string normalized = Regex.Replace(text, @"[\W]", "_");
            normalized = Regex.Replace(normalized, "_+", " ");
            normalized = RemoveExcludedWords(normalized);

            // Camel-case splitting happens only for text without spaces, so "SelectionFilter"
            // becomes "Selection Filter". Trim removes the empty piece before the first capital.
            if (!normalized.Contains(" "))
                normalized = (string.Join(" ", Regex.Split(normalized, "(?=[A-Z])"))).Trim();

            normalized = ApplyAbbriavationsMap(normalized).Trim();

            // Each word is cut to at most length characters and joined with nothing or with "_";
            // with the defaults, "Sel Flt" gives "Sel_Flt".
            return string.Join(noJoinSymbol ? "" : "_", normalized.Split(' ')
                .Select(w => w.Substring(0, Math.Min(length, w.Length)))) + postFix;
        }
    }
}

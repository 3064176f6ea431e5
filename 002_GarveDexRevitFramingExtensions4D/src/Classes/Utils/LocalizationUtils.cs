using System;
using System.Collections.Generic;
using System.Windows.Documents;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Utils
{
    public static class LocalizationUtils
    {
        /// <summary>
        /// The inlines of a localized text whose parts between &lt;b&gt; and &lt;/b&gt; are bold.
        /// </summary>
        public static List<Inline> GetInlinesList(string text)
        {
            var inlines = new List<Inline>();
            var isBold = false;
            foreach (var str in text.Split(new[] { "<b>", "</b>" }, StringSplitOptions.None))
            {
                inlines.Add(isBold ? new Bold(new Run(str)) : new Run(str));
                isBold = !isBold;
            }

            return inlines;
        }
    }
}

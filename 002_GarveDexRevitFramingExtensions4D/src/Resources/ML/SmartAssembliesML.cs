/*
 * Sets the SmartAssemblies resource culture from Ac.Mui.Localization.Language, and GetString
 * replaces each literal backslash-n pair in a string with Environment.NewLine.
 */
using System;

namespace GarveDex.Revit.FramingExtensions4D.Resources.ML
{
    public class SmartAssembliesML
    {
        public static void Init()
        {
            SmartAssemblies.Culture = new System.Globalization.CultureInfo(Ac.Mui.Localization.Language);
        }

        public static string GetString(string defaultValue)
        {
            return defaultValue.Replace(@"\n", Environment.NewLine);
        }
    }

   
}

/*
 * Turns the file's lines into a Package in one pass. A section header decides whether the "key =
 * value" lines after it go to the package or to a new component. Each pair is then set on a
 * definition property, or added as a parameter.
 */
using System;

namespace Ac.Products
{
    /// <summary>
    /// Reads the product data file: a "[Package]" section and one "[Component id]" section a component,
    /// each with "key = value" lines; Id, DisplayName, the versions and Solution fill the definition, every
    /// other key is a parameter. Lines starting with ';' are comments.
    /// </summary>
    internal static class ProductDataFile
    {
        internal static Package Read(string[] lines)
        {
            var package = new Package();
            // Null while lines belong to the package; a "[Component id]" header sets it.
            Component component = null;
            foreach (var raw in lines)
            {
                var line = raw.Trim();
                if (line.Length == 0 || line.StartsWith(";"))
                {
                    continue;
                }
                if (line.StartsWith("["))
                {
                    // "[Component Walls]" gives "Component Walls", and so the id "Walls". Any
                    // other header, "[Package]" included, sends the lines after it to the package.
                    var section = line.Trim('[', ']').Trim();
                    // Reset here, so a non-component header stops lines from landing in the
                    // previous component.
                    component = null;
                    if (section.StartsWith("Component ", StringComparison.Ordinal))
                    {
                        component = new Component();
                        component.Definition.Id = section.Substring("Component ".Length).Trim();
                        package.Components.Add(component);
                    }
                    continue;
                }
                // The split is at the first '=', so "Note = a=b" gives the key "Note" and the
                // value "a=b".
                var split = line.IndexOf('=');
                if (split < 0)
                {
                    continue;
                }
                var key = line.Substring(0, split).Trim();
                var value = line.Substring(split + 1).Trim();
                if (component != null)
                {
                    SetComponentValue(component, key, value);
                }
                else
                {
                    SetPackageValue(package, key, value);
                }
            }
            return package;
        }

        private static void SetPackageValue(Package package, string key, string value)
        {
            switch (key)
            {
                case "Id": package.Definition.Id = value; break;
                case "DisplayName": package.DisplayName = value; break;
                case "Solution": package.Definition.Solution = value; break;
                // The keys match case-sensitively. A version that is not an integer makes
                // int.Parse throw, and Read stops with that exception.
                case "VersionMajor": package.Definition.VersionMajor = int.Parse(value); break;
                case "VersionMinor": package.VersionMinor = int.Parse(value); break;
                case "VersionBuild": package.VersionBuild = int.Parse(value); break;
                // A repeated definition key keeps its last value. A repeated parameter is added
                // again, and Parameters.GetValue returns the first one.
                default: package.Parameters.Add(new Parameter(key, value)); break;
            }
        }

        private static void SetComponentValue(Component component, string key, string value)
        {
            switch (key)
            {
                case "DisplayName": component.DisplayName = value; break;
                case "DisplayVersion": component.DisplayVersion = value; break;
                // A component's id comes only from its header; an "Id" key here becomes a
                // parameter.
                default: component.Parameters.Add(new Parameter(key, value)); break;
            }
        }
    }
}

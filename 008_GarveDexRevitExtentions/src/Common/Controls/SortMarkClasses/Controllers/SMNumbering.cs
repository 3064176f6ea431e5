/*
 * Gathers the parameters offered for a category, and numbers and marks elements. SortMarkElements
 * builds a DataTable with one row per element, holding the element itself, a group key and one
 * column per grouping, sorting, mark-part, number and mark parameter; SMParameterReader fills
 * those values. Rows are split by group key, sorted within each group, numbered, and turned into
 * mark strings by BuildMark. Each mark is written back through SMParameterWriter, and the outcome
 * decides whether the element joins the renumbered list or the failure list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.ElementExtentions;
using GarveDex.Revit.Extentions.Common.Controls.SortMarkClasses.Config;
using GarveDex.Utilities.SerializationUtils;

namespace GarveDex.Revit.Extentions.Common.Controls.SortMarkClasses.Controllers
{
    /// <summary>
    /// Gives the number of a row of the numbering table: the next number of its group.
    /// </summary>
    public interface ISMNumberProvider
    {
        string ResultColumn { get; set; }

        SerializableDictionary<string, int> LastNumbers { get; set; }

        DataRow Provide(DataRow row);
    }

    /// <summary>
    /// The parameters that the elements of a category have, as sorting and marking offers them.
    /// </summary>
    public static class SMParameterAnalizer
    {
        /// <summary>
        /// The parameters given, or else those the elements (the distinct ones where given) and their types hold,
        /// with the computed number of the configuration.
        /// </summary>
        public static SMParameters CollectParameters(SMConfig config, List<Element> elements, List<Element> distinctElements,
            List<Parameter> instanceParameters, List<Parameter> typeParameters)
        {
            // distinctElements wins over elements; when both are null, no element parameters are
            // read, but the computed number parameter is still added.
            var analysed = distinctElements ?? elements ?? new List<Element>();
            var result = new SMParameters();
            // Given instanceParameters are used as they are and the elements are not read. Every
            // candidate goes through AddIfNotContains, so whatever appears on many elements is
            // filtered there.
            foreach (var parameter in instanceParameters ?? analysed.SelectMany(e => e.GetOrderedParameters()))
            {
                result.AddIfNotContains(SMParameter.FromParameter(parameter, SMParameter.ParameterSource.instance));
            }
            // Elements without a document or a resolvable type give null and are dropped. This
            // query is only enumerated when typeParameters is null.
            var types = analysed.Select(e => e.Document?.GetElement(e.GetTypeId())).Where(t => t != null);
            foreach (var parameter in typeParameters ?? types.SelectMany(t => t.GetOrderedParameters()))
            {
                result.AddIfNotContains(SMParameter.FromParameter(parameter, SMParameter.ParameterSource.type));
            }
            // With a null config the argument passed here is null.
            result.AddIfNotContains(config?.PredefinedParameters.ParameterSortMarkNumber);
            return result;
        }
    }

    /// <summary>
    /// Sorts the elements of a configuration, numbers them within their groups and writes their marks.
    /// </summary>
    public static class SMNumbering
    {
        public const string ElementColumn = "Element";

        public const string GroupColumn = "SortMarkGroupID";

        public static string DBValueToString(object value)
        {
            // Both null and DBNull give null rather than "", so callers can substitute with ??.
            // Invariant culture makes 1.5 read "1.5" on any locale.
            return value == null || value is DBNull ? null : Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The number as letters, startNr giving "A": with startNr 1, 1 is "A", 26 "Z" and 27 "AA"; below startNr
        /// nothing.
        /// </summary>
        public static string NumberToLetter(int number, int startNr)
        {
            if (startNr > number)
            {
                return "";
            }
            string letters = "";
            // Bijective base 26: for number 28 and startNr 1, n=28 gives 'B', then n=(27)/26=1
            // gives 'A', so the result is "AB". When number equals startNr, the result is "A".
            for (int n = number - startNr + 1; n > 0; n = (n - 1) / 26)
            {
                letters = (char)('A' + (n - 1) % 26) + letters;
            }
            return letters;
        }

        public static string BuildMark(IEnumerable<SMMarkPart> parts, DataRow row)
        {
            // Parts without a parameter add only their prefix, and a DBNull value adds nothing.
            // For example, prefixes "B-" and "" over values "L1" and 3 give "B-L13". Every part's
            // parameter must be a column of the row.
            return string.Concat(parts.Select(part => part.Prefix
                + (part.Parameter == null ? string.Empty : DBValueToString(row[part.Parameter.ID().Value]))));
        }

        public static void SortMarkElements(DocumentContainer docH, List<Element> elements, SMConfig config, out List<Element> sortedElements)
        {
            sortedElements = new List<Element>();
            var failWarnings = new List<Tuple<Element, RenumberSetParameterResult>>();
            // Failure reasons are collected and then dropped; sortedElements holds only elements
            // whose mark was written.
            SortMarkElements(docH, elements, config, ref sortedElements, ref failWarnings);
        }

        /// <summary>
        /// The elements whose mark was written go to renumberedElements, in numbering order; the others, with why,
        /// to failWarnings.
        /// </summary>
        public static void SortMarkElements(DocumentContainer docH, List<Element> elements, SMConfig config,
            ref List<Element> renumberedElements, ref List<Tuple<Element, RenumberSetParameterResult>> failWarnings)
        {
            // This union decides the table's columns. The number and mark columns are always
            // included, so the later writes to them have a target; a repeated column name would
            // make Columns.Add throw DuplicateNameException.
            var parameters = new SMParameters();
            parameters.AddRangeIfNotContains(config.ParamsGroupBy);
            parameters.AddRangeIfNotContains(config.ParamsSortBy);
            parameters.AddRangeIfNotContains(config.Mark.Select(part => part.Parameter).Where(p => p != null));
            parameters.AddIfNotContains(config.PredefinedParameters.ParameterSortMarkNumber);
            parameters.AddIfNotContains(config.PredefinedParameters.ParameterSortMark);

            var table = new DataTable();
            table.Columns.Add(ElementColumn, typeof(Element));
            table.Columns.Add(GroupColumn, typeof(string));
            foreach (var parameter in parameters)
            {
                // Each reader value must fit the column's DisplaySystemType, or the row assignment
                // fails.
                table.Columns.Add(parameter.ID().Value, parameter.DisplaySystemType());
            }

            // One reader serves every element. SetElement resets its cached shape, so a shape
            // signature is computed at most once per element.
            var reader = SMParameterReader.Create().SetShapeCalculator(new SMShapeCalculator(docH));
            foreach (var element in elements)
            {
                reader.SetElement(element);
                var row = table.NewRow();
                row[ElementColumn] = element;
                foreach (var parameter in parameters)
                {
                    row[parameter.ID().Value] = reader.GetParameterValueAsDBValue(element, parameter, config);
                }
                // The key is built after the values are filled in, because it reads the row's
                // group-by columns.
                row[GroupColumn] = GroupKey(config, element, row);
                table.Rows.Add(row);
            }

            var sortColumns = config.ParamsSortBy.Select(p => p.ID().Value).ToList();
            var numberColumn = config.PredefinedParameters.ParameterSortMarkNumber.ID().Value;
            var markColumn = config.PredefinedParameters.ParameterSortMark.ID().Value;

            // GroupBy keeps first-seen order; ordering keys ordinally makes the group sequence
            // independent of element order. Numbering restarts in each group.
            foreach (var group in table.Rows.Cast<DataRow>().GroupBy(r => (string)r[GroupColumn]).OrderBy(g => g.Key, StringComparer.Ordinal))
            {
                var rows = Sort(group, sortColumns, config.SortByLines).ToList();
                // Reversing makes the last sorted row number 1: rows sorted A, B, C become C=1,
                // B=2, A=3.
                if (config.NumberingType == SMNumberingType.DescendingContinuous)
                {
                    rows.Reverse();
                }
                // Continuous types give every row a new number. Other types repeat a number while
                // all sort columns are equal, so sort values 5, 5, 7 give 1, 1, 2. Rows differing
                // only by line position share a number.
                bool continuous = config.NumberingType == SMNumberingType.Continuous || config.NumberingType == SMNumberingType.DescendingContinuous;
                int number = 0;
                DataRow previous = null;
                foreach (var row in rows)
                {
                    if (continuous || previous == null || sortColumns.Any(c => CompareValues(previous[c], row[c]) != 0))
                    {
                        number++;
                    }
                    // The number goes only into the table; it reaches the element only if a mark
                    // part reads the number column.
                    row[numberColumn] = number;
                    previous = row;
                }
                if (config.NumberingType == SMNumberingType.DescendingContinuous)
                {
                    // Restores sorted order so that marks are written, and renumbered elements are
                    // listed, in sort order.
                    rows.Reverse();
                }
                foreach (var row in rows)
                {
                    var element = (Element)row[ElementColumn];
                    row[markColumn] = BuildMark(config.Mark, row);
                    // The mark is written from the row's mark column, so what is stored in the
                    // table and what is written match.
                    var result = SMParameterWriter.SetParameterValueFromDBValue(element, config.PredefinedParameters.ParameterSortMark, row[markColumn]);
                    if (result == RenumberSetParameterResult.Set)
                    {
                        renumberedElements.Add(element);
                    }
                    else
                    {
                        failWarnings.Add(Tuple.Create(element, result));
                    }
                }
            }
        }

        private static string GroupKey(SMConfig config, Element element, DataRow row)
        {
            // A missing value becomes "NULL", and the parts are joined with "---". For example,
            // "Wall" and DBNull with ByLevel on level 311 give "Wall---NULL---311". Without
            // group-by parameters or an extra part, the key is "" and all rows form one group.
            var parts = config.ParamsGroupBy.Select(p => DBValueToString(row[p.ID().Value]) ?? "NULL").ToList();
            if (config.NumberingType == SMNumberingType.ByLevel)
            {
                parts.Add(element.LevelId?.ToString() ?? "NULL");
            }
            else if (config.NumberingType == SMNumberingType.BeamOrBeamSystemTypeName)
            {
                parts.Add(element.Document?.GetElement(element.GetTypeId())?.Name ?? "NULL");
            }
            return string.Join("---", parts);
        }

        private static IEnumerable<DataRow> Sort(IEnumerable<DataRow> rows, List<string> sortColumns, bool byLines)
        {
            var comparer = Comparer<object>.Create(CompareValues);
            // Constant first key so that each sort column can be chained with ThenBy. LINQ
            // ordering is stable, so fully equal rows keep table order.
            var ordered = rows.OrderBy(r => 0);
            foreach (var column in sortColumns)
            {
                ordered = ordered.ThenBy(r => r[column], comparer);
            }
            if (byLines)
            {
                // Ties are broken by the start point's X, then Y, then Z.
                ordered = ordered.ThenBy(r => LineStart(r).X).ThenBy(r => LineStart(r).Y).ThenBy(r => LineStart(r).Z);
            }
            return ordered;
        }

        private static XYZ LineStart(DataRow row)
        {
            switch (((Element)row[ElementColumn]).Location)
            {
                case LocationCurve curve when curve.Curve != null:
                    return curve.Curve.GetEndPoint(0);
                case LocationPoint point when point.Point != null:
                    return point.Point;
                // Elements with no curve or point location sort as if at the origin.
                default:
                    return XYZ.Zero;
            }
        }

        /// <summary>
        /// Empty values first; numbers by value; the rest by text.
        /// </summary>
        private static int CompareValues(object a, object b)
        {
            bool aEmpty = a == null || a is DBNull;
            bool bEmpty = b == null || b is DBNull;
            if (aEmpty || bEmpty)
            {
                // Two empty values are equal, and an empty value sorts before any other.
                return aEmpty == bEmpty ? 0 : aEmpty ? -1 : 1;
            }
            if (a is IComparable comparable && a.GetType() == b.GetType())
            {
                return comparable.CompareTo(b);
            }
            // Values of different types are compared as invariant text: int 2 against double 1.5
            // compares "2" with "1.5", so 1.5 comes first; 10 against "9" puts "10" first.
            return string.CompareOrdinal(DBValueToString(a), DBValueToString(b));
        }
    }
}

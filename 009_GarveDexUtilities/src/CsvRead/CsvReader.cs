using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using CsvHelper;
using CsvHelper.Configuration;

namespace GarveDex.Utilities.CsvRead
{
    public static class CsvReader
    {
        /// <summary>
        /// Reads a CSV file whose rows hold several tables side by side, one a group of columns: for each group, a
        /// row of its values by column name (null for an empty cell). With a header record the columns are found
        /// by their names in the first line; without one the groups follow each other from the first column.
        /// Null where the file can't be read.
        /// </summary>
        public static List<List<Dictionary<string, object>>> ReadMultipleFromFile(string path, List<List<string>> columnGroups,
            bool hasHeaderRecord, string delimiter, bool skipEmptyRows)
        {
            try
            {
                var configuration = new CsvConfiguration(CultureInfo.InvariantCulture) { Delimiter = delimiter, HasHeaderRecord = false };
                using (var reader = new StreamReader(path))
                using (var parser = new CsvParser(reader, configuration))
                {
                    var columns = columnGroups.SelectMany(g => g).ToList();
                    if (hasHeaderRecord)
                    {
                        if (!parser.Read())
                        {
                            return null;
                        }

                        columns = parser.Record.Select(h => h.Trim()).ToList();
                    }

                    var tables = columnGroups.Select(_ => new List<Dictionary<string, object>>()).ToList();
                    while (parser.Read())
                    {
                        var record = parser.Record;
                        for (var i = 0; i < columnGroups.Count; i++)
                        {
                            var row = columnGroups[i].ToDictionary(c => c, c => Cell(record, columns.IndexOf(c)));
                            if (!skipEmptyRows || row.Values.Any(v => v != null))
                            {
                                tables[i].Add(row);
                            }
                        }
                    }

                    return tables;
                }
            }
            catch (IOException)
            {
                return null;
            }
        }

        private static object Cell(string[] record, int index)
        {
            var value = index >= 0 && index < record.Length ? record[index].Trim() : "";
            return value.Length == 0 ? null : value;
        }
    }
}

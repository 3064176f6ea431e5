/*
 * Numbers rows by keeping a running counter per group key in LastNumbers, a serializable
 * dictionary the caller supplies. The counter persists across calls on the same instance.
 */
using System.Data;
using GarveDex.Common.ValueProviders.Interfaces;
using GarveDex.ElementExtentions;
using GarveDex.Revit.Extentions.Common.Controls.SortMarkClasses.Controllers;
using GarveDex.Utilities.SerializationUtils;

namespace GarveDex.Revit.FramingExtensions4D.SortMark.BuisnessLogic.OneByOneMarking.Services.SMNumbers
{
    public class SMNumberProvider : ISMNumberProvider
    {
        private DocumentContainer _docH;
        private string _groupByColumn;

        public string ResultColumn { get; set; }

        public SerializableDictionary<string, int> LastNumbers { get; set; } = new SerializableDictionary<string, int>();

        public SMNumberProvider(DocumentContainer docH, SerializableDictionary<string, int> lastNumbers, string groupByColumn, string resultColumn)
        {
            _docH = docH;
            this.LastNumbers = lastNumbers;
             _groupByColumn = groupByColumn;
             ResultColumn = resultColumn;
        }

        /// <summary>
        /// The group column's string value keys the counter, with null mapped to an empty key. The
        /// first row of a group gets 1 and each later row gets the previous value plus one, so keys
        /// 'A', 'B', 'A' are numbered 1, 1, 2. The counter changes in the shared dictionary before
        /// the row is returned.
        /// </summary>
        public DataRow Provide(DataRow row)
        {
            var key1 = SMNumbering.DBValueToString(row[_groupByColumn]) ?? "";
            if (!LastNumbers.ContainsKey(key1))
            {
                LastNumbers[key1] = 1;
            }
            else
            {
                LastNumbers[key1]++;
            }
            row[ResultColumn] = LastNumbers[key1];
            return row;
        }
        
    }
}

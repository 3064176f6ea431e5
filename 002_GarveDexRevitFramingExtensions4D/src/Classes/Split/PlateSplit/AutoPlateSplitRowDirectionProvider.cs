/*
 * Picks, for each plate row, which end of the plate automatic splitting measures from: 0 for the
 * start, 1 for the end. The choice alternates from row to row, so splits in neighbouring rows
 * start from opposite ends. The top and bottom row counts are fixed in the constructor, and the
 * parity of each count sets where the pattern begins. GetRowCount is static, so callers use it to
 * find those counts before they build the provider.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Split.PlateSplit {
    public class AutoPlateSplitRowDirectionProvider {
        #region CTOR

        private readonly int _topRowCount;
        private readonly int _bottomRowCount;
        private readonly bool _splitTopBottomPlatesFromSameSide;

        public AutoPlateSplitRowDirectionProvider(ToolSettings toolSettings, int topRowCount, int bottomRowCount) {
            _topRowCount = topRowCount;
            _bottomRowCount = bottomRowCount;
            _splitTopBottomPlatesFromSameSide = toolSettings.SplitTopBottomPlatesFromSameSide;
        }

        #endregion

        #region HELPER METHODS

        /// <summary>
        /// The count is the highest row index plus one, not the number of tuples. For example,
        /// indices 0 and 2 give 3. A null or empty input gives 0.
        /// </summary>
        public static int GetRowCount<T>(IEnumerable<Tuple<int, T>> rows) {
            if (rows != null && rows.Any()) {
                return rows.Max(x => x.Item1) + 1;
            }
            return 0;
        }

        public int GetTopSplitFromEndPoint(int rowNumber) {
            // With exactly one top row and one bottom row, both would otherwise get end 0.
            // Shifting the top row number by one makes the top plate split from the opposite end
            // to the bottom plate, unless the setting asks for the same side.
            if (_topRowCount == 1 && _bottomRowCount == 1 && !_splitTopBottomPlatesFromSameSide) {
                rowNumber++;
            }
            return GetSplitFromEndPoint(rowNumber, _topRowCount);
        }

        public int GetBottomSplitFromEndPoint(int rowNumber) {
            return GetSplitFromEndPoint(rowNumber, _bottomRowCount);
        }



        public int GetTopCoverOppositeOffset() {
            if(_topRowCount == 0) {
                return 0;
            }
            return 1;
        }

        public int GetBottomPadOppositeOffset(int bottomPadRowCount) {
            if(_bottomRowCount == 0) {
                return 0;
            }
            // An odd number of pad rows gives an offset of 1, which flips the parity of every pad
            // row.
            if(bottomPadRowCount % 2 == 0) {
                return 0;
            }
            return 1;
        }

        /// <summary>
        /// The result is 0 or 1. The last row (rowCount - 1) always gets 0. For example, with a
        /// count of 2, row 0 gives 1 and row 1 gives 0. With a count of 3, the rows give 0, 1, 0.
        /// </summary>
        private static int GetSplitFromEndPoint(int rowNumber, int rowCount) {
            if(rowCount % 2 == 0) {
                return (rowNumber + 1) % 2;
            }
            return rowNumber % 2;
        }
        #endregion
    }
}

/*
 * Orders point-and-split pairs by their points along a given direction, using
 * XYZ_ByDirectionComparer, for example when sorting splits along a line.
 */
using GarveDex.Revit.FramingExtensions4D.Classes.Split.PlateSplit;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using GarveDex.Geometry.Comparers;


namespace GarveDex.Revit.FramingExtensions4D.Classes.Split
{
    public class TupleXYZComparer : IComparer<Tuple<XYZ, SegmentSplitInfo>>
    {
        private XYZ_ByDirectionComparer _xyzComparer;
        public TupleXYZComparer(XYZ direction, Document doc)
        {
            _xyzComparer = new XYZ_ByDirectionComparer(direction, false);
        }
        public int Compare(Tuple<XYZ, SegmentSplitInfo> x, Tuple<XYZ, SegmentSplitInfo> y)
        {
            try
            {
                return _xyzComparer.Compare(x.Item1, y.Item1);
            }
            catch { }

            // A comparison that throws ranks the two pairs as equal.
            return 0;
        }
    }
}

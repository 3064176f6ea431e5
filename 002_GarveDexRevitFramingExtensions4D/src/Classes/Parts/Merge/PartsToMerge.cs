/*
 * Gathers groups of part ids during a merge pass and then asks Revit to create one merged part per
 * valid group. MergeParts adds a pair to the first group that already holds either id, or starts a
 * new group for them. Groups are never joined, so if the two ids sit in different groups, the
 * second id is added to the first group as well. IsAlreadyInMerge lets callers skip ids that are
 * already grouped.
 */
using GarveDex.Common;
using GarveDex.Geometry;
using GarveDex.Geometry.DataClasses;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Parts.Merge
{
    public class PartsToMerge
    {
        List<List<ElementId>> _merge = new List<List<ElementId>>();

        public List<List<ElementId>> Merge
        {
            get { return _merge; }
            set { _merge = value; }
        }

        public void MergeParts(ElementId p1, ElementId p2)
        {
            var mergeGroup = _merge.Find(x => x.Contains(p1));
            if (mergeGroup == null)
            {
                mergeGroup = _merge.Find(x => x.Contains(p2));
            }

            if (mergeGroup == null)
            {
                List<ElementId> newMergeGroup = new List<ElementId> { p1, p2 };
                _merge.Add(newMergeGroup);
            }
            else
            {
                if (!mergeGroup.Contains(p1))
                {
                    mergeGroup.Add(p1);
                }

                if (!mergeGroup.Contains(p2))
                {
                    mergeGroup.Add(p2);
                }
            }
        }

        internal bool IsAlreadyInMerge(ElementId p1)
        {
            return _merge.Any(x => x.Contains(p1));
        }

        /// <summary>
        /// Groups that fail the Revit merge-validity check are skipped. An exception stops the loop
        /// and keeps the result so far.
        /// </summary>
        internal bool MergePartsRevit(Document doc)
        {
            bool ret = false;

            try
            {
                foreach (var item in Merge)
                {
                    if (PartUtils.ArePartsValidForMerge(doc, item))
                    {
                        // The OR keeps the result true once any group has produced a merged part.
                        ret = PartUtils.CreateMergedPart(doc, item) != null || ret;
                    }
                }
            }
            catch (Exception)
            {

            }

            return ret;
        }
    }

}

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
            var list = _merge.Find(x => x.Contains(p1));
            if (list == null)
            {
                list = _merge.Find(x => x.Contains(p2));
            }

            if (list == null)
            {
                List<ElementId> ln = new List<ElementId> { p1, p2 };
                _merge.Add(ln);
            }
            else
            {
                if (!list.Contains(p1))
                {
                    list.Add(p1);
                }

                if (!list.Contains(p2))
                {
                    list.Add(p2);
                }
            }
        }

        internal bool IsAlreadyInMerge(ElementId p1)
        {
            return _merge.Any(x => x.Contains(p1));
        }

        internal bool MergePartsRevit(Document doc)
        {
            bool ret = false;

            try
            {
                foreach (var item in Merge)
                {
                    if (PartUtils.ArePartsValidForMerge(doc, item))
                    {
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

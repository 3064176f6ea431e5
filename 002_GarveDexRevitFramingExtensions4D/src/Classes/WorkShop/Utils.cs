/*
 * Builds the crop settings choices for a document: first a localized "none" entry whose id is
 * "-1", then one entry per view from GetViewsForCropSettings, keyed by the view's UniqueId. Each
 * view's title is split into a group name and a view name. CropSettingsView equality and hashing
 * use ViewId alone, so two entries with the same id are equal whatever their names.
 */
using System;
using System.Collections.Generic;
using GarveDex.ElementUtils;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using Autodesk.Revit.DB;
using Ac.Mui;

namespace GarveDex.Revit.FramingExtensions4D.Classes.WorkShop
{
    public static class Utils
    {
        /// <summary>
        /// The title is split on ':'. The last part becomes the view name and the second-to-last
        /// the group. With three parts, the first part is prefixed to the name: "A : B : C" gives
        /// name "A-C" and group "B", while "Floor Plan: Level 1" gives name "Level 1" and group
        /// "Floor Plan".
        /// </summary>
        public static List<CropSettingsView> GetViewsForCropSettings(Document doc)
        {
            var viewsForBox = doc.GetViewsForCropSettings();
            var viewGroups = new List<CropSettingsView>();

            // The placeholder uses the "-1" id, so IsApplicable reports false for it.
            viewGroups.Add(new CropSettingsView(Localization.GetString("cNone"), "", "-1"));

            foreach (var view in viewsForBox)
            {
                var split = view.Title.Split(':');
                string viewName = split[split.Length - 1].Trim();
                string viewGroupName = split[split.Length - 2].Trim();
                if (split.Length == 3)
                {
                    viewName = split[0].Trim() + "-" + viewName;
                }
                viewGroups.Add(new CropSettingsView(viewName, viewGroupName, view.UniqueId));
            }

            return viewGroups;
        }
        
    }
    public class CropSettingsView
    {
        /// <summary>
        /// The default ViewId and the IsApplicable test share this value, so an entry built without
        /// an id is not applicable.
        /// </summary>
        private const string NonExistingViewId = "-1";

        public string ViewName { get; set; }
        public string ViewGroupName { get; set; }
        public string ViewId { get; set; }

        public CropSettingsView() { }

        public CropSettingsView(string viewName, string viewGroupName = "", string viewId = NonExistingViewId)
        {
            ViewName = viewName;
            ViewGroupName = viewGroupName;
            ViewId = viewId;
        }

        public bool IsApplicable()
        {
            return ViewId != NonExistingViewId;
        }

        protected bool Equals(CropSettingsView other)
        {
            return ViewId == other.ViewId;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Requires the exact same runtime type, so a subclass instance never equals a base
            // instance with the same ViewId.
            if (obj.GetType() != GetType()) return false;
            return Equals((CropSettingsView) obj);
        }

        public override int GetHashCode()
        {
            return ViewId.GetHashCode();
        }
    }
}

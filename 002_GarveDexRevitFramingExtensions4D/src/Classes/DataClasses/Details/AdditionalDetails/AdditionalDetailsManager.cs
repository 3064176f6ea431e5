/*
 * Keeps, for one frame, the unique ids of extra detail elements placed on it, and turns them back
 * into live elements for listing or deletion. Ids are persisted through one combined list. Six
 * older per-inserter lists are still read on deserialization but never written. Their contents are
 * merged into the combined list the first time it is read while empty.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using System.ComponentModel;
using GarveDex.ElementExtentions;
using GarveDex.ElementUtils;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Details.AdditionalDetails
{
    public class AdditionalDetailsManager
    {
        public AdditionalDetails Settings { get; set; }

        /// <summary>
        /// XmlSerializer calls ShouldSerialize{Property} before writing a property. Returning false
        /// keeps the six InserterDetails lists out of saved XML, while old XML can still fill them
        /// on load.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeInserterDetails()
        {
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeInserterDetails1()
        {
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeInserterDetails2()
        {
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeInserterDetails3()
        {
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeInserterDetails4()
        {
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeInserterDetails5()
        {
            return false;
        }

        /// <summary>
        /// List of ids for Additional Elements.
        /// Some of the Ids might not exist (deleted).
        /// </summary>
        public List<string> AdditionalDetails
        {
            get
            {
                // The merge happens only while the combined list is empty. For example,
                // InserterDetails ["a"] and InserterDetails2 ["b","c"] give ["a","b","c"]. Once
                // the list holds anything, later changes to the inserter lists are not picked up.
                if (!_additionalDetails.Any())
                {
                    if (InserterDetails.Any() || InserterDetails1.Any() || InserterDetails2.Any()
                            || InserterDetails3.Any() || InserterDetails4.Any() || InserterDetails5.Any()
                    )
                    {
                        _additionalDetails.AddRange(InserterDetails);
                        _additionalDetails.AddRange(InserterDetails1);
                        _additionalDetails.AddRange(InserterDetails2);
                        _additionalDetails.AddRange(InserterDetails3);
                        _additionalDetails.AddRange(InserterDetails4);
                        _additionalDetails.AddRange(InserterDetails5);
                    }
                }

                return _additionalDetails;
            }
            set
            {
                _additionalDetails = value;
            }
        }

        public List<string> InserterDetails { get; set; } = new List<string>();
        public List<string> InserterDetails1 { get; set; } = new List<string>();
        public List<string> InserterDetails2 { get; set; } = new List<string>();
        public List<string> InserterDetails3 { get; set; } = new List<string>();
        public List<string> InserterDetails4 { get; set; } = new List<string>();
        public List<string> InserterDetails5 { get; set; } = new List<string>();
        
        private List<string> _additionalDetails = new List<string>();

        public AdditionalDetailsManager()
        {

        }

        public AdditionalDetailsManager(AdditionalDetails settings)
        {
            Settings = settings;
        }

        /// <summary>
        /// Resolves each stored id in the document. Ids of deleted elements, or of elements that
        /// are not a FamilyInstance, come back null and are removed before returning.
        /// </summary>
        public List<FamilyInstance> GetAllBeams(Document doc)
        {
            var collector = new List<FamilyInstance>();

            // If an exception occurs part way through, the elements resolved so far are kept and
            // the call does not fail.
            try
            {
                foreach (var item in AdditionalDetails)
                {
                    collector.Add(CollectorUtils.GetElement(doc, item) as FamilyInstance);
                }
            }
            catch
            {
                
            }

            collector.RemoveAll(x => x == null);

            return collector;
        }

        /// <summary>
        /// Deletes from the document those of the elements that are additional details of this frame.
        /// </summary>
        public void DeleteAdditionalDetails(Document doc, List<string> uniqueIds)
        {
            // Only ids found both in this frame's list and in the requested list are deleted. The
            // intersection is copied with ToList before any deletion, and ids whose element no
            // longer exists are skipped. doc.Delete needs a transaction opened by the caller.
            foreach (var uniqueId in AdditionalDetails.Where(uniqueIds.Contains).ToList())
            {
                var element = CollectorUtils.GetElement(doc, uniqueId);
                if (element != null)
                    doc.Delete(element.Id);
            }
        }
    }
}

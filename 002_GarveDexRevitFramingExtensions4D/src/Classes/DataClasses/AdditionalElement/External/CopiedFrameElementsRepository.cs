using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Classes.Mark;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.External
{
    /// <summary>
    /// Elements from outside the frame that were put into it (stored with the frame): each by its unique id, with
    /// the kind of frame element it stands as.
    /// </summary>
    public class CopiedFrameElementsRepository
    {
        public List<CopiedFrameElement> Elements { get; set; } = new List<CopiedFrameElement>();

        public void Add(Element element, StudType studType)
        {
            Remove(element);
            Elements.Add(new CopiedFrameElement { UniqueId = element.UniqueId, StudType = studType });
        }

        public void Remove(Element element)
        {
            Elements.RemoveAll(x => x.UniqueId == element.UniqueId);
        }

        public bool Contains(Element element)
        {
            return Elements.Any(x => x.UniqueId == element.UniqueId);
        }

        public class CopiedFrameElement
        {
            public string UniqueId { get; set; }

            public StudType StudType { get; set; }
        }
    }
}

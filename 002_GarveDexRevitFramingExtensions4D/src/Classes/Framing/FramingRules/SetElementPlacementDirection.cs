/*
 * Writes stud placement direction settings: the instance method passes its stored frame and
 * document to SetStudPlacementDirectionParameters and lets that object set the parameters, while
 * the static overload writes two global placement flags straight onto any elements it is given.
 */
using System.Collections.Generic;
using GarveDex.CollectionExtensions;
using GarveDex.ElementUtils;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;


namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingRules
{
    public class SetElementPlacementDirection
    {
        private readonly TotalFrame _frame;
        private readonly Document _doc;

        public SetElementPlacementDirection(TotalFrame frame, Document doc)
        {
            _frame = frame;
            _doc = doc;
        }

        public void SetPlacementDirection()
        {
            SetStudPlacementDirectionParameters parameters = new SetStudPlacementDirectionParameters(_frame, _doc);
            parameters.SetParameters();
        }

        /// <summary>
        /// Each flag is written on its own, so both may be true or both false; the two values are
        /// not checked against each other.
        /// </summary>
        public static void SetPlacementDirection(IEnumerable<Element> elements, bool isFromStart, bool isFromEnd)
        {
            elements.ForEachExt(el =>
            {
                el.SetParameterValue(GLOBAL_PARAMETERS.PlacementIsFromStart, isFromStart);
                el.SetParameterValue(GLOBAL_PARAMETERS.PlacementIsFromEnd, isFromEnd);
            });
        }
    }
}

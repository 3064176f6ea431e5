/*
 * Bundles one Revit view with the elements to tag in it and the tagging configuration to use.
 */
using Autodesk.Revit.DB;

using GarveDex.Revit.FramingDimensioning.BusinessLogic.Factories.Helpers;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags;

using System.Collections.Generic;

internal class ElementsToTag
{
    public View View { get; set; }
    public List<ElementOrLinkedElement> ElementsComb { get; set; }
    public TaggingConfiguration TagConfig { get; set; }
}

/*
 * Turns the id sets reported in an updater's UpdaterData into element lists, resolving each id in
 * the updater's document through CollectorUtils.GetElement.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace GarveDex.ElementUtils.Extensions;

public static class TriggerUpdatedDataExtensions
{
    public static List<Element> GetAddedElements(this UpdaterData data)
    {
        var doc = data.GetDocument();
        var listElements = new List<Element>();
        // One entry is added per id, in the order the ids are enumerated, so the list length
        // always equals the id count; the modified and deleted variants follow the same pattern.
        foreach (var added in data.GetAddedElementIds())
        {
            listElements.Add(CollectorUtils.GetElement(doc, added));
        }

        return listElements;
    }   
    
    public static List<Element> GetModifiedElements(this UpdaterData data)
    {
        var doc = data.GetDocument();
        var listElements = new List<Element>();
        foreach (var added in data.GetModifiedElementIds())
        {
            listElements.Add(CollectorUtils.GetElement(doc, added));
        }

        return listElements;
    }
    
    public static List<Element> GetDeletedElements(this UpdaterData data)
    {
        var doc = data.GetDocument();
        var listElements = new List<Element>();
        foreach (var added in data.GetDeletedElementIds())
        {
            listElements.Add(CollectorUtils.GetElement(doc, added));
        }

        return listElements;
    }
}

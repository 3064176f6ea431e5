/*
 * Keeps a list of ViewTagInstance records serialized as XML in a view parameter, "AssemblyTags" by
 * default. GetViewTags reads and deserializes it, Persist serializes and writes it, and DeleteTags
 * removes each tag's element by TagUID. All three swallow exceptions.
 */
using GarveDex.ElementUtils;
using GarveDex.Utilities.SerializationUtils;
using Autodesk.Revit.DB;

namespace GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags;

public class ViewTags
{
    public List<ViewTagInstance> TagInstances
    {
        get => _tagInstances;
        set => _tagInstances = value;
    }

    private List<ViewTagInstance> _tagInstances = [];

    public ViewTags()
    {
    }

    /// <summary>
    /// Returns an empty instance when the view is null, the parameter is blank or reading throws.
    /// </summary>
    public static ViewTags GetViewTags(View view, string parameterName = "AssemblyTags")
    {
        var result = new ViewTags();
        try
        {
            if (view is not null)
            {
                var parameterValueString = view.GetParameterValueString(parameterName);
                if (!string.IsNullOrWhiteSpace(parameterValueString)) result = Serializer.DeserializeXml(parameterValueString, typeof(ViewTags), true) as ViewTags;
            }
        }
        catch
        {
        }

        return result;
    }

    public bool Persist(View viewSectionA, string parameterName = "AssemblyTags")
    {
        try
        {
            // Returns the setter's result; a null view or an exception gives false.
            if (viewSectionA is not null) return viewSectionA.SetParameterValue(parameterName, Serializer.SerializeXml(this));
        }
        catch
        {
        }

        return false;
    }

    public void DeleteTags(Document document)
    {
        try
        {
            // Null entries are skipped. An exception on one deletion ends the loop, leaving later
            // tags in place.
            foreach (var tag in TagInstances)
                if (tag != null)
                    document.DeleteElement(tag.TagUID);
        }
        catch
        {
        }
    }
}

/*
 * Holds how many rows to build from the bottom and from the top. An instance can be copied whole
 * through the copy constructor.
 */
using System.Xml.Serialization;
using GarveDex.Utilities;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;

public class BuildInPlaceRows
{
    private int _numberOfRowsFromBottom;
    private int _numberOfRowsFromTop;

    private bool _addLastRow = true;

    public BuildInPlaceRows()
    {

    }

    public BuildInPlaceRows(BuildInPlaceRows fromObject)
    {
        // Hands the copy to ReflectionUtils.CloneObject, so this constructor names no members
        // itself.
        ReflectionUtils.CloneObject(this, fromObject);
    }

    public int NumberOfRowsFromBottom
    {
        get => _numberOfRowsFromBottom;

        set
        {
            _numberOfRowsFromBottom = value;
        }
    }

    public int NumberOfRowsFromTop
    {
        get => _numberOfRowsFromTop;

        set
        {
            _numberOfRowsFromTop = value;
        }
    }
}

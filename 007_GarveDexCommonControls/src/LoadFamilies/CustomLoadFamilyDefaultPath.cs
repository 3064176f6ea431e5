/*
 * Registers a folder among Revit's library paths under an entry keyed by this component's display
 * name. Each instance wraps either a session Application or a startup ControlledApplication,
 * whichever constructor ran, and GetPaths and SetPaths prefer the former. SetAsFirst reads the
 * whole path dictionary, swaps in this component's entry and writes all of it back.
 */
using System.Collections.Generic;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.UI;
using GarveDex.Utilities.AppDomainUtils;

namespace GarveDex.CommonControls.LoadFamilies;

public class CustomLoadFamilyDefaultPath : ILibraryPathManager
{
    private readonly Application _controlledApp;
    private readonly ControlledApplication _contrl;
    private readonly string _libraryDescription = ConfigAppDomain.GetComponentDisplayName();

    public CustomLoadFamilyDefaultPath(Application controlledApp)
    {
        _controlledApp = controlledApp;
    }

    public CustomLoadFamilyDefaultPath(ControlledApplication controlledApp)
    {
        _contrl = controlledApp;
    }

    public void SetAsFirst(string path)
    {
        var currentLibraryPaths = GetPaths();

        // Removing first keeps Add from throwing on an existing key, so repeated calls just
        // replace this component's path.
        if (currentLibraryPaths.ContainsKey(_libraryDescription))
        {
            currentLibraryPaths.Remove(_libraryDescription);
        }

        currentLibraryPaths.Add(_libraryDescription, path);
        SetPaths(currentLibraryPaths);
    }

    public void Remove()
    {
    }

    private void SetPaths(IDictionary<string, string> libraryPaths)
    {
        if (_controlledApp != null)
        {
            _controlledApp?.SetLibraryPaths(libraryPaths);
            return;
        }

        _contrl?.SetLibraryPaths(libraryPaths);
    }

    private IDictionary<string,string> GetPaths()
    {
        if (_controlledApp != null)
        {
            return _controlledApp.GetLibraryPaths();
        }

        if (_contrl != null)
        {
            return _contrl.GetLibraryPaths();
        }

        // With neither application set, SetAsFirst edits this empty dictionary and SetPaths then
        // writes it nowhere.
        return new Dictionary<string, string>();
    }
}

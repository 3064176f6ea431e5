/*
 * Adds or replaces one entry in Revit's library-path table, keyed by the component display name
 * plus the configuration prefix. It works through the Application or the ControlledApplication,
 * whichever constructor was used. SetAsFirst reads the whole table, swaps in the new path and
 * writes the table back.
 */
using System.Collections.Generic;
using Autodesk.Revit.ApplicationServices;
using ControlledApplication = Autodesk.Revit.ApplicationServices.ControlledApplication;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Library
{
    public class CustomLoadFamilyDefaultPath : ILibraryPathManager
    {
        public CustomLoadFamilyDefaultPath(Application controlledApp)
        {
            _controlledApp = controlledApp;
        }

        public CustomLoadFamilyDefaultPath(ControlledApplication controlledApp)
        {
            _contrl = controlledApp;
        }

        #region ILibraryPathManager Members

        public void SetAsFirst(string path)
        {
            // When neither application is set this is an empty dictionary, and SetPaths below then
            // writes nothing.
            IDictionary<string, string> paths = GetPaths();
            // The old entry is dropped first because IDictionary.Add throws on a duplicate key.
            if (paths.ContainsKey(_libraryDescription))
            {
                paths.Remove(_libraryDescription);
            }
            paths.Add(_libraryDescription, path);
            SetPaths(paths);
        }

        public void Remove()
        {
        }

        #endregion
        private void SetPaths(IDictionary<string, string> libraryPaths)
        {
            // Each constructor sets only one of the two fields, and the Application one is tried
            // first.
            if (_controlledApp != null)
            {
                _controlledApp?.SetLibraryPaths(libraryPaths);
            }
            else
            {
                _contrl?.SetLibraryPaths(libraryPaths);
            }
        }

        private IDictionary<string, string> GetPaths()
        {
            if (_controlledApp != null)
            {
                return _controlledApp.GetLibraryPaths();
            }

            if (_contrl != null)
            {
                return _contrl.GetLibraryPaths();
            }

            return new Dictionary<string, string>();
        }

        private readonly Application _controlledApp;
        private readonly ControlledApplication _contrl;

        /// <summary>
        /// This is the key the path is stored under, computed once per instance.
        /// </summary>
        private readonly string _libraryDescription = GarveDex.Utilities.AppDomainUtils.ConfigAppDomain.GetComponentDisplayName() + " " + GLOBAL_PARAMETERS.CONF_PREFIX;
    }
}

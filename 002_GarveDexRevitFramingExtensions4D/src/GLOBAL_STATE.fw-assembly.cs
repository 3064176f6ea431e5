using System.IO;
using GarveDex.Revit.FramingExtensions4D.Classes.Library;

namespace GarveDex.Revit.FramingExtensions4D
{
    public static partial class GLOBAL_STATE
    {
        /// <summary>
        /// The installed family library is the 2020 one: it holds the new main families folder.
        /// </summary>
        public static bool IsNew2020LibrarySystem()
        {
            return Directory.Exists(Path.Combine(LoadFramingTypesFromLibraryService.GetPathToFamilyLibraryDatabase(),
                LoadFramingTypesFromLibraryService.NewWoodSystemMainFamilies));
        }

        /// <summary>
        /// The library dialog shows the images of the 2020 library, where that library is installed.
        /// </summary>
        public static bool IsNew2020LibrarySystemImages()
        {
            return IsNew2020LibrarySystem();
        }
    }
}

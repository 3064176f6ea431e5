/*
 * Static command entry points that turn a pick of frame elements into a Revit selection. Most
 * methods get studs from StudSelectionManager and pass them to a SelectInProject routine.
 * SelectAllElementsInFrame gets hosts and frames from FramedHostObjectSelectionManager instead.
 * All but the last swallow any exception. Every method reports Result.Succeeded, so a cancelled
 * pick or a failed selection never shows up as a failed command.
 */
namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices
{
    using GarveDex.ElementUtils;
    using GarveDex.Revit.FramingExtensions4D.Classes.Selection;
    using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
    using Autodesk.Revit.UI;

    public static class MultiHostSelectionService
    {
        public static Result SelectElementInFrame(UIDocument uiDoc)
        {
            try
            {
                var selectedStuds = StudSelectionManager.GetSelectedStudsOrPrompt(uiDoc, FramingLocalizationUtils.GetString("messageSelectAnyFrameElement"));

                SelectInProject.Select(uiDoc, selectedStuds);
            }
            catch 
            {
                // Ignore
            }

            // Reached even when the try block threw, so the caller sees success whether or not
            // anything was selected.
            return Result.Succeeded;
        }

        public static Result SelectSameElementTypeElementInFrame(UIDocument uiDoc)
        {
            try
            {
                var selectedStud = StudSelectionManager.GetSingleStud(uiDoc, FramingLocalizationUtils.GetString("messageSelectAnyFrameElement"));

                SelectInProject.SelectSameElementTypeElements(uiDoc, selectedStud);
            }
            catch 
            {
                // Ignore
            }

            return Result.Succeeded;
        }

        public static Result SelectElementsInAllFrames(UIDocument uiDoc)
        {
            try
            {
                var selectedStuds = StudSelectionManager.GetSelectedStudsOrPrompt(uiDoc, FramingLocalizationUtils.GetString("messageSelectAnyFrameElement"));

                // The false flag is the only difference from SelectElementsInFramesByLevel, which
                // passes true to the same routine.
                SelectInProject.Select2(uiDoc, selectedStuds, false);
            }
            catch 
            {
                // Ignore
            }

            return Result.Succeeded;
        }

        public static Result SelectElementsInFramesByLevel(UIDocument uiDoc)
        {
            try
            {
                var selectedStuds = StudSelectionManager.GetSelectedStudsOrPrompt(uiDoc, FramingLocalizationUtils.GetString("messageSelectAnyFrameElement"));

                SelectInProject.Select2(uiDoc, selectedStuds, true);
            }
            catch 
            {
                // Ignore
            }

            return Result.Succeeded;
        }

        public static Result SelectFramedHostInFramesByLevel(UIDocument uiDoc)
        {
            try
            {
                var selectedStud = StudSelectionManager.GetSingleStud(uiDoc);

                // GetSingleStud can give null here; the check then skips the selection call, and
                // the command still reports success.
                if (selectedStud != null)
                {
                    SelectInProject.SelectFrameHostInSameLevelAsStuds(uiDoc, selectedStud);
                }
            }
            catch 
            {
                // Ignore
            }

            return Result.Succeeded;
        }

        public static Result SelectSameFramesByLevel(UIDocument uiDoc)
        {
            try
            {
                // The out parameter returns the wall-and-frames data along with the stud, and the
                // two are passed on together.
                var selectedStud = StudSelectionManager.GetSingleStud(uiDoc, out WallAndFrames wallAndFrames);

                if (selectedStud != null)
                {
                    SelectInProject.SelectSameFramesByLevel(uiDoc, selectedStud, wallAndFrames);
                }
            }
            catch 
            {
                // Ignore
            }

            return Result.Succeeded;
        }

        public static Result SelectAllElementsInFrame(UIDocument uiDoc)
        {
            try
            {
                // Hosts and frames come from the document and UI document directly, not from a
                // list of studs.
                var wallAndFrames = FramedHostObjectSelectionManager.GetHostsAndFramesFromStudOrHost
                    (uiDoc.Document, uiDoc);

                SelectInProject.Select3(uiDoc, wallAndFrames);
            }
            catch 
            {
                // Ignore
            }

            return Result.Succeeded;
        }

        public static Result SelectAllElementsInAllFrames(UIDocument uiDoc)
        {
            // There is no try/catch here, unlike the other methods, so an exception from
            // collecting or selecting reaches the caller.
            var elements = AllProjectFrames.GetAllFrameElements(uiDoc.Document);

            SelectionUtils.SelectElementsInDocument(uiDoc, elements);

            return Result.Succeeded;
        }
    }
}

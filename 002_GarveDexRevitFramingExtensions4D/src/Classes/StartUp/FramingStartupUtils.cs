using System;
using Autodesk.Revit.UI;
using GarveDex.Common.Excecutors.Implementations;
using GarveDex.Revit.FramingExtensions4D.Classes.Analysis.Frame;
using System.IO;
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Classes.Assembly;
using GarveDex.Revit.FramingExtensions4D.Classes.Library;

namespace GarveDex.Revit.FramingExtensions4D.Classes.StartUp
{
    public static class FramingStartupUtils
    {
        /// <summary>
        /// What the framing tool sets up when the host starts: the part assemblies that the windows' pack URIs name, found in
        /// this one; the updater that copies frames with their hosts; and the executor ("Ac.FramingTaskExecutor") that runs
        /// the framing windows' work (Apply, the missing types report's buttons) in the host's API context.
        /// </summary>
        public static void OnAppStartup(UIControlledApplication application)
        {
            AppDomain.CurrentDomain.AssemblyResolve -= ResolvePartAssembly;
            AppDomain.CurrentDomain.AssemblyResolve += ResolvePartAssembly;
            FrameCopyTriggerUpdater.RegisterUpdater(application.ActiveAddInId);
            AppDomain.CurrentDomain.SetData("Ac.FramingTaskExecutor", new Action<Action>(new ActionExecutor(null).Execute));
        }

        /// <summary>
        /// The assemblies that the parts were built as, named by their pack URIs ("pack://application:,,,/name;component/..."):
        /// every part is built into the add-in's assembly, which stores each part's XAML under its path below the part's src/.
        /// </summary>
        private static readonly string[] PartAssemblyNames = { "GarveDex.Revit.FramingExtensions4D", "GarveDex.Revit.FloorPlus", "GarveDex.CncUtils", "GarveDex.Wpf.Controls" };

        private static System.Reflection.Assembly ResolvePartAssembly(object sender, ResolveEventArgs args)
        {
            return Array.IndexOf(PartAssemblyNames, new System.Reflection.AssemblyName(args.Name).Name) >= 0 ? typeof(FramingStartupUtils).Assembly : null;
        }

        /// <summary>
        /// The transaction's failure handling with the warnings that framing raises deleted.
        /// </summary>
        public static FailureHandlingOptions GetFailureHandlingOptions(Transaction transaction)
        {
            return transaction.GetFailureHandlingOptions().SetFailuresPreprocessor(new AssemblyFailuresPreprocessor());
        }

        public static void SetFailureHandlingOptions(Transaction transaction, FailureHandlingOptions options)
        {
            transaction.SetFailureHandlingOptions(options);
        }

        /// <summary>
        /// The library folder of the workshop's grid and gravity point families.
        /// </summary>
        public static string GetWorkshopGridAndGravityPointMainLibraryFilesLocation()
        {
            return Path.Combine(LoadFramingTypesFromLibraryService.GetPathToFamilyLibraryDatabase(), LoadFramingTypesFromLibraryService.GravityPointAndGridFamilies);
        }
    }
}

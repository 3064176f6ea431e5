// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System;
using System.Collections.Generic;
using System.IO;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;

namespace Autodesk.Revit.ApplicationServices
{
    /// <summary>The running host application (the stand-in host makes one for the run).</summary>
    public class Application
    {
        private IDictionary<string, string> _libraryPaths = new Dictionary<string, string>();

        public event EventHandler<DocumentClosingEventArgs> DocumentClosing;
        public event EventHandler<DocumentClosedEventArgs> DocumentClosed;
        public event EventHandler<DocumentChangedEventArgs> DocumentChanged;

        internal void RaiseDocumentChanged(DocumentChangedEventArgs args) => DocumentChanged?.Invoke(this, args);

        /// <summary>Creates geometry and other objects that are not elements.</summary>
        public Autodesk.Revit.Creation.Application Create { get; } = new Autodesk.Revit.Creation.Application();

        /// <summary>Stand-in: settable so the host can say which version runs.</summary>
        public string VersionNumber { get; set; } = "2024";

        /// <summary>The shortest curve the model accepts (feet).</summary>
        public double ShortCurveTolerance => 1.0 / 256.0;

        public string SharedParametersFilename { get; set; } = "";

        /// <summary>Stand-in: the comments written to the journal.</summary>
        public List<string> JournalComments { get; } = new List<string>();

        public void WriteJournalComment(string comment, bool timeStamp) =>
            JournalComments.Add(timeStamp ? DateTime.Now.ToString("s") + " " + comment : comment);

        public IDictionary<string, string> GetLibraryPaths() => new Dictionary<string, string>(_libraryPaths);

        public void SetLibraryPaths(IDictionary<string, string> paths) => _libraryPaths = new Dictionary<string, string>(paths);

        /// <summary>
        /// Reads the shared parameter file named by SharedParametersFilename: tab-separated lines, "GROUP id name"
        /// and "PARAM guid name datatype datacategory groupid ..."; null when the file is missing.
        /// </summary>
        public DefinitionFile OpenSharedParameterFile()
        {
            if (string.IsNullOrEmpty(SharedParametersFilename) || !File.Exists(SharedParametersFilename)) return null;
            var file = new DefinitionFile();
            var groups = new Dictionary<string, DefinitionGroup>();
            foreach (var line in File.ReadAllLines(SharedParametersFilename))
            {
                var cells = line.Split('\t');
                if (cells[0] == "GROUP" && cells.Length > 2)
                    groups[cells[1]] = file.Groups.Create(cells[2]);
                else if (cells[0] == "PARAM" && cells.Length > 5 && groups.TryGetValue(cells[5], out var group) && Guid.TryParse(cells[1], out var guid))
                    group.Definitions.Add(new ExternalDefinition(cells[2], guid, SharedParameterDataType(cells[3])));
            }
            return file;
        }

        private static ForgeTypeId SharedParameterDataType(string name)
        {
            switch (name)
            {
                case "LENGTH": return SpecTypeId.Length;
                case "ANGLE": return SpecTypeId.Angle;
                case "YESNO": return SpecTypeId.Boolean.YesNo;
                case "IMAGE": return SpecTypeId.Reference.Image;
                default: return SpecTypeId.String.Text;
            }
        }

        /// <summary>Reading a project file is Revit's work: the stand-in opens the document made for that file, else none (null).</summary>
        public Document OpenDocumentFile(string fileName) => Document.Files.TryGetValue(fileName, out var document) ? document : null;
    }
}

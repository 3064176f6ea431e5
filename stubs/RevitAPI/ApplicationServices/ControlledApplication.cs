// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.ApplicationServices
{
    public enum ProductType { Unknown, Revit, MEP, Architecture, Structure, LT }

    /// <summary>The application as add-ins see it at startup; journal comments are kept (stand-in: JournalComments) so the host can print them.</summary>
    public partial class ControlledApplication
    {
        /// <summary>Stand-in: settable so the host can say which product runs.</summary>
        public ProductType Product { get; set; } = ProductType.Revit;

        /// <summary>Stand-in: the comments written to the journal.</summary>
        public List<string> JournalComments { get; } = new List<string>();

        public void WriteJournalComment(string comment, bool timeStamp) =>
            JournalComments.Add(timeStamp ? DateTime.Now.ToString("s") + " " + comment : comment);
    }
}

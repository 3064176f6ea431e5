// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public partial class Document
    {
        /// <summary>The solid-solid cuts made in this document (SolidSolidCutUtils).</summary>
        internal readonly List<(Element Cut, Element Cutting)> SolidCuts = new List<(Element Cut, Element Cutting)>();

        /// <summary>The void cuts made in this document (InstanceVoidCutUtils).</summary>
        internal readonly List<(Element Cut, Element Cutting)> VoidCuts = new List<(Element Cut, Element Cutting)>();
    }
}

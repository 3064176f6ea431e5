// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System;

namespace Autodesk.Revit.DB
{
    public partial class APIObject : IDisposable
    {
        public virtual bool IsReadOnly { get; set; }
        public void Dispose() { }
    }
}

/*
 * Code-behind for a resource dictionary; the constructor does nothing beyond default construction.
 */
using System.Windows;
using System.Windows.Controls;

namespace GarveDex.Revit.FramingExtensions4D.TrussRT.TrussMemberMark.View
{
    public partial class TrussMemberMark : ResourceDictionary
    {
        public TrussMemberMark()
        {
        }
    }
}

using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Update;
using GarveDex.Revit.FramingExtensions4D.Classes.Split.PlateSplit;
using GarveDex.Revit.FramingExtensions4D.Classes.Split.StudSplit;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using static Autodesk.Revit.DB.SpecTypeId;
using GarveDex.Geometry;
using GarveDex.Revit.FramingExtensions4D.Classes.Actions;
using GarveDex.Revit.FramingExtensions4D.Classes.Services;
using GarveDex.Revit.FramingExtensions4D.Classes.Mark;
using GarveDex.Revit.FramingExtensions4D.Classes.Tools.AlignStuds;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using GarveDex.Geometry.Comparers;
using View = Autodesk.Revit.DB.View;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Plate;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;
using GarveDex.Revit.FramingExtensions4D.Classes.Services.Search;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Split
{
}

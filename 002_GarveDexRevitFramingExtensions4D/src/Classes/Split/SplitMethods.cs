using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Plate;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.CommitChanges;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.CommitChanges.Common;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Patterns;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Update;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Update.Common.Structs;
using GarveDex.Revit.FramingExtensions4D.Classes.Services.Search;
using GarveDex.Revit.FramingExtensions4D.Classes.Split.PlateSplit;
using GarveDex.Revit.FramingExtensions4D.Classes.Split.StudSplit;
using GarveDex.Revit.FramingExtensions4D.Classes.Tools.CellAreaGrid;
using GarveDex.Revit.FramingExtensions4D.Classes.Tools.CellAreaGrid.SquaredGrid;
using GarveDex.Revit.FramingExtensions4D.Classes.Tools.CellAreaGrid.UShaped;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using static Autodesk.Revit.DB.SpecTypeId;
using GarveDex.Geometry;
using GarveDex.Revit.FramingExtensions4D.Classes.Transforms;
using GarveDex.Revit.FramingExtensions4D.Classes.Graphics;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Framing.FramingsInformation;
using GarveDex.Revit.FramingExtensions4D.Classes.Actions;
using GarveDex.Revit.FramingExtensions4D.Classes.Regions;
using GarveDex.Revit.FramingExtensions4D.Classes.PlateDatumCurves;
using GarveDex.Revit.FramingExtensions4D.Classes.Services;
using GarveDex.Revit.FramingExtensions4D.Classes.Mark;
using GarveDex.Revit.FramingExtensions4D.Classes.Tools.AlignStuds;
using GarveDex.ElementUtils.ElementsUtils;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils.Messaging;
using GarveDex.Geometry.Comparers;
using View = Autodesk.Revit.DB.View;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Split
{
}

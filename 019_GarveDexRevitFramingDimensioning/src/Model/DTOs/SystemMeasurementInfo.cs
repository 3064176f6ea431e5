using System.Collections.Generic;
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Base;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using GarveDex.WorkshopDrawings.TextNote;
using GarveDex.WorkshopDrawings.TextNote.Settings.Model;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.DTOs
{
    /// <summary>
    /// What a configuration measures of a set of elements: what each of its rules measures, the elements the totals
    /// measure, and the totals' types, sides and text notes.
    /// </summary>
    public class SystemMeasurementInfo
    {
        public MeasureConfiguration MeasureConfiguration { get; set; }

        public List<MeasurementInfo> MeasureInfos { get; set; } = new List<MeasurementInfo>();

        public IEnumerable<ElementMeasureBase> TotalMeasurables { get; set; } = new List<ElementMeasureBase>();

        /// <summary>Dimensions of one direction are joined even where different categories' rules made them.</summary>
        public bool JoinSameDirectionDimensionsAcrossCategories { get; set; }

        public bool AddHorizontalTotal { get; set; }

        public bool AddVerticalTotal { get; set; }

        public bool AddDiagonalTotal { get; set; }

        public DimensionType HorizontalDimensionType { get; set; }

        public DimensionType VerticalDimensionType { get; set; }

        public DimensionType DiagonalDimensionType { get; set; }

        /// <summary>The side (bottom or top) the horizontal total lies on.</summary>
        public VerticalDirection HorizontalTotalDirection { get; set; }

        /// <summary>The side (left or right) the vertical total lies on.</summary>
        public HorizontalDirection VerticalTotalDirection { get; set; }

        public TextNoteText HorizontalTextNoteText { get; set; }

        public TextNoteText VerticalTextNoteText { get; set; }

        public MainTextNoteSettings MainTextNoteSettings { get; set; }
    }
}

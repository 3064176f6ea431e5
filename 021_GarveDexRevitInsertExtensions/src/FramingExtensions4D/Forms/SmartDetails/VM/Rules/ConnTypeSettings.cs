using System.Collections.Generic;
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;

namespace GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules
{
    public enum ConnectToCategory
    {
        Any,
        Structural
    }

    public enum LineBasedElementPlacementType
    {
        Vertical,
        Horizontal
    }

    /// <summary>
    /// How the details of a rule connect their host with other elements: of which categories, on which side,
    /// and how far they are looked for (lengths in internal units).
    /// </summary>
    public class ConnTypeSettings
    {
        public ConnectionType ConnectionType { get; set; }

        public ConnectionDirection ConnectionDirection { get; set; }

        public List<BuiltInCategory> Categories { get; set; } = new List<BuiltInCategory>();

        public ConnectToCategory ConnectToCategory { get; set; }

        public bool DoNotPlaceDetailInPointIfAnotherDetailExists { get; set; }

        public bool DoNotCheckIntersectionToConnectionElementFromFoundPointInSearchDirection { get; set; }

        /// <summary>
        /// How far from the host's start and end the details of a connection may go; 0 sets no limit.
        /// </summary>
        public double StartOffsetLimit { get; set; }

        public double EndOffsetLimit { get; set; }

        public double MinimalSearchingDistance { get; set; }

        public double MaximalSearchingDistance { get; set; }

        public LineBasedElementPlacementType VirtualIntersectingDetailsOrientation { get; set; }
    }
}

/*
 * Extends the Howick export with the CA250C format. It adds a "VERSION,2.0" line after UNIT, and
 * after each COMPONENT field list it writes the section type, depth, width, thickness, grade and
 * the member's two bottom end points. Those points come from a ScottsdaleCncFrame or
 * ScottsdaleTrussCncFrame built once in the constructor.
 */
using System;
using System.IO;
using GarveDex.CncUtils.ExportDestination;
using GarveDex.CncUtils.ExportDestination.Model;
using GarveDex.CncUtils.OrcaCnc.Model;
using GarveDex.CncUtils.ScottsdaleCnc.Model;
using GarveDex.ElementExtentions;
using GarveDex.ElementExtentions.StorageClasses.CNC;
using GarveDex.ElementExtentions.StorageClasses.CNC.DataClasses;
using GarveDex.ElementUtils;
using GarveDex.ElementUtils.StorageClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing;
using GarveDex.Revit.FramingExtensions4D.Extentions;
using GarveDex.Revit.FramingExtensions4D.Utils;
using GarveDex.Revit.UnitUtilities;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace GarveDex.CncUtils.HowickV2
{
    /// <summary>
    /// Overrides only the two base hooks; grouping, file handling and command output are inherited.
    /// </summary>
    public class HowickExporterV2 : HowickExporter
    {
        private readonly IScottsdaleCncFrame _scottsdaleCncFrame;

        public HowickExporterV2(CNCElementCollection cncElementCollection, Document doc, TotalFrame frame,
            bool isInverseLabels, bool isInverseCommands, Lazy<Func<Element, DocumentContainer, string, string>> exportFileNameProvider,
            bool deleteFileIfExists, ProfileNameSettings profileNameSettings)
            : base(cncElementCollection, isInverseLabels, isInverseCommands, exportFileNameProvider, deleteFileIfExists, profileNameSettings)
        {

            // The frame manager is looked up from the frame's host element, so coordinates are
            // prepared relative to that wall frame.
            _scottsdaleCncFrame = new ScottsdaleCncFrame(doc, frame, WallFramingManager.GetFrameManager(frame.CommonWallFrameInfo.GetFrameHost(doc), frame));
        }

        public HowickExporterV2(CNCElementCollection cncElementCollection, Truss truss, bool isInverseLabels, bool isInverseCommands,
            Lazy<Func<Element, DocumentContainer, string, string>> exportFileNameProvider, bool deleteFileIfExists, ProfileNameSettings profileNameSettings)
            : base(cncElementCollection, isInverseLabels, isInverseCommands, exportFileNameProvider, deleteFileIfExists, profileNameSettings)
        {

            // Truss members get coordinates prepared relative to their truss.
            _scottsdaleCncFrame = new ScottsdaleTrussCncFrame(truss.Document, truss);
        }

        protected override void AfterComponentLineBeforeCommands(TextWriter writer, CNCElement member)
        {
            try
            {
                // Depth, width and thickness come from the instance's section values and are
                // formatted like every other length, e.g. 3.5 inches as "3.500".
                var depth = ToOutupUnitsRoundedAsString(member.InstanceElement.GetH());
                var width = ToOutupUnitsRoundedAsString(member.InstanceElement.GetBeamBf());
                var thickness = ToOutupUnitsRoundedAsString(member.InstanceElement.GetTF());
                var grade = new HowickV2GradeProvider().GetGrade(member);
                // Written straight after the COMPONENT fields, before any commands.
                writer.Write(Separator + "C" + Separator + depth + Separator + width + Separator + thickness + Separator + grade);

                // The model uses the lengthened line's start point for both left corners and its
                // end point for both right corners.
                var model = new BeamModel(member.LenghtenedLine.GetEndPoint(0), member.LenghtenedLine.GetEndPoint(0),
                    member.LenghtenedLine.GetEndPoint(1), member.LenghtenedLine.GetEndPoint(1));

                var scottsdaleModel = _scottsdaleCncFrame.PrepareBeamModelCoordinates(model);

                // Only the bottom-left and bottom-right points are written, each converted to
                // export units and rounded.
                var x1 = GetCoord(scottsdaleModel.BottomLeft.X);
                var y1 = GetCoord(scottsdaleModel.BottomLeft.Y);
                var x2 = GetCoord(scottsdaleModel.BottomRight.X);
                var y2 = GetCoord(scottsdaleModel.BottomRight.Y);

                writer.Write($",{To3DigitsDecimalPlace(x1)},{To3DigitsDecimalPlace(y1)},{To3DigitsDecimalPlace(x2)},{To3DigitsDecimalPlace(y2)}");
            }
            catch
            {
                throw;
            }

        }

        /// <summary>
        /// Imperial documents take the type's "FM Mils" text; others take "FM BMT" converted and
        /// formatted like a length.
        /// </summary>
        private string GetGrade(CNCElement member)
        {
            if (_cncElementCollection.DocHolder.CurrentProjectDocument.GetDocumentDisplayUnits() == DisplayUnit.IMPERIAL)
            {
                return member.InstanceElement.Symbol.GetParameterValueString("FM Mils");
            }

            return ToOutupUnitsRoundedAsString(member.InstanceElement.Symbol.GetParameterValueAsDoubleNotNullable("FM BMT"));
        }

        /// <summary>
        /// Called by WriteHeader between the UNIT and PROFILE lines, so it appears only in new
        /// files.
        /// </summary>
        protected override void AfterUnitsHeader(TextWriter writer)
        {
            writer.WriteLine("VERSION,2.0");
        }
        
        /// <summary>
        /// Uses the unit and decimal places that InitUnits sets, so it gives correct values only
        /// during an export.
        /// </summary>
        private double GetCoord(double coord2d)
        {
            return Math.Round(MyUnit.ConvertFromInternalUnits(coord2d, _dutForExport), _numberOfDigitsAfterSeparator);
        }


    }
}

/*
 * Chooses the exporter for a Howick machine. The CA250C model gets HowickExporterV2, which adds
 * section data and frame coordinates to each member line. Every other CncType gets the base
 * HowickExporter.
 */
using System;
using GarveDex.CncUtils.ExportDestination;
using GarveDex.CncUtils.ExportDestination.Model;
using GarveDex.ElementExtentions;
using GarveDex.ElementExtentions.StorageClasses.CNC;
using GarveDex.ElementExtentions.StorageClasses.CNC.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace GarveDex.CncUtils.HowickV2
{
    public static class HowickExporterFactory
    {
        /// <summary>
        /// Wall-frame overload. V2 needs the document and the TotalFrame so it can place members in
        /// frame coordinates; the base exporter does not use them.
        /// </summary>
        public static ICncExporter Create(CNCElementCollection cncFrame, CncType cncType, Document doc, TotalFrame frame,
            bool isInverseLabels, bool isInverseCommands, Lazy<Func<Element, DocumentContainer, string, string>> exportFileNameProvider, bool deleteFileIfExists, ProfileNameSettings profileNameSettings)
        {
            if (cncType == CncType.Howick_CA250C)
            {
                return new HowickExporterV2(cncFrame, doc, frame, isInverseLabels, isInverseCommands, exportFileNameProvider, deleteFileIfExists, profileNameSettings);
            }

            return new HowickExporter(cncFrame, isInverseLabels, isInverseCommands, exportFileNameProvider, deleteFileIfExists, profileNameSettings);
        }

        /// <summary>
        /// Truss overload. V2 takes its coordinate source from the truss, and the result otherwise
        /// matches the frame overload.
        /// </summary>
        public static ICncExporter Create(CNCElementCollection cncFrame, CncType cncType, Truss truss, bool isInverseLabels, bool isInverseCommands,
            Lazy<Func<Element, DocumentContainer, string, string>> exportFileNameProvider, bool deleteFileIfExists, ProfileNameSettings profileNameSettings)
        {
            if (cncType == CncType.Howick_CA250C)
            {
                return new HowickExporterV2(cncFrame, truss, isInverseLabels, isInverseCommands, exportFileNameProvider, deleteFileIfExists, profileNameSettings);
            }

            return new HowickExporter(cncFrame, isInverseLabels, isInverseCommands, exportFileNameProvider, deleteFileIfExists, profileNameSettings);
        }
    }
}

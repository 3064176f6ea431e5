/*
 * Writes comma-separated Howick CNC files for the members of one element collection. ExportData
 * groups members by family type and then by flange thickness, builds one file path per group, and
 * hands each group to ExportDataInner. ExportDataInner picks the file mode and writes the UNIT,
 * PROFILE and FRAMESET header only when the file is new. It then writes one COMPONENT line per
 * member, followed by that member's commands as separator, code and distance. Each command list is
 * sorted, de-duplicated, stripped of "none", passed through the dimple offsetter and replacer, and
 * optionally mirrored before it is written. InitUnits must run before any length is formatted, and
 * subclasses add output through AfterUnitsHeader and AfterComponentLineBeforeCommands.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using GarveDex.CncUtils.ExportDestination;
using GarveDex.CncUtils.ExportDestination.Model;
using GarveDex.CncUtils.OrcaCnc;
using GarveDex.ElementExtentions;
using GarveDex.ElementExtentions.StorageClasses.CNC;
using GarveDex.ElementExtentions.StorageClasses.CNC.DataClasses;
using GarveDex.ElementUtils;
using GarveDex.ElementUtils.MaterialUtils;
using GarveDex.ElementUtils.StorageClasses;
using GarveDex.Revit.Extentions;
using GarveDex.Revit.FramingExtensions4D.Forms.CncExporter.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Utils;
using GarveDex.Revit.UnitUtilities;
using GarveDex.Utilities;
using GarveDex.Utilities.Comparers;
using Autodesk.Revit.DB;

namespace GarveDex.CncUtils.HowickV2
{
    public partial class HowickExporter : ICncExporter
    {
        protected readonly CNCElementCollection _cncElementCollection;
        /// <summary>
        /// Mirrors a member's command distances when IsInverseNeeded says so; it holds no state, so
        /// one instance serves every member.
        /// </summary>
        private readonly HowickMemberCommandsReverser _commandsReverser = new HowickMemberCommandsReverser();
        /// <summary>
        /// Target unit for every converted length and coordinate; InitUnits sets it at the start of
        /// each file.
        /// </summary>
        protected ForgeTypeId _dutForExport;
        /// <summary>
        /// Lets GroupCncElements put thicknesses that differ only within tolerance into the same
        /// group.
        /// </summary>
        private DoubleEqualityComparerWithTolerance _doubleEqualityComparer = new DoubleEqualityComparerWithTolerance();
        
        /// <summary>
        /// Decimal places for rounding and formatting: InitUnits sets 2 for metric and 3 for
        /// imperial.
        /// </summary>
        protected int _numberOfDigitsAfterSeparator;
        /// <summary>
        /// Default field separator; SetSeparator may replace it from the export configuration.
        /// </summary>
        protected string Separator = ",";
        private string _unitCode;
        /// <summary>
        /// Set per file just before the header is written; when true, WriteHeader writes nothing.
        /// </summary>
        private bool _appendToExistingFile;
        private readonly HowickDimpleToCustomCommandReplacer _dimpleToCustomCommandReplacer;
        private readonly HowickAdditionalStartEndDimpleOffset _startEndDimpleOffseter;
        private readonly bool _isInverseLabels;
        private readonly bool _isInverseCommands;
        private readonly Lazy<Func<Element, DocumentContainer, string, string>> _exportFileNameProvider;
        private bool _deleteFileIfExists;

        protected ProfileNameSettings ProfileNameSettings;
        private DisplayUnit _displayUnit;

        public HowickExporter(CNCElementCollection cncElementCollection, bool isInverseLabels, bool isInverseCommands, Lazy<Func<Element, DocumentContainer, string, string>> exportFileNameProvider,
            bool deleteFileIfExists, ProfileNameSettings profileNameSettings)
        {
            _deleteFileIfExists = deleteFileIfExists;
            _exportFileNameProvider = exportFileNameProvider;
            _cncElementCollection = cncElementCollection;
            _isInverseLabels = isInverseLabels;
            _isInverseCommands = isInverseCommands;
            ProfileNameSettings = profileNameSettings;
            // The RANDOM1 command code goes to both the dimple replacer and the start/end
            // offsetter. It is null when the collection or its command info is missing.
            var commandCode = _cncElementCollection?.GetCncCommandInfo(CncCommand.RANDOM1)?.CommandCode;
            _dimpleToCustomCommandReplacer = new HowickDimpleToCustomCommandReplacer(commandCode);
            _startEndDimpleOffseter = new HowickAdditionalStartEndDimpleOffset(commandCode);
            // Read once here; it decides metric or imperial output in InitUnits and the metric
            // flag in GetProfileName.
            _displayUnit = DocumentUtils.GetDocumentDisplayUnits(_cncElementCollection?.DocHolder?.CurrentProjectDocument);

            SetSeparator();
        }

        private void SetSeparator()
        {
            // GetCncCommandInfo is a delegate, and Target is the object whose method it wraps.
            // When that object is a CncConfig with a non-empty DefaultSeparator, that separator is
            // used for every line built from Separator.
            var cncExportSettings = _cncElementCollection.GetCncCommandInfo.Target as CncConfig;
            if (cncExportSettings != null && !string.IsNullOrEmpty(cncExportSettings.DefaultSeparator))
            {
                Separator = cncExportSettings.DefaultSeparator;
            }

        }

        /// <summary>
        /// Writes one file per family type and thickness. filePath returns the last path written;
        /// it is left unchanged when there are no groups.
        /// </summary>
        public virtual void ExportData<T>(List<T> trussMembers, ref string filePath, string exportFolderName, CncType cncType)
            where T : CNCElement
        {
            var outPutFilePath = filePath;
            var exportGroups = GroupCncElements(trussMembers);

            var exportFileName = Path.GetFileNameWithoutExtension(filePath);
            var folderPath = Path.GetDirectoryName(filePath);
            var extension = Path.GetExtension(filePath);
            foreach (var exportGroup in exportGroups)
            {
                // A non-blank name from the provider replaces the base name taken from filePath;
                // otherwise the base name stays.
                if (_exportFileNameProvider?.Value != null)
                {
                    var fileName = _exportFileNameProvider.Value.Invoke(_cncElementCollection.ParentElement, 
                        _cncElementCollection.DocHolder,string.Empty);
                    if (!string.IsNullOrWhiteSpace(fileName))
                    {
                        exportFileName = fileName;
                    }
                }

                // Only the part of the type name before the first hyphen is used, e.g. "C89-075"
                // gives "C89"; a name with no hyphen is used whole.
                var firstHyphenIndex = exportGroup.TypeName.IndexOf('-');
                var typeName = firstHyphenIndex >= 0
                    ? exportGroup.TypeName.Substring(0, firstHyphenIndex)
                    : exportGroup.TypeName;

                var firstFilePath = Path.Combine(folderPath, exportFileName) + "_" + typeName + "-";
                
                foreach (var thicknessGroup in exportGroup.ThicknessGroups)
                {
                    
                    // E.g. folder C:\out, base name W1, type C89, thickness "0.75" and extension
                    // ".txt" give C:\out\W1_C89-0.75.txt.
                    var thicknessGroupFilePath = firstFilePath + thicknessGroup.ThicknessForDisplay + extension;
                    // The profile comes from the first element of the group.
                    var profileName = GetProfileName(thicknessGroup.Elements.FirstOrDefault());

                    // ExportDataInner may change the extension to .csv, so the returned path is
                    // the one recorded.
                    ExportDataInner(thicknessGroup.Elements, ref thicknessGroupFilePath, profileName);

                    outPutFilePath = thicknessGroupFilePath;

                }
            }
            filePath = outPutFilePath;
        }
        
        /// <summary>
        /// Writes one file of COMPONENT lines for the given members; it may rewrite filePath to the
        /// path actually used.
        /// </summary>
        public virtual void ExportDataInner<T>(List<T> trussMembers, ref string filePath, string profile) where T : CNCElement
        {
            try
            {
                // Must come before SetFilePath and GetFileMode, which both read the format that
                // this call may change from NONE to APPEND.
                SetExportFileFormat();
                SetFilePath(ref filePath);

                // The existing file is deleted before the existence check below, so a deleted file
                // gets a fresh header.
                if (_deleteFileIfExists)
                {
                    InputOutputUtilities.DeleteFile(filePath);
                }

                InitUnits();
                // A file that already exists is appended to without a new header.
                _appendToExistingFile = File.Exists(filePath);
                using (FileStream fs = new FileStream(filePath, GetFileMode()))
                {
                    using (TextWriter writer = new StreamWriter(fs))
                    {
                        WriteHeader(writer, profile);
                        
                        var tupleComparer = new TupleDoubleStringComparer();
                        // GetLabel uses this direction, together with the inverse-labels flag, to
                        // build each member's label.
                        var leftToRightVectorOfParentElement = CNCElementCollection.GetLeftToRightVectorOfParentElement(_cncElementCollection.ParentElement);

                        foreach (var cNCElement in trussMembers)
                        {
                            var member = cNCElement as CNCElement;
                
                            // Members with no sort mark or no command list produce no line at all.
                            if (member == null || string.IsNullOrWhiteSpace(member.FM_SortMark) || member.RawCommandsAndDistances == null)
                                continue;

                            var length = ToOutupUnitsRoundedAsString(member.memberLenght);
                            var label = _cncElementCollection.GetLabel(member, leftToRightVectorOfParentElement, _isInverseLabels);

                            // The COMPONENT fields are component number, label, quantity 1 and
                            // length; the rest of the line is appended before the newline below.
                            writer.Write(string.Format("COMPONENT" + Separator + "{0}" + Separator + "{1}" + Separator + "{2}" + Separator + "{3}",

                                member.FM_SortMark, // Component No
                                label, // Labels
                                "1", // Quantity
                                length // length
                            ));

                            AfterComponentLineBeforeCommands(writer, member);

                            // A plate or stud with a non-zero cut angle gets a RANDOM2 command at
                            // DimensionFromStartEnd from that end. E.g. length 10 and dimension
                            // 0.1 give commands at 0.1 and 9.9. These commands are added to the
                            // member's own list.
                            if (member.MemberType.IsPlate() || member.MemberType.IsStud())
                            {
                                if (member.InstanceElement.GetParameterValueAsDoubleNotNullable(GlobalSettings.CUT_ANGLE_START) != 0)
                                {
                                    var cncCommandInfo = _cncElementCollection.GetCncCommandInfo(CncCommand.RANDOM2);
                                    member.RawCommandsAndDistances.Add(new System.Tuple<double, string>(cncCommandInfo.DimensionFromStartEnd, cncCommandInfo.CommandCode));
                                }

                                if (member.InstanceElement.GetParameterValueAsDoubleNotNullable(GlobalSettings.CUT_ANGLE_END) != 0)
                                {
                                    var cncCommandInfo = _cncElementCollection.GetCncCommandInfo(CncCommand.RANDOM2);
                                    member.RawCommandsAndDistances.Add(new System.Tuple<double, string>(member.memberLenght - cncCommandInfo.DimensionFromStartEnd, cncCommandInfo.CommandCode));
                                }
                            }

                            // Sorting and de-duplication come first, so the removal, offset,
                            // replacement and reversal steps below work on an ordered list.
                            member.RawCommandsAndDistances = member.RawCommandsAndDistances.OrderBy(X => X.Item1).Distinct(tupleComparer).ToList();

                            try
                            {
                                // Commands whose code is "none" in any letter case are dropped;
                                // any failure here is swallowed so the member is still written.
                                member.RawCommandsAndDistances.RemoveAll(x =>
                                    x.Item2.ToLower() == "none");
                            }
                            catch
                            {
                                // ignored
                            }
                            // Both steps run on the filtered list and before any reversal.
                            _startEndDimpleOffseter.Offset(member);
                            _dimpleToCustomCommandReplacer.Replace(member);

                            // The member's list is replaced by the mirrored one, so the distances
                            // written below are measured from the other end.
                            if (IsInverseNeeded(member, _isInverseCommands))
                            {
                                member.RawCommandsAndDistances = _commandsReverser.Reverse(member);
                            }


                            var commandsToAdd = new List<string>();
                            foreach (var item in member.RawCommandsAndDistances)
                            {
                                // Each distance is written in export units with the file's decimal
                                // places.
                                var Dimension = ToOutupUnitsRoundedAsString(item.Item1);
                                commandsToAdd.Add(Separator + item.Item2 + Separator + Dimension);
                            }


                            // Rounding can make two commands identical, e.g. 100.001 and 100.004
                            // mm both become "100.00". Only one of them is written.
                            commandsToAdd = commandsToAdd.Distinct().ToList();
                            commandsToAdd.ForEach(x => writer.Write(x));


                            // Ends the COMPONENT line; each member takes exactly one line.
                            writer.Write(writer.NewLine);
                        }
                    }
                }
            }
            catch (UnauthorizedAccessException)
            {
                throw;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Returns the global flag flipped when the member's "Inverse Commands" parameter is true.
        /// E.g. global true with member true gives false, and global false with member true gives
        /// true.
        /// </summary>
        private bool IsInverseNeeded(CNCElement member, bool isInverseCommands)
        {
            var memberIsInverse = member.InstanceElement.GetParameterValueAsBooleanNotNullableInstanceOrType("Inverse Commands");
            if (memberIsInverse)
            {
                isInverseCommands = !isInverseCommands;
            }

            return isInverseCommands;
        }

        /// <summary>
        /// Converts a length from Revit's internal units to the export unit, then rounds it to the
        /// file's decimal places.
        /// </summary>
        protected double ToOutupUnitsRounded(double apiLength)
        {
            return Math.Round(MyUnit.CovertFromAPI(_dutForExport, apiLength), _numberOfDigitsAfterSeparator);
        }

        protected string ToOutupUnitsRoundedAsString(double apiLength)
        {
            return To3DigitsDecimalPlace(ToOutupUnitsRounded(apiLength));
        }

        /// <summary>
        /// Formats with 1, 2 or 3 fixed decimals, e.g. 1234.5 with 2 digits gives "1234.50".
        /// InvariantCulture keeps the decimal mark as '.', so it can't clash with a comma
        /// separator.
        /// </summary>
        protected string To3DigitsDecimalPlace(double coord)
        {
            if (_numberOfDigitsAfterSeparator == 1)
            {
                return coord.ToString("0.0", CultureInfo.InvariantCulture);
            }

            if(_numberOfDigitsAfterSeparator == 2)
            {
                return coord.ToString("0.00", CultureInfo.InvariantCulture);
            }

            return coord.ToString("0.000", CultureInfo.InvariantCulture);
        }

        protected virtual void AfterComponentLineBeforeCommands(TextWriter writer, CNCElement member)
        {
        }

        /// <summary>
        /// Header lines for a new file only: UNIT, any subclass lines, PROFILE, then FRAMESET with
        /// the collection's sort mark and the project number.
        /// </summary>
        private void WriteHeader(TextWriter writer, string profile)
        {
            if (_appendToExistingFile)
            {
                return;
            }

            writer.WriteLine("UNIT" + Separator + _unitCode);
            AfterUnitsHeader(writer);
            writer.WriteLine("PROFILE" + Separator + profile);
            writer.WriteLine(string.Format("FRAMESET" + Separator + "{0}" + Separator + "{1}",
                _cncElementCollection.FM_SortMark,
                _cncElementCollection.DocHolder.GetProjectNumber()
            ));
        }

        protected virtual void AfterUnitsHeader(TextWriter writer)
        {
        }

        /// <summary>
        /// Metric gives millimetres, 2 decimals and "MILLIMETRE"; imperial gives inches, 3 decimals
        /// and "INCH".
        /// </summary>
        private void InitUnits()
        {
            _numberOfDigitsAfterSeparator = 2;
            _dutForExport = UnitTypeId.Millimeters;
            _unitCode = "MILLIMETRE";

            if (_displayUnit == DisplayUnit.IMPERIAL)
            {
                _numberOfDigitsAfterSeparator = 3;


                _dutForExport = UnitTypeId.Inches;
                _unitCode = "INCH";
            }
        }

        /// <summary>
        /// For CSV and APPEND formats the extension becomes .csv, e.g. C:\out\W1_C89-0.75.txt
        /// becomes C:\out\W1_C89-0.75.csv; other formats keep the path.
        /// </summary>
        protected void SetFilePath(ref string filePath)
        {
            if (_cncElementCollection.exportFileFormat == CncExportFileFormat.CSV
                || _cncElementCollection.exportFileFormat == CncExportFileFormat.APPEND)
            {
                filePath = Path.Combine(Path.GetDirectoryName(filePath), Path.GetFileNameWithoutExtension(filePath)) + ".csv";
            }
        }

        /// <summary>
        /// The change is written back to the collection, so it lasts for later files too.
        /// </summary>
        protected void SetExportFileFormat()
        {
            if (_cncElementCollection.exportFileFormat == CncExportFileFormat.NONE)
            {
                _cncElementCollection.exportFileFormat =CncExportFileFormat.APPEND;
            }
        }

        /// <summary>
        /// APPEND adds to the end of an existing file; every other format uses Create, which
        /// truncates an existing file.
        /// </summary>
        protected FileMode GetFileMode()
        {
            var mode = FileMode.Create;
            if (_cncElementCollection.exportFileFormat == CncExportFileFormat.APPEND)
            {
                mode = FileMode.Append;
            }

            return mode;
        }

        /// <summary>
        /// Bearing studs are left out. The rest are grouped by family type name, then by the type's
        /// "tf" value using the tolerance comparer.
        /// </summary>
        private List<FamilyTypeGroup<T>> GroupCncElements<T>(List<T> elements) where T : CNCElement
        {
            return elements.Where(x=>x.FM_Description!=GlobalParameters.CONST_BEARING_STUD)
                .GroupBy(x => x.InstanceElement.Symbol.Name)
                .Select(x =>
            {
                var thicknessGroups = x.GroupBy(
                    y => y.InstanceElement.Symbol.GetParameterValueInstaceOrTypeDoubleNotNulable("tf"),
                    (thickness, sameThicknessElements) => new FamilyTypeThicknessGroup<T>(thickness, sameThicknessElements.ToList()),
                    _doubleEqualityComparer);

                return new FamilyTypeGroup<T>(x.Key, thicknessGroups);
            }).ToList();
        }

        /// <summary>
        /// One family type and its thickness subgroups; ExportData writes a separate file for each
        /// subgroup.
        /// </summary>
        private class FamilyTypeGroup<T> where T : CNCElement
        {
            public string TypeName;
            public IEnumerable<FamilyTypeThicknessGroup<T>> ThicknessGroups;

            public FamilyTypeGroup(string typeName, IEnumerable<FamilyTypeThicknessGroup<T>> thicknessGroups)
            {
                TypeName = typeName;
                ThicknessGroups = thicknessGroups;
            }
        }

        /// <summary>
        /// Elements of one type that share one thickness, with the thickness text used in the file
        /// name.
        /// </summary>
        private class FamilyTypeThicknessGroup<T> where T : CNCElement
        {
            public double Thickness;
            public string ThicknessForDisplay;
            public List<T> Elements;

            public FamilyTypeThicknessGroup(double thickness, List<T> elements)
            {
                Thickness = thickness;
                Elements = elements;
                var firstElement = elements.FirstOrDefault();
                if (firstElement != null)
                {
                    // Metric shows millimetres with at most 2 decimals and trailing zeros removed,
                    // e.g. 0.75 stays "0.75" and 1.00 becomes "1". Imperial uses the type's "FM
                    // Mils" text.
                    if (firstElement.Doc.DisplayUnitSystem == DisplayUnit.METRIC)
                    {
                        ThicknessForDisplay = Math.Round(MyUnit.ConvertFromInternalUnitsToMillimeters(Thickness), 2)
                            .ToString("N2", CultureInfo.InvariantCulture)
                            .TrimEnd('0').TrimEnd('.');
                    }
                    else
                    {
                        ThicknessForDisplay = firstElement.InstanceElement.Symbol.GetParameterValueString("FM Mils");
                    }
                }
            }
        }

        /// <summary>
        /// The PROFILE of a file: by the profile name settings, for the machine of the export configuration and the
        /// member's family type; the standard profile where there are no settings.
        /// </summary>
        protected string GetProfileName(CNCElement element)
        {
            // The machine type comes from the bound CncConfig, or Howick when there is none.
            var cncType = (_cncElementCollection?.GetCncCommandInfo?.Target as CncConfig)?.CNC_Type ?? CncType.Howick;
            if (ProfileNameSettings == null)
            {
                return ProfileNameSettings.HowickDefaultProfileName;
            }

            // Otherwise the settings choose a name by machine type, family type and whether the
            // document is metric.
            return ProfileNameSettings.GetProfileName(cncType, element?.InstanceElement?.Symbol, _displayUnit == DisplayUnit.METRIC);
        }
    }
}

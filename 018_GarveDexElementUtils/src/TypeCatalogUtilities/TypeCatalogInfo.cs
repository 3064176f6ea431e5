/*
 * Reads and writes Revit type catalog text files, where the first line lists parameter entries in
 * "name##type##units" form and each later line describes one type, starting with the type name.
 * ExtractParameterNamesAndTypeNamesFromTypeCatalogFile parses an existing catalog into a template
 * that holds only CatalogParameters and Types. GenerateTypeCatalog reads an open family document,
 * optionally keeping only the parameters named in such a template. It drops parameters that are
 * blank for every type or driven by a formula, then builds header entries and one text line per
 * type. Export and AddTypeCatalogTypeAndRemoveAllOtherTypes dereference FamilyDoc, FamilyTypes,
 * CatalogParameters and TypeDescriptionLines without checks, so they need an instance returned by
 * GenerateTypeCatalog.
 */
using Autodesk.Revit.DB;

using GarveDex.Revit.UnitUtilities;
using GarveDex.Revit.UnitUtilities.HelperUtilities;
using GarveDex.Utilities.FileUtils;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using GarveDex.Utilities;

namespace GarveDex.ElementUtils.TypeCatalogUtilities
{
    /// <summary>
    /// Holds catalog data. Which properties are filled depends on the factory that built the
    /// instance: parsing a file fills CatalogParameters and Types, while generating from a family
    /// fills the rest.
    /// </summary>
    public class TypeCatalogInfo
    {
        public Document? FamilyDoc { get; set; }
        public List<FamilyType>? FamilyTypes { get; set; }
        public List<FamilyParameter>? FamilyTypesParameters { get; set; }
        public List<TypeCatalogParameter>? CatalogParameters { get; set; }
        /// <summary>
        /// Type names read from the first column of a parsed catalog file. GenerateTypeCatalog
        /// never sets this property.
        /// </summary>
        public List<string?>? Types { get; set; }
        /// <summary>
        /// Finished catalog rows, already joined with ";", ready to be written after the header by
        /// Export.
        /// </summary>
        public List<string>? TypeDescriptionLines { get; set; }

        public TypeCatalogInfo()
        {
        }

        /// <summary>
        /// Returns null when the file is missing, has no lines, has no header entry that
        /// TypeCatalogParameter.Create accepts, or has no type names, and also when any exception
        /// is thrown.
        /// </summary>
        public static TypeCatalogInfo? ExtractParameterNamesAndTypeNamesFromTypeCatalogFile(string? file)
        {
            TypeCatalogInfo? typeCatalogInfoTemplate = null;

            try
            {
                List<TypeCatalogParameter> catalogParameters = new List<TypeCatalogParameter>();

                if (InputOutputUtilities.FileExists(file))
                {
                    List<string?> lines = File.ReadAllLines(file, FileInfoUtils.GetEncoding(file)).ToList<string?>();
                    if (!CollectionUtils.IsNullOrEmptyIList(lines))
                    {
                        // Empty entries are dropped, so the leading ";" that a catalog header uses
                        // for the type-name column disappears: ";Width##LENGTH##MILLIMETERS"
                        // yields one entry.
                        string?[]? catalogParameterNames = lines[0]?.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
                        if (catalogParameterNames is not null)
                        {
                            // Falls back to commas only when splitting on ";" found nothing to
                            // split, meaning one piece equal to the whole line, and the line holds
                            // a comma.
                            if (catalogParameterNames.Length == 1 && catalogParameterNames[0] == lines[0] && lines[0]!.Contains(","))
                            {
                                catalogParameterNames = lines[0]?.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                            }

                            if (catalogParameterNames is not null && catalogParameterNames.Length > 0)
                            {
                                foreach (string? parameterName in catalogParameterNames)
                                {
                                    // Entries without "##", or with fewer than three
                                    // "##"-separated parts, come back null and are left out.
                                    TypeCatalogParameter? catalogParameterInfo = TypeCatalogParameter.Create(parameterName!);
                                    if (catalogParameterInfo is not null)
                                    {
                                        catalogParameters.Add(catalogParameterInfo);
                                    }
                                }

                                if (!CollectionUtils.IsNullOrEmptyIList(catalogParameters))
                                {
                                    List<string?> catalogTypeNames = new List<string?>();
                                    // Starts at 1 to skip the header line.
                                    for (int i = 1; i < lines.Count; i++)
                                    {
                                        if (!string.IsNullOrWhiteSpace(lines[i]))
                                        {
                                            // Unlike the header, empty pieces are kept here, so a
                                            // row whose first field is empty adds no type name.
                                            var splits = lines[i]?.Split(';');
                                            if (splits is not null)
                                            {
                                                // Same comma fallback as the header. Because this
                                                // split drops empty entries, a row ",A,B" gives the
                                                // type name "A".
                                                if (splits.Length == 1 && splits[0] == lines[i] && lines[i]!.Contains(","))
                                                {
                                                    splits = lines[i]?.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                                                }

                                                if (splits is not null && splits.Length > 0)
                                                {
                                                    if (!string.IsNullOrWhiteSpace(splits[0]))
                                                    {
                                                        catalogTypeNames.Add(splits[0]);
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    // A template is returned only when at least one type name was
                                    // found.
                                    if (!CollectionUtils.IsNullOrEmptyIList(catalogTypeNames))
                                    {
                                        typeCatalogInfoTemplate = new TypeCatalogInfo();
                                        typeCatalogInfoTemplate.CatalogParameters = catalogParameters;
                                        typeCatalogInfoTemplate.Types = catalogTypeNames;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Exception)
            {
                typeCatalogInfoTemplate = null;
            }
            return typeCatalogInfoTemplate;
        }

        /// <summary>
        /// Returns null for a null or non-family document, a family without types, no parameters
        /// surviving the filters, no rows, or any exception. The template only limits which
        /// parameters are used.
        /// </summary>
        public static TypeCatalogInfo? GenerateTypeCatalog(Document? familyDoc, TypeCatalogInfo? typeCatalogInfoTemplate = null)
        {
            try
            {
                if (familyDoc is not null && familyDoc.IsFamilyDocument)
                {
                    List<FamilyType>? familyTypes = TypeCatalogInfo.ExtractFamilyTypes(familyDoc);
                    if (!CollectionUtils.IsNullOrEmptyIList(familyTypes))
                    {
                        // With a template, a parameter is kept only if its definition name equals
                        // the Name of some template entry. A template whose CatalogParameters is
                        // null throws here, and the catch turns that into a null result.
                        List<FamilyParameter>? familyTypesParameters = TypeCatalogInfo.ExtracFamilyTypesParameters(familyDoc).
                            Where(w => typeCatalogInfoTemplate == null || typeCatalogInfoTemplate.CatalogParameters!.Select(s => s.Name).ToList().Contains(w.Definition.Name)).ToList();
                        if (!CollectionUtils.IsNullOrEmptyIList(familyTypesParameters))
                        {
                            // Removes a parameter only if its value text is blank for every type.
                            // For example, a parameter empty in types A and B is removed, but one
                            // filled only in A is kept.
                            familyTypesParameters.RemoveAll(fp => familyTypes.All(ft => string.IsNullOrWhiteSpace(ParameterUtilsAc.GetParameterValueAsString(familyDoc, ft, fp, true, true))));
                        }

                        if (!CollectionUtils.IsNullOrEmptyIList(familyTypesParameters))
                        {
                            // Parameters with a formula, or marked as determined by one, are
                            // removed.
                            familyTypesParameters.RemoveAll(fp => !string.IsNullOrWhiteSpace(fp.Formula) || fp.IsDeterminedByFormula);
                        }

                        if (!CollectionUtils.IsNullOrEmptyIList(familyTypesParameters))
                        {
                            TypeCatalogInfo catalogInfo = new TypeCatalogInfo();
                            catalogInfo.FamilyDoc = familyDoc;
                            catalogInfo.FamilyTypesParameters = familyTypesParameters;
                            catalogInfo.FamilyTypes = familyTypes;
                            // Header entries are built from the same filtered list, in the same
                            // order, that CollectFamilyTypeDescriptionLines uses for the value
                            // columns.
                            catalogInfo.CatalogParameters = TypeCatalogParameter.FormCatalogParameters(familyTypesParameters);
                            catalogInfo.TypeDescriptionLines = CollectFamilyTypeDescriptionLines(familyDoc, familyTypes, familyTypesParameters);
                            // Every type may have been skipped as a row, so an instance with no
                            // rows is not returned.
                            if (!CollectionUtils.IsNullOrEmptyIList(catalogInfo.TypeDescriptionLines))
                            {
                                return catalogInfo;
                            }
                        }
                    }
                }
            }
            catch (System.Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Builds one row per type: the type name, then the value of each parameter, joined with
        /// ";". For example, type "600x300" with values 600 and 300 gives "600x300;600;300".
        /// </summary>
        private static List<string> CollectFamilyTypeDescriptionLines(Document familyDoc, List<FamilyType> familyTypes, List<FamilyParameter> familyTypesParameters)
        {
            List<string> typeDescriptionLines = new List<string>();

            foreach (FamilyType familyType in familyTypes)
            {
                // A type with a blank name takes the family file name without its extension.
                string typeName = string.IsNullOrWhiteSpace(familyType.Name) == false ? familyType.Name : Path.GetFileNameWithoutExtension(familyDoc.PathName);
                // Skips the placeholder type created by AddTypeCatalogTypeAndRemoveAllOtherTypes,
                // so a family already reduced to that type does not write it as a row.
                if (!string.IsNullOrWhiteSpace(typeName) && typeName != "LoadFamily_UseCatalogFile")
                {
                    List<string> lineStringList = new List<string>();
                    lineStringList.Add(typeName);

                    foreach (FamilyParameter familyTypeParameter in familyTypesParameters)
                    {
                        string? applyStr = ParameterUtilsAc.GetParameterValueAsString(familyDoc, familyType, familyTypeParameter, true, true);
                        // Values containing a comma are wrapped in double quotes, so "1,5" becomes
                        // "\"1,5\"".
                        if (applyStr!.Contains(","))
                        {
                            applyStr = "\"" + applyStr + "\"";
                        }
                        lineStringList.Add(applyStr);
                    }
                    typeDescriptionLines.Add(string.Join(";", lineStringList));
                }
            }

            return typeDescriptionLines;
        }

        /// <summary>
        /// Adds the placeholder type, then deletes each type in FamilyTypes. The new type is not in
        /// that list, which was captured when the catalog was generated, so it is the one that
        /// remains. On an exception it returns false, and any types already deleted stay deleted.
        /// </summary>
        public bool AddTypeCatalogTypeAndRemoveAllOtherTypes()
        {
            try
            {
                FamilyDoc!.FamilyManager.NewType("LoadFamily_UseCatalogFile");
                foreach (FamilyType familyType in FamilyTypes!)
                {
                    FamilyDoc.FamilyManager.CurrentType = familyType;
                    FamilyDoc.FamilyManager.DeleteCurrentType();
                }
                return true;
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Returns every parameter of the family manager with no filtering. A null document throws.
        /// </summary>
        public static List<FamilyParameter> ExtracFamilyTypesParameters(Document? familyDoc)
        {
            List<FamilyParameter> familyTypesParameters = new List<FamilyParameter>();

            foreach (FamilyParameter fP in familyDoc!.FamilyManager.Parameters)
            {
                familyTypesParameters.Add(fP);
            }
            return familyTypesParameters;
        }

        /// <summary>
        /// Collects the family manager's types, skipping null entries.
        /// </summary>
        private static List<FamilyType> ExtractFamilyTypes(Document familyDoc)
        {
            List<FamilyType> familyTypes = new List<FamilyType>();
            foreach (FamilyType ft in familyDoc.FamilyManager.Types)
            {
                if (ft != null)
                {
                    familyTypes.Add(ft);
                }
            }
            return familyTypes;
        }

        /// <summary>
        /// Writes the catalog next to the family file, using the same path with a .txt extension
        /// and replacing any existing file. It returns false if a read-only flag cannot be cleared
        /// or if any exception is thrown.
        /// </summary>
        public bool Export()
        {
            try
            {
                string filePath = Path.ChangeExtension(FamilyDoc!.PathName, ".txt");
                if (InputOutputUtilities.FileExists(filePath))
                {
                    if (!InputOutputUtilities.RemoveReadOnlyAtribute(filePath))
                    {
                        return false;
                    }
                }

                using (StreamWriter file = new StreamWriter(filePath, false, FileInfoUtils.GetEncoding(filePath)))
                {
                    // The header starts with ";" to leave the type-name column empty, for example
                    // ";Width##LENGTH##MILLIMETERS;Height##LENGTH##MILLIMETERS".
                    string line1 = ";";
                    List<string?> cNames = CatalogParameters!.Select(x => x.TxtEntry).ToList();
                    line1 += string.Join(";", cNames);
                    file.WriteLine(line1);

                    for (int i = 0; i < TypeDescriptionLines!.Count; i++)
                    {
                        file.WriteLine(TypeDescriptionLines[i]);
                    }
                }
                return true;
            }
            catch
            {
            }

            return false;
        }
    }

    /// <summary>
    /// One header column of a type catalog: the parameter name, the type description and an
    /// optional units description.
    /// </summary>
    public class TypeCatalogParameter
    {
        private string? _TxtEntry;
        public FamilyParameter? FP { get; set; }

        /// <summary>
        /// If a stored entry does not contain the current units description, it is thrown away. A
        /// blank entry is then rebuilt as Name##type##units, for example
        /// "Width##LENGTH##MILLIMETERS", or "Width##LENGTH##" without units. The result is stored,
        /// so later reads reuse it.
        /// </summary>
        public string? TxtEntry
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(_TxtEntry) && !string.IsNullOrWhiteSpace(UnitsDescription))
                {
                    if (_TxtEntry!.Contains(UnitsDescription!) == false)
                    {
                        _TxtEntry = null;
                    }
                }

                if (string.IsNullOrWhiteSpace(_TxtEntry))
                {
                    _TxtEntry = Name + "##" + ParameterTypeDesription + "##";
                    if (!string.IsNullOrWhiteSpace(UnitsDescription))
                    {
                        _TxtEntry += UnitsDescription;
                    }
                }
                return _TxtEntry;
            }
            set
            {
                _TxtEntry = value;
            }
        }

        public string? Name { get; set; }
        public string? ParameterTypeDesription { get; set; }
        public string? UnitsDescription { get; set; }

        public TypeCatalogParameter()
        {
        }

        public override string ToString()
        {
            return TxtEntry!;
        }

        /// <summary>
        /// Accepts text with at least three "##"-separated parts and keeps the raw text as
        /// TxtEntry. For "Width##LENGTH##MILLIMETERS" the units are set, while "Width##LENGTH"
        /// returns null. With four or more parts, the units stay null. Null text throws inside the
        /// try, so it returns null.
        /// </summary>
        public static TypeCatalogParameter? Create(string parameterText)
        {
            TypeCatalogParameter? typeCatalogParameter = null;
            try
            {
                if (parameterText.Contains("##"))
                {
                    string[]? splits = parameterText.Split(new string[] { "##" }, StringSplitOptions.None);
                    if (splits is not null && splits.Length > 2)
                    {
                        typeCatalogParameter = new TypeCatalogParameter();
                        typeCatalogParameter.TxtEntry = parameterText;
                        typeCatalogParameter.Name = splits[0];
                        typeCatalogParameter.ParameterTypeDesription = splits[1];
                        if (splits.Length == 3)
                        {
                            typeCatalogParameter.UnitsDescription = splits[2];
                        }
                    }
                }
            }
            catch
            {
            }
            return typeCatalogParameter;
        }

        /// <summary>
        /// Returns an empty list for null or empty input and leaves out parameters whose conversion
        /// failed.
        /// </summary>
        public static List<TypeCatalogParameter> FormCatalogParameters(List<FamilyParameter>? familyParameters)
        {
            List<TypeCatalogParameter> typeCatalogParameters = new List<TypeCatalogParameter>();
            if (familyParameters is not null && familyParameters.Count > 0)
            {
                foreach (FamilyParameter fP in familyParameters)
                {
                    TypeCatalogParameter? typeCatalogParameter = TypeCatalogParameter.Create(fP);
                    if (typeCatalogParameter is not null)
                    {
                        typeCatalogParameters.Add(typeCatalogParameter);
                    }
                }
            }
            return typeCatalogParameters;
        }

        /// <summary>
        /// Sets a units description only when MyUnit.HasDisplayUnitType reports one for the
        /// parameter's data type. TxtEntry is left unset, so the getter builds it, and any
        /// exception gives null.
        /// </summary>
        private static TypeCatalogParameter? Create(FamilyParameter fP)
        {
            try
            {
                TypeCatalogParameter typeCatalogParameter = new TypeCatalogParameter();
                typeCatalogParameter.FP = fP;
                typeCatalogParameter.Name = fP.Definition.Name;
                typeCatalogParameter.ParameterTypeDesription = TypeCatalogUtils.ParameterTypeDescription(fP.Definition);
                if (MyUnit.HasDisplayUnitType(fP.Definition.GetDataType()))
                {
                    typeCatalogParameter.UnitsDescription = TypeCatalogUtils.ParameterUnitsDescription(fP);
                }
                return typeCatalogParameter;
            }
            catch
            {
            }
            return null;
        }
    }
}

/*
 * Adds shared parameters from a shared-parameter file to a Revit document, bound to the given
 * categories. Each public method points Application.SharedParametersFilename at the file for a
 * while and opens it. It builds a nested dictionary of Definition objects keyed first by group
 * name and then by parameter name, taking each parameter's group and type flag from fixed names or
 * from its group's name. Each group's dictionary goes to
 * SharedParameters.CreateSharedParametersNew, and a finally block restores the original filename.
 * CreateSharedParameters and CreateSharedParametersFromTemplateFile let errors propagate, while
 * CreateSharedParametersDoNotMakeCurrent swallows them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarveDex.Revit.Extentions.Utilities;
using GarveDex.Revit.UnitUtilities.HelperUtilities;
using Autodesk.Revit.DB;
using IO = System.IO;
using Definition = GarveDex.Revit.Extentions.Utilities.SharedParameters.Definition;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Utils;

public static class SharedParametersUtilities
{
    /// <summary>
    /// Applies the fixed-name rules of CreateFramingSharedParameterDefinition to every definition
    /// in the file. Returns without doing anything when categories is null or empty or when the
    /// file does not exist.
    /// </summary>
    public static void CreateSharedParameters(Document doc, List<Category> categories, string fullFileName, ForgeTypeId parameterGroup = null)
    {
        if (parameterGroup == null)
        {
            // A null group falls back to Identity Data, which is used only for names outside the
            // fixed-name lists.
            parameterGroup = GroupTypeId.IdentityData;
        }
        if (categories != null && categories.Count > 0)
        {
            try
            {
                if (!System.IO.File.Exists(fullFileName))
                {
                    return;
                }
                Dictionary<string, Dictionary<string, GarveDex.Revit.Extentions.Utilities.SharedParameters.Definition>> allDefinitions = new Dictionary<string, Dictionary<string, GarveDex.Revit.Extentions.Utilities.SharedParameters.Definition>>();
                CategorySet elementsCategories = new CategorySet();
                categories.ForEach(delegate (Category x)
                {
                    elementsCategories.Insert(x);
                });
                CategorySet elementAndAssemblyCategories = new CategorySet();
                categories.ForEach(delegate (Category x)
                {
                    elementAndAssemblyCategories.Insert(x);
                });
                // Saved before switching so that the finally block below can put back the user's
                // shared parameter file, even when creation throws.
                string oldFilename = doc.Application.SharedParametersFilename;
                try
                {
                    // OpenSharedParameterFile reads whatever file SharedParametersFilename names,
                    // so the filename must be set first.
                    doc.Application.SharedParametersFilename = fullFileName;
                    DefinitionFile definitionFile = doc.Application.OpenSharedParameterFile();
                    if (definitionFile != null)
                    {
                        DefinitionGroups definitionGroups = definitionFile.Groups;
                        foreach (DefinitionGroup group in definitionGroups)
                        {
                            // Add throws ArgumentException if two groups share a name; that
                            // exception is rethrown after the filename is restored.
                            allDefinitions.Add(group.Name, new Dictionary<string, GarveDex.Revit.Extentions.Utilities.SharedParameters.Definition>());
                            DefinitionMap groupDefinitions = group.Definitions;
                            foreach (ExternalDefinition definition in groupDefinitions)
                            {
                                if (definition != null)
                                {
                                    // Passing false makes names outside the fixed lists instance
                                    // parameters; a repeated name within one group overwrites the
                                    // earlier entry.
                                    allDefinitions[group.Name][definition.Name] = CreateFramingSharedParameterDefinition(definition, elementsCategories, elementAndAssemblyCategories, parameterGroup, false);
                                }
                            }
                        }
                    }
                    if (elementsCategories != null && elementsCategories.Size > 0)
                    {
                        foreach (KeyValuePair<string, Dictionary<string, GarveDex.Revit.Extentions.Utilities.SharedParameters.Definition>> item in allDefinitions)
                        {
                            SharedParameters.CreateSharedParametersNew(doc, fullFileName, item.Key, item.Value);
                        }
                        _ = SharedParameters.CreatedParameters;
                    }
                }
                catch
                {
                    throw;
                }
                finally
                {
                    doc.Application.SharedParametersFilename = oldFilename;
                }
            }
            catch
            {
                throw;
            }
        }
    }

    /// <summary>
    /// Combines libraryPath and fileName and delegates to CreateSharedParametersFromTemplateFile.
    /// Any exception is swallowed, so callers get no signal of failure.
    /// </summary>
    public static void CreateSharedParametersDoNotMakeCurrent(Document doc, string libraryPath, string fileName, List<Category> forCategories, ForgeTypeId parameterGroup = null, bool createAllAsTypeParameters = false, Func<DefinitionGroup, ExternalDefinition, bool> parameterFilter = null)
    {
        if (parameterGroup == null)
        {
            parameterGroup = GroupTypeId.IdentityData;
        }
        try
        {
            // Removes null categories from the caller's own list, in place.
            forCategories.RemoveAll((Category cat) => cat == null);
            string fullFileName = IO.Path.Combine(libraryPath, fileName);
            if (System.IO.File.Exists(fullFileName))
            {
                string oldFilename = doc.Application.SharedParametersFilename;
                CreateSharedParametersFromTemplateFile(doc, forCategories, fullFileName, parameterGroup, createAllAsTypeParameters, parameterFilter);
                // Reached only on success; on an exception the callee's finally block has already
                // restored the filename.
                doc.Application.SharedParametersFilename = oldFilename;
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Unlike CreateSharedParameters, each parameter's group and type flag come from its definition
    /// group's name through ParseGroupName, and parameterFilter can skip individual definitions.
    /// With no filter, every non-null definition is kept.
    /// </summary>
    public static void CreateSharedParametersFromTemplateFile(Document doc, List<Category> categories, string fullFileName, ForgeTypeId defaultParameterGroup = null, bool createAllAsTypeParameters = false, Func<DefinitionGroup, ExternalDefinition, bool> parameterFilter = null)
    {
        if (defaultParameterGroup == null)
        {
            defaultParameterGroup = GroupTypeId.IdentityData;
        }
        if (parameterFilter == null)
        {
            parameterFilter = (DefinitionGroup x, ExternalDefinition y) => true;
        }
        if (categories == null || categories.Count <= 0)
        {
            return;
        }
        try
        {
            if (!System.IO.File.Exists(fullFileName))
            {
                return;
            }
            Dictionary<string, Dictionary<string, GarveDex.Revit.Extentions.Utilities.SharedParameters.Definition>> allDefinitions = new Dictionary<string, Dictionary<string, GarveDex.Revit.Extentions.Utilities.SharedParameters.Definition>>();
            CategorySet elementsCategories = new CategorySet();
            categories.ForEach(delegate (Category x)
            {
                elementsCategories.Insert(x);
            });
            string oldFilename = doc.Application.SharedParametersFilename;
            try
            {
                doc.Application.SharedParametersFilename = fullFileName;
                DefinitionFile definitionFile = doc.Application.OpenSharedParameterFile();
                if (definitionFile != null)
                {
                    DefinitionGroups definitionGroups = definitionFile.Groups;
                    foreach (DefinitionGroup definitionGroup in definitionGroups)
                    {
                        bool createAsInstance = false;
                        // For example, a group named "Structural Type" yields the group found for
                        // the label "Structural" and sets createAsInstance to true.
                        ForgeTypeId group = ParseGroupName(definitionGroup.Name, defaultParameterGroup, out createAsInstance);
                        // An empty dictionary is still added for a group whose definitions are all
                        // filtered out, so CreateSharedParametersNew is called for that group too.
                        allDefinitions.Add(definitionGroup.Name, new Dictionary<string, GarveDex.Revit.Extentions.Utilities.SharedParameters.Definition>());
                        // This flag is passed as defaultIsTypeParameter. Parameters become type
                        // parameters when the group name's second word is "type" or when
                        // createAllAsTypeParameters is true.
                        createAsInstance |= createAllAsTypeParameters;
                        DefinitionMap groupDefinitions = definitionGroup.Definitions;
                        foreach (ExternalDefinition definition in groupDefinitions)
                        {
                            if (definition != null && parameterFilter(definitionGroup, definition))
                            {
                                allDefinitions[definitionGroup.Name][definition.Name] = CreateFramingSharedParameterDefinitionSimple(definition, elementsCategories, group, createAsInstance);
                            }
                        }
                    }
                }
                if (elementsCategories != null && elementsCategories.Size > 0)
                {
                    foreach (KeyValuePair<string, Dictionary<string, GarveDex.Revit.Extentions.Utilities.SharedParameters.Definition>> item in allDefinitions)
                    {
                        SharedParameters.CreateSharedParametersNew(doc, fullFileName, item.Key, item.Value);
                    }
                }
            }
            catch
            {
                throw;
            }
            finally
            {
                doc.Application.SharedParametersFilename = oldFilename;
            }
        }
        catch
        {
            throw;
        }
    }

    /// <summary>
    /// Identity-data names are checked first and become instance parameters under Identity Data.
    /// The two structural names become type parameters under Structural. All other names get the
    /// given group, the given type flag and defaultCategories; specialCategories, when not null, is
    /// used only for the fixed names.
    /// </summary>
    private static Definition CreateFramingSharedParameterDefinition(ExternalDefinition df, CategorySet defaultCategories, CategorySet specialCategories, ForgeTypeId defaultParameterGroup, bool defaultIsTypeParameter = true)
    {
        CategorySet categories = specialCategories ?? defaultCategories;
        if (IsIdentityDataFramingSharedParameter(df.Name))
        {
            return new Definition(df.Name, df.GetDataType(), categories, GroupTypeId.IdentityData, isVariable: true, isTypeParameter: false);
        }
        if (IsStructuralTypeFramingSharedParameter(df.Name))
        {
            return new Definition(df.Name, df.GetDataType(), categories, GroupTypeId.Structural, isVariable: true, isTypeParameter: true);
        }
        return new Definition(df.Name, df.GetDataType(), defaultCategories, defaultParameterGroup, isVariable: true, defaultIsTypeParameter);
    }

    private static Definition CreateFramingSharedParameterDefinitionSimple(ExternalDefinition df, CategorySet categories, ForgeTypeId defaultParameterGroup, bool defaultIsTypeParameter = true)
    {
        // This one name always becomes an Identity Data instance parameter, overriding the group
        // and type flag parsed from its group name.
        if (df.Name == "FM HostSortMark")
        {
            return new Definition(df.Name, df.GetDataType(), categories, GroupTypeId.IdentityData, isVariable: true, isTypeParameter: false);
        }
        return new Definition(df.Name, df.GetDataType(), categories, defaultParameterGroup, isVariable: true, defaultIsTypeParameter);
    }

    /// <summary>
    /// True for exactly three names, "FM HostMemberSortMark", "FM HostSortMark" and "Framing Member
    /// Volume", matched exactly and with case.
    /// </summary>
    private static bool IsIdentityDataFramingSharedParameter(string parameterName)
    {
        if (!(parameterName == "FM HostMemberSortMark") && !(parameterName == "FM HostSortMark"))
        {
            return parameterName == "Framing Member Volume";
        }
        return true;
    }

    /// <summary>
    /// True only for the height and width parameter-name entries, matched exactly and with case.
    /// </summary>
    private static bool IsStructuralTypeFramingSharedParameter(string parameterName)
    {
        if (!(parameterName == "FM SC Height Parameter Name"))
        {
            return parameterName == "FM SC Width Parameter Name";
        }
        return true;
    }

    /// <summary>
    /// Reads a group name as a label followed by optional words. The first space-separated word is
    /// looked up as a parameter group label, and a second word equal to "type" in any case sets
    /// isTypeParameter. The default group is returned only when an exception occurs, such as a null
    /// name or a lookup that throws.
    /// </summary>
    private static ForgeTypeId ParseGroupName(string parameterName, ForgeTypeId defaultParameterGroup, out bool isTypeParameter)
    {
        isTypeParameter = false;
        try
        {
            string[] parameterNameParts = parameterName.Split(' ');
            if (parameterNameParts.Length != 0)
            {
                ForgeTypeId result = UnitTypeEnumerator.GetParameterGroupByLabel(parameterNameParts[0]);
                // Only the second word is checked, so "Data Type" sets the flag but "Data Extra
                // Type" does not.
                if (parameterNameParts.Length > 1 && parameterNameParts[1].ToLower() == "type")
                {
                    isTypeParameter = true;
                }
                return result;
            }
        }
        catch
        {
        }
        return defaultParameterGroup;
    }
}

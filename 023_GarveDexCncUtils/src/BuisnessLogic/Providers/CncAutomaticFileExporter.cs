/*
 * Gathers the parameters that can name CNC export files or split output into several files, and
 * matches saved naming settings against those lists. FileNamingPartsFiller builds both lists once
 * in its constructor through FileNamingPartsProvider, then resolves rules and split parameters
 * against them by lookup. Candidates come from wall elements, plus project information for naming
 * only. They are filtered to text, category, door-number or material-valued parameters and sorted
 * by source, then by name.
 */
using GarveDex.BimCore.Enums;
using GarveDex.BimCore.Models.Parameters;
using GarveDex.BimCore.Services.ElementFilterProviders;
using GarveDex.BimCore.Services.Parameters;
using GarveDex.ElementExtentions;
using GarveDex.Common.Filtering.Implementations;
using GarveDex.Common.Filtering.Interfaces;
using GarveDex.Utilities.Comparers;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;
using GarveDex.BimCore.Filtering.ElementFilters;
using GarveDex.BimCore.Filtering;
using GarveDex.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingRules;
using Ac.Mui;

namespace GarveDex.CncUtils.BuisnessLogic.Providers;

public class FileNamingPartsFiller
{
    DocumentContainer _docH;

    public List<IParamInfo> FileNamingParams { get; set; }

    public List<IParamInfo> SplitToFilesParams { get; set; }


    public FileNamingPartsFiller(DocumentContainer docH)
    {
        _docH = docH;
        // Naming candidates include project information but no None entry. Split candidates come
        // from walls only and have the None entry placed first.
        FileNamingParams = FileNamingPartsProvider.CollectFileNamingTextParameters(_docH, includeProjectInformation: true, addNoneParameter: false);
        SplitToFilesParams = FileNamingPartsProvider.CollectFileNamingTextParameters(_docH, includeProjectInformation: false, addNoneParameter: true);
    }        

    public NamingRuleByParameter FillFileNamingParts(NamingRuleByParameter rule)
    {
        try
        {
            // The rule is reassigned only when this call completes. If it throws, the caller gets
            // back the same rule it passed in.
            rule = NamingRuleByParameter
                .AssignNamingPartParamInfo(rule, FileNamingParams, new List<string> 
                { "DOOR_NUMBER-Instance--1--1001203", "ALL_MODEL_MARK-Instance--1--1001203" });
        }
        catch (Exception)
        {
        }
        return rule;
    }

    public IParamInfo FindSplitByParameter(string paramGuid)
    {
        try
        {
            // Matching is on exact Uid. A missing match, or any exception, falls through to a new
            // None entry, so this method never returns null.
            var param = SplitToFilesParams.Find(x => x.Uid == paramGuid);
            if (param != null)
            {
                return param;
            }
        }
        catch (Exception)
        {
            
        }
        return FileNamingPartsProvider.CreateNoneParamInfo();
        
    }
}

public static class FileNamingPartsProvider
{
    public static List<IParamInfo> CollectFileNamingTextParameters(DocumentContainer docH, bool includeProjectInformation, bool addNoneParameter)
    {
        // Walls are always queried; project information is added only when requested.
        var categories = new List<BuiltInCategory>();
        categories.Add(BuiltInCategory.OST_Walls);
        if (includeProjectInformation)
        {
            categories.Add(BuiltInCategory.OST_ProjectInformation);
        }

        var filterProvider = new CategoryNotTypeElementsFilterProvider(false);
        var fileNamingElementParamsProvider = new ParamInfosByCategoriesProvider(docH, filterProvider, ConstructWallFilter());
        // A parameter is kept if its spec is text, if it is the door-number or category built-in
        // parameter, or if it stores an ElementId whose value resolves to a Material. Results are
        // ordered by the numeric value of Source, then by name with the alphanumeric comparer.
        var paramsList = fileNamingElementParamsProvider.Provide(categories)?
            .Where(x => x.Type == SpecTypeId.String.Text || (BuiltInParameter)x.BiP == BuiltInParameter.DOOR_NUMBER || (BuiltInParameter)x.BiP == BuiltInParameter.ELEM_CATEGORY_PARAM ||
            (x.ParamStorageType == StorageType.ElementId && IsElementMaterial(x)))
            .OrderBy(x => (int)x.Source).ThenBy(x => x.Name, new AlphanumComparatorIvariantCultureInfo<string>()).ToList();
        if (addNoneParameter)
        {
            // Inserting at index 0 keeps the None choice at the top regardless of the sort.
            paramsList.Insert(0, CreateNoneParamInfo());
        }

        return paramsList;
    }

    public static ParamInfo CreateNoneParamInfo()
    {
        // The fixed Uid lets FindSplitByParameter find the None entry stored in SplitToFilesParams
        // again. The label is localized and falls back to "None".
        return new ParamInfo("991A5130-B7CD-4786-A564-9889F85808DD", Localization.GetString("labelNone", "None"), ParameterSource.FileName);
    }
    public static bool IsElementMaterial(IParamInfo paramInfo)
    {
        bool isMaterial = false;
        try
        {
            // Reads the value on the element that the parameter info refers to, through the
            // indexer with the shown flags. Only a Material result counts, and any exception
            // counts as false.
            var material = paramInfo[paramInfo.P.Element, true, useBiPForShared: true, useTypeForInstance: false] as Material;
            if (material != null)
            {
                isMaterial = true;
            }
        }
        catch (Exception)
        {
        }
        return isMaterial;
    }

    public static IFilter<Element> ConstructWallFilter()
    {
        // The result is a multi-composite holding one AND group, whose only member is a
        // DistinctElementFilter.
        ICompositionFilter<Element> compositeElementFilter = new CompositeElementAndFilter<Element>();
        compositeElementFilter.Filters.Add(new DistinctElementFilter());

        var multiFilters = new MultiCompositeElementFilter();
        multiFilters.Filters.Add(compositeElementFilter);

        return multiFilters;
    }
}

/*
 * Holds one named set of recursive filter rules with a GUID identity; FilterRules starts as an
 * empty model, so new configurations are editable immediately.
 */
using System;
using GarveDex.CommonControls.Filtering.Implementations.RecursiveFilter.Model;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Config;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Selection.ByFilter
{
    public class SelectionFilterRulesConfiguration : IConfiguration
    {
        public RecursiveFilterSetModel FilterRules { get; set; } = new RecursiveFilterSetModel();
        public string Name { get; set; }
        public Guid Id { get; set; }
    }
}

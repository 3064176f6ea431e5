using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using GarveDex.CommonControls.Filtering.Implementations.Persistance;
using GarveDex.ElementExtentions;
using GarveDex.Repository.Configuration.Interfaces;
using GarveDex.Utilities.Extensions;

namespace GarveDex.Revit.Extentions.Common.Controls.SortMarkClasses.Config
{
    /// <summary>
    /// The kind of configuration a repository is asked for; the configurations of a folder serve every kind.
    /// </summary>
    public enum SmConfigType
    {
        SortMarkConfiguration,
        Mat,
        QrBarCode,
        QrCode,
        Barcode,
    }

    /// <summary>
    /// How SMNumbering gives the numbers within a group of elements (elements equal in ParamsGroupBy):
    /// ByPart and ByParameter give equal elements (equal in ParamsSortBy) one number; Continuous gives each element
    /// its own number in sort order, DescendingContinuous in reverse order; ByLevel and BeamOrBeamSystemTypeName
    /// number as ByPart, each level, or each type name, counting anew.
    /// </summary>
    public enum SMNumberingType
    {
        ByPart,
        ByParameter,
        Continuous,
        DescendingContinuous,
        ByLevel,
        BeamOrBeamSystemTypeName,
    }

    /// <summary>
    /// One part of a mark: a fixed text and the value of a parameter (the number, as a rule).
    /// </summary>
    public class SMMarkPart
    {
        public string Prefix { get; set; } = "";

        public SMParameter Parameter { get; set; }
    }

    /// <summary>
    /// The parameters every configuration has: the one the mark is written to, and the computed number.
    /// </summary>
    public class SMPredefinedParameters
    {
        public const string SortMarkNumberName = "SortMarkNumber";

        public SMParameter ParameterSortMark { get; set; }

        public SMParameter ParameterSortMarkNumber { get; set; } = new SMParameter
        {
            InternalName = SortMarkNumberName,
            DisplayName = SortMarkNumberName,
            Type = SMParameter.ParameterType.calculated,
            StorageType = SMParameter.ParameterStorageType.integerType,
            Exists = true,
        };
    }

    /// <summary>
    /// A sort and mark configuration of one category: how its elements are grouped, sorted and numbered, and how
    /// the mark written to the configuration parameter is built.
    /// </summary>
    public class SMConfig : IConfiguration
    {
        public SMConfig()
        {
        }

        public SMConfig(Category category, string parameterName)
        {
            ConfigurationGUID = Guid.NewGuid().ToString();
            CategoryId = category?.Id.IntOrLong() ?? -1;
            if (!string.IsNullOrEmpty(parameterName))
            {
                ConfigurationParameter = SMParameter.FromName(parameterName);
                PredefinedParameters.ParameterSortMark = ConfigurationParameter;
            }
            else
            {
                // No parameter named: each configuration writes to its own one, which stands for it until chosen.
                PredefinedParameters.ParameterSortMark = new SMParameter { Type = SMParameter.ParameterType.calculated, Exists = true };
            }
            Mark.Add(new SMMarkPart { Parameter = PredefinedParameters.ParameterSortMarkNumber });
        }

        public string ConfigurationName { get; set; }

        public string ConfigurationGUID { get; set; }

        [XmlIgnore]
        public string GUID
        {
            get => ConfigurationGUID;
            set => ConfigurationGUID = value;
        }

        public long CategoryId { get; set; } = -1;

        public SMParameter ConfigurationParameter { get; set; }

        public SMNumberingType NumberingType { get; set; }

        public List<SMParameter> ParamsGroupBy { get; set; } = new List<SMParameter>();

        public List<SMParameter> ParamsSortBy { get; set; } = new List<SMParameter>();

        public List<SMMarkPart> Mark { get; set; } = new List<SMMarkPart>();

        public SMPredefinedParameters PredefinedParameters { get; set; } = new SMPredefinedParameters();

        /// <summary>
        /// Elements equal in every sorted parameter keep the order of their location lines (from their start point).
        /// </summary>
        public bool SortByLines { get; set; }

        /// <summary>
        /// The rules an element must pass to be numbered by the configuration.
        /// </summary>
        public FilteringRules ElementsFilter { get; set; } = new FilteringRules();

        /// <summary>
        /// Leaves out the instances whose voids cut other elements.
        /// </summary>
        public bool ExcludeVoidElements { get; set; }

        [XmlIgnore]
        public DocumentContainer DocH { get; private set; }

        public void SetSortByLines(bool sortByLines)
        {
            SortByLines = sortByLines;
        }

        public void SetData(DocumentContainer docH)
        {
            DocH = docH;
        }

        /// <summary>
        /// Marks which parameters the analysed elements have, and drops the grouping, sorting and mark parts whose
        /// parameters they lack.
        /// </summary>
        public void FixAndRemoveNonAvailableParams(SMParameters available)
        {
            bool IsAvailable(SMParameter p) => p != null && (p.IsCalculated || available.FindSame(p) != null);

            foreach (var parameter in new[] { ConfigurationParameter, PredefinedParameters.ParameterSortMark }.Where(p => p != null))
            {
                var found = available.FindSame(parameter);
                parameter.Exists = parameter.IsCalculated || found != null;
                if (found != null)
                {
                    parameter.Source = found.Source;
                    parameter.StorageType = found.StorageType;
                    parameter.FullGuid = found.FullGuid;
                }
            }
            ParamsGroupBy.RemoveAll(p => !IsAvailable(p));
            ParamsSortBy.RemoveAll(p => !IsAvailable(p));
            Mark.RemoveAll(part => part.Parameter != null && !IsAvailable(part.Parameter));
        }
    }
}

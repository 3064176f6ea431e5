/*
 * Assigns a sort mark and number to one element at a time under a single SMConfig. The constructor
 * gathers every parameter the configuration needs. It builds a DataTable with one column per
 * parameter, a computed group-key column and a number column. MarkElement first asks before
 * remarking an element numbered under another configuration. It then reads the element's values
 * into a new row, has the injected ISMNumberProvider number it, builds and writes the mark,
 * regenerates the document, and stores the number record on the element. Rows accumulate in the
 * table across calls on the same instance.
 */
using GarveDex.CommonControls.UI.DialogService;
using GarveDex.ElementExtentions;
using GarveDex.ElementUtils.PersistanceUtils;
using GarveDex.Revit.Extentions.Common.Controls.SortMarkClasses.Config;
using GarveDex.Revit.Extentions.Common.Controls.SortMarkClasses.Controllers;
using GarveDex.Revit.Extentions.Common.Controls.SortMarkClasses.MultiConfig;
using GarveDex.Utilities.AppDomainUtils;
using GarveDex.Utilities.SerializationUtils;
using Autodesk.Revit.DB;
using Ac.Mui;
using System;
using System.Data;
using System.Linq;
using GarveDex.Revit.FramingExtensions4D.SortMark.BuisnessLogic.OneByOneMarking.Persistance;
using GarveDex.Revit.FramingExtensions4D.SortMark.BuisnessLogic.OneByOneMarking.Services.SMNumbers;
using GarveDex.Common.ValueProviders.Interfaces;

namespace GarveDex.Revit.FramingExtensions4D.SortMark.BuisnessLogic.OneByOneMarking.Services
{
    public class OneByOneMarker
    {
        private DocumentContainer _docH;
        private IMessageDialogService _messageDialogService;
        private IValueProvider<Category, SMConfigRepository> _smConfigsRepositoryProvider;

        private SMConfigRepository _smConfigRepository;
        private SMConfig _config;
        private SMOneByOneLastConfigNumber _lastConfigNumber;

        private DataTable _table;

        private SMParameters _sortMarkParams;

        private ISMNumberProvider _elementNumberFiller;
        private IProvider<GeneralElementSchema<SMOneByOneElementNumber>> _elementNumberSchemaProvider;
        /// <summary>
        /// Set once the user answers Yes to all. From then on, no element raises the remark prompt
        /// for the life of this instance.
        /// </summary>
        private bool _remark;
        
        private SMParameterReader _parameterReader;

        public OneByOneMarker(DocumentContainer docH, IMessageDialogService messageDialogService, 
            IValueProvider<Category, SMConfigRepository> smConfigsRepositoryProvider,
            SMConfig config, 
            SMOneByOneLastConfigNumber lastConfigNumber, 
            ISMNumberProvider elementNumberFiller,
            IProvider<GeneralElementSchema<SMOneByOneElementNumber>> elementNumberSchemaProvider)
        {
            _docH = docH;
            _messageDialogService = messageDialogService;
            _smConfigsRepositoryProvider = smConfigsRepositoryProvider;
            _config = config;
            _lastConfigNumber = lastConfigNumber;
            _elementNumberFiller = elementNumberFiller;
            _elementNumberSchemaProvider = elementNumberSchemaProvider;
            _parameterReader = SMParameterReader.Create().SetShapeCalculator(new SMShapeCalculator(_docH));
            Init();
        }

        /// <summary>
        /// Parameters are collected in this order: grouping parameters, mark parts, then the number
        /// and mark parameters. Each is added only if absent, so a parameter used in several roles
        /// gets a single column.
        /// </summary>
        private void Init()
        {
            _sortMarkParams = new SMParameters();
            _sortMarkParams.AddRangeIfNotContains(_config.ParamsGroupBy);
            foreach (SMMarkPart part in _config.Mark)
            {
                _sortMarkParams.AddIfNotContains(part.Parameter);
            }
            _sortMarkParams.AddIfNotContains(_config.PredefinedParameters.ParameterSortMarkNumber);
            _sortMarkParams.AddIfNotContains(_config.PredefinedParameters.ParameterSortMark);

            _table = new DataTable();
            _table.Columns.Add("Element", typeof(Element));
            
            foreach (var sortMarkParam in _sortMarkParams)
            {
                // Columns are named by the parameter's ID value, which is the same key MarkElement
                // uses to read and write cells.
                _table.Columns.Add(sortMarkParam.ID().Value, sortMarkParam.DisplaySystemType());
            }

            // Builds a DataColumn expression joining the grouping columns. For example, groups A
            // and B give ISNULL([A],'NULL') + '---' + ISNULL([B],'NULL'), so a row with A = 'W1'
            // and B unset keys as 'W1---NULL'. With no grouping parameters the expression stays
            // empty and the column holds no computed value.
            string expression = "";
            foreach (var g in _config.ParamsGroupBy)
            {
                if (!string.IsNullOrEmpty(expression))
                {
                    expression += " + '---' + ";
                }
                expression += "ISNULL(["+ g.ID().Value + "],'NULL')";
            }

            _table.Columns.Add("SortMarkGroupID", typeof(string), expression);
            _table.Columns.Add("SortMarkNumberID", typeof(string));
        }

        public MessageDialogResult MarkElement(Element e)
        {
            try
            {
                var info = _elementNumberSchemaProvider.Provide().GetInfo(e);
                // The prompt appears only for an element already numbered under a different
                // configuration that still exists in the category's repository. No returns Abort
                // without marking the element, while Yes or Yes to all continues.
                if (!_remark && info != null && info.ConfigurationGUID != _config.ConfigurationGUID)
                {
                    var conf = _smConfigsRepositoryProvider.Provide(e.Category)
                        ?.Configurations?.FirstOrDefault(x => x.Item.ConfigurationGUID == info.ConfigurationGUID);
                    if (conf != null)
                    {
                        var result = _messageDialogService.ShowYesAppyToAllNoDialog(ConfigAppDomain.GetActiveFunction(),string.Format(Ac.Mui.Localization.GetString("messageWasMarkedUsingAnotherConfigurationDoYouWantToRemark"), conf.Item.ConfigurationName, _config.ConfigurationName));
                        if (result == MessageDialogResult.No)
                        {
                            return MessageDialogResult.Abort;
                        }
                        if (result == MessageDialogResult.YesToAll)
                        {
                            _remark = true;
                        }
                    }
                    
                }

                // The reader is given the element first; the loop below then reads each parameter
                // value into the new row in the column's DB type.
                _parameterReader.SetElement(e);

                var row = _table.NewRow();
                row["Element"] = e;
                foreach (var sortMarkParam in _sortMarkParams)
                {
                    object value = _parameterReader.GetParameterValueAsDBValue(e, sortMarkParam,  _config, _docH.LinkedDocuments);
                    row[sortMarkParam.ID().Value] = value;
                }
                this._table.Rows.Add(row);

                row = _table.Rows[_table.Rows.Count - 1];
                // Numbering must happen before BuildMark, which reads the filled row.
                row = _elementNumberFiller.Provide(row);

                var mark = SMNumbering.BuildMark(_config.Mark, row);
                row[_config.PredefinedParameters.ParameterSortMark.ID().Value] = mark;

                var el = (Element) row["Element"];

                SMParameterWriter.SetParameterValueFromDBValue(el, _config.PredefinedParameters.ParameterSortMark,
                    row[_config.PredefinedParameters.ParameterSortMark.ID().Value]);
                _docH.RegenerateDocument();

                // The result column is cast to int, so the number provider must store an int
                // there, as SMNumberProvider does with its counter.
                var number = (int) row[_elementNumberFiller.ResultColumn];

                // The record ties the element to this configuration and the current last-number
                // GUID. MarkedElementViewModelsProvider later filters and sorts by these values.
                _elementNumberSchemaProvider.Provide().SaveInfo(el,
                    new SMOneByOneElementNumber()
                    {
                        AssignedNumber = number,
                        ConfigurationGUID = _config.ConfigurationGUID,
                        LastConfigNumberGUID = _lastConfigNumber.LastConfigNumberGUID
                    });

                return MessageDialogResult.Next;


            }
            catch (Exception)
            {
                throw;
            }

            return MessageDialogResult.Cancel;
        }
    }



}

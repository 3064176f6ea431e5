/*
 * Builds the data for marking the elements of one Revit category and runs the sort-mark dialog
 * that numbers them. A caller starts with Init, adjusts the instance through the chainable
 * setters, and then calls InitializeDataForMarking, which collects elements and writable
 * parameters and picks the parameter to write to. The resulting CategoryElementsAndParameters goes
 * into the static SortNew. SortNew builds an SMConfig, shows FormSortMark backed by a
 * configuration repository, and then either selects filtered elements or writes sort marks,
 * depending on the dialog result. An exception during initialization is shown in a message box and
 * yields null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarveDex.BimCore.ExtensionMethods;
using GarveDex.BimCore.Models.BimElement;
using GarveDex.BimCore.Models.Parameters;
using GarveDex.CommonControls.UI.GetValueViews;
using GarveDex.Common.Model;
using GarveDex.ElementExtentions;
using GarveDex.ElementUtils;
using GarveDex.Global;
using GarveDex.ProgressBar;
using GarveDex.Repository.Common;
using GarveDex.Revit.Extentions.Common.Controls.SortMark.Controllers;
using GarveDex.Revit.Extentions.Common.Controls.SortMarkClasses.Config;
using GarveDex.Revit.Extentions.Common.Controls.SortMarkClasses.Controllers;
using GarveDex.Revit.Extentions.Common.Controls.SortMarkClasses.Forms;
using GarveDex.Revit.Extentions.Common.Controls.SortMarkClasses.HellperClasses;
using GarveDex.Revit.Extentions.Common.Controls.SortMarkClasses.MultiConfig;
using GarveDex.Revit.Extentions.Utilities;
using GarveDex.Revit.FramingExtensions4D.SortMark.BuisnessLogic.QrBarcode;
using GarveDex.Revit.FramingExtensions4D.SortMark.Dto;
using GarveDex.Utilities;
using AppDomainUtils = GarveDex.Utilities.AppDomainUtils;
using GarveDex.Utilities.Extensions;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace GarveDex.Revit.FramingExtensions4D.SortMark.BuisnessLogic
{
	public class MarkingController
	{
		/// <summary>
		/// Document container shared by the data provider and the write-to-parameter provider.
		/// </summary>
		private readonly DocumentContainer _docH;

		/// <summary>
		/// Category filter given to the data provider; when null, IsValidMarkingCategory is used
		/// instead.
		/// </summary>
		private Predicate<Category> _categoryFilter;

		/// <summary>
		/// Category to analyse; when null, the data provider's GetCategory supplies one, and a null
		/// from there ends initialization.
		/// </summary>
		private Category _category;

		/// <summary>
		/// Only parameters of this spec type are offered as write targets; the constructor defaults
		/// it to text.
		/// </summary>
		private ForgeTypeId _parameterType;

		/// <summary>
		/// When true, the configuration repository decides whether choosing a target parameter is
		/// mandatory.
		/// </summary>
		private bool _addByConfigSelection = true;

		private MarkingController()
		{
		}

		private MarkingController(DocumentContainer docH)
		{
			_parameterType = SpecTypeId.String.Text;
			_docH = docH;
		}

		/// <summary>
		/// Each setter returns this, so calls can be chained after Init and before
		/// InitializeDataForMarking.
		/// </summary>
		public static MarkingController Init(DocumentContainer docH)
		{
			return new MarkingController(docH);
		}

		public MarkingController SetAnalysisCategory(Category cat)
		{
			_category = cat;
			return this;
		}

		public MarkingController SetByConfigParameterOption(bool set)
		{
			_addByConfigSelection = set;
			return this;
		}

		public MarkingController SetCategoriesSelectionFilter(Predicate<Category> categoryFilter)
		{
			_categoryFilter = categoryFilter;
			return this;
		}

		public MarkingController SetParameterType(ForgeTypeId parameterType)
		{
			_parameterType = parameterType;
			return this;
		}

		/// <summary>
		/// Returns null when no category is found, no data is collected, no parameter matches, no
		/// target is chosen, or an exception occurs. When isByConfigParam is true, a constructed
		/// by-configuration parameter replaces the provider's choice.
		/// </summary>
		public CategoryElementsAndParameters InitializeDataForMarking(bool isByConfigParam = false)
		{
			try
			{
				var markingDataProvider = new MarkingDataProvider(_docH, null);
				markingDataProvider.SetCategoryPredicate(_categoryFilter ?? IsValidMarkingCategory);
				markingDataProvider.SetCollectDistinctElements(true);
				Category cat =
					_category
					?? markingDataProvider.GetCategory(
						_docH);
				if (cat == null)
				{
					return null;
				}

				var categoryElementsAndParameters = markingDataProvider.CollectDataForCategory(cat, true);
				if (categoryElementsAndParameters != null)
				{
					// Write targets must be visible instance parameters that are not read-only and
					// whose Type equals _parameterType; if none match, the method falls through to
					// null.
					List<IParamInfo> list = categoryElementsAndParameters.Parameters.FindAll(
						x => x.IsVisibleInstance() && !((APIObject)x.P).IsReadOnly && x.Type == _parameterType);
					if (list.Any<IParamInfo>())
					{
						bool mandatory = false;
						if (_addByConfigSelection)
						{

							// If any stored Mat configuration in the active configuration location
							// has a ConfigurationParameter, choosing a write parameter becomes
							// mandatory.
							var sMConfigRepository = new SMConfigRepository(
								QrBarcodeConfiguration.AcRevitSortMarkCoreCoreGetActiveConfigurationsLocation(),
								cat,
								null,
								false,
								true,
								SmConfigType.Mat,
								true);
							mandatory = sMConfigRepository.Configurations.Any(x => x.Item.ConfigurationParameter != null);
						}

						List<DisplayModel<IParamInfo>> paramsToWrite
							= markingDataProvider.CollectWriteToParameters(list, mandatory);

						var writeToParameterProvider
							= new WriteToParameterProvider(_docH, categoryElementsAndParameters.Elements, paramsToWrite).ForCategory(
									categoryElementsAndParameters.Cat)
                                .ForParameterType(_parameterType);

						IParamInfo markedParamInfo;
						if (isByConfigParam)
						{
							markedParamInfo = AdditionalCalculatedParamInfoUtils.ConstructByConfigurationParamInfo();
						}
						else
						{
							markedParamInfo = writeToParameterProvider.Provide();
						}

						if (markedParamInfo == null)
						{
							return null;
						}

						// By-configuration entries are dropped after the choice is made, so the
						// provider stored on the result no longer lists them.
						writeToParameterProvider.AvailableItems.RemoveAll(x => AdditionalCalculatedParamInfoUtils.IsByConfigParam(x.Id));
						categoryElementsAndParameters.MarkParameterProvider = writeToParameterProvider;
						categoryElementsAndParameters.MarkParameter = markedParamInfo;

						return categoryElementsAndParameters;
					}
				}
			}
			catch (Exception ex)
			{
				MessageBoxUtilities.ShowMessage1(
					ex.Message,
					System.Windows.Forms.MessageBoxIcon.Error,
					true,
					false);
			}

			return null;
		}

		/// <summary>
		/// Rejects null and any category whose id, read through IntOrLong, is in
		/// GetExcludedCategoryIds.
		/// </summary>
		private bool IsValidMarkingCategory(Category cat)
		{
			if (cat == null)
			{
				return false;
			}

			var excludedCatIds = GetExcludedCategoryIds();

			if (excludedCatIds.Any(id => cat.Id.IntOrLong() == id))
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Builds a new list on every call.
		/// </summary>
		public static List<long> GetExcludedCategoryIds()
		{
			return new List<long> { -2000560, -2002000, -2000051 };
		}

		/// <summary>
		/// parameterName is read and then overwritten twice: first from the mark parameter, then
		/// from the configuration chosen in the form. sortedElements starts empty and is filled
		/// only on the OK path.
		/// </summary>
		public static FormExitCodes SortNew(
			UIApplication uiApp,
			CategoryElementsAndParameters markingData,
			ref string parameterName,
			out List<Element> sortedElements,
			string defaultConfigurationPath,
			string activeConfigurationPath,
			bool fromConfigParam = false,
			bool addEmptyDefaultConfiguration = true,
			bool showFormOnlyDontMark = false)
		{
			var docH = new DocumentContainer(uiApp, false, true);
			sortedElements = new List<Element>();

			var elements = markingData.Elements.Select(x => x.E).ToList();

			// For this one category, elements without phases are removed before the empty check.
			if (!CollectionUtils.IsNullOrEmptyIList(elements) && markingData.Cat.Id.IntOrLong() == -2000011L)
			{
				elements.RemoveAll(x => !x.HasPhases());
			}

			if (elements.Count == 0)
			{
				MessageBoxUtilities.ShowMessage1(
					"Elements not found.",
					System.Windows.Forms.MessageBoxIcon.Warning,
					true,
					false);
				return FormExitCodes.NoElements;
			}

			// A by-configuration parameter gives an empty name. Otherwise the built-in parameter's
			// enum name is used when BiP is not -1, and the parameter's Name when it is.
			if (AdditionalCalculatedParamInfoUtils.IsByConfigParam(markingData.MarkParameter.Uid))
			{
				parameterName = string.Empty;
			}
			else if (markingData.MarkParameter != null)
			{
				if ((long)markingData.MarkParameter.BiP != -1)
				{
					parameterName = markingData.MarkParameter.BiP.ToString();
				}
				else
				{
					parameterName = markingData.MarkParameter.Name;
				}
			}

			var configuration = new SMConfig(
				markingData.Cat,
				parameterName);

			// Numbering type depends on category id: two ids use Continuous, the phase-filtered id
			// uses DescendingContinuous, and all others use ByPart.
			if (markingData.Cat.Id.IntOrLong() == -2001320L
				| markingData.Cat.Id.IntOrLong() == -2001330L)
			{
				configuration.NumberingType = SMNumberingType.Continuous;
			}
			else if (markingData.Cat.Id.IntOrLong() == -2000011L)
			{
				configuration.NumberingType = SMNumberingType.DescendingContinuous;
			}
			else
			{
				configuration.NumberingType = SMNumberingType.ByPart;
			}

			// The analyser receives all elements, the distinct elements, and the instance and type
			// parameters separately.
			SMParameters parameters
				= SMParameterAnalizer.CollectParameters(
					configuration,
					elements,
					markingData.DistinctElements.Select(x => x.E).ToList(),
					markingData.Parameters.FindAll(x => x.IsInstance()).Select(pi => pi.P).ToList(),
					markingData.Parameters.FindAll(x => x.IsType()).Select(pi => pi.P).ToList());

			configuration.SetSortByLines(true);

			// Parameters that are not available are dropped first, so the existence check below
			// sees the cleaned configuration.
			configuration.FixAndRemoveNonAvailableParams(parameters);

			if (!configuration.PredefinedParameters.ParameterSortMark.Exists)
			{
				MessageBoxUtilities.ShowMessage1(
					$"SortMark parameter '{configuration.PredefinedParameters.ParameterSortMark.InternalDisplayName}' does not exists!",
					System.Windows.Forms.MessageBoxIcon.Warning,
					true,
					false);

				return FormExitCodes.NoElements;
			}

			// Document data is attached before the form receives the configuration.
			configuration.SetData(docH);

			var formSortMark = new FormSortMark(
				docH,
				parameters,
				ref configuration,
				!markingData.OnlySelection,
				elements.Count,
				markingData.Cat);

			formSortMark = formSortMark.SetWriteToParameterProvider(markingData.MarkParameterProvider);

			formSortMark.NumberingType = configuration.NumberingType;
			formSortMark.PredefinedParameters = configuration.PredefinedParameters;
			formSortMark.setSortByLines = true;

			var configurationFilesPreloader
				= new SMConfigFilesPreloader(
					defaultConfigurationPath,
					AppDomainUtils.ApplicationData.GetApplicationDataAndToolFolder());
			// Stays true when the active path is missing, and the default destination is then
			// kept. If the active path exists, the flag is true only when it equals the current
			// destination ignoring case, and the destination switches to the active path.
			bool searchSecondConfiguratonParamInFirstAdditionalPath = true;
			if (InputOutputUtilities.DirectoryExists(activeConfigurationPath))
			{
				searchSecondConfiguratonParamInFirstAdditionalPath = (activeConfigurationPath?.ToLower() == configurationFilesPreloader.DestinationDirectory?.ToLower());
				configurationFilesPreloader.DestinationDirectory = activeConfigurationPath;
			}

			configurationFilesPreloader.LoadNeededFilesToDestination(
				markingData.Bic,
				searchSecondConfiguratonParamInFirstAdditionalPath);

			var repo = new SMConfigRepository(
				configurationFilesPreloader.DestinationDirectory,
				markingData.Cat,
				parameterName,
				fromConfigParam,
				false,
				SmConfigType.Mat,
				addEmptyDefaultConfiguration);

			// Links the form to the repository; it is not referenced again here.
			var multiPresenter
				= new SMMultiConfigPresenter(
					formSortMark,
					repo);

			formSortMark.ShowDialog();

			// With this option, the method returns Sorted after the dialog closes, whatever the
			// result, and nothing is marked.
			if (showFormOnlyDontMark)
			{
				return FormExitCodes.Sorted;
			}

			// Yes keeps only the elements passing the chosen configuration's filter and void
			// exclusion, then selects them in the active UI document without writing marks.
			if (formSortMark.DialogResult == System.Windows.Forms.DialogResult.Yes)
			{
				configuration = formSortMark.SelectedConfiguration.Item;
				parameterName = configuration?.ConfigurationParameter?.InternalDisplayName;

				ProgressUtilities.Show(Ac.Mui.Localization.GetString("messgeUpdatingProject"));
				var multiFilterForSelect =
					FilterSortMarkElements
						.ConstructCompositionFilter(
							configuration.ElementsFilter,
							configuration.ExcludeVoidElements);
				elements.RemoveAll(x => !multiFilterForSelect.Belongs(x));

				SelectionUtils.SelectElements(
					uiApp.ActiveUIDocument,
					elements,
					true);
				Progress.Hide();

				return FormExitCodes.QrBarcodeView;
			}

			// Any result other than Yes or OK ends with NoElements.
			if (formSortMark.DialogResult != System.Windows.Forms.DialogResult.OK)
			{
				return FormExitCodes.NoElements;
			}

			configuration = formSortMark.SelectedConfiguration.Item;
			parameterName = configuration?.ConfigurationParameter?.InternalDisplayName;
			formSortMark.Close();

			// The configuration was replaced by the form's selection, so it receives document data
			// again before numbering.
			configuration.SetData(docH);

			ProgressUtilities.Show(Ac.Mui.Localization.GetString("messgeUpdatingProject"));
			// Writes the marks and returns the elements in sorted order through sortedElements,
			// with the progress display shown around the call.
			SMNumbering.SortMarkElements(
				docH,
				elements,
				configuration,
				out sortedElements);
			Progress.Hide();

			return FormExitCodes.Sorted;
		}
	}
}

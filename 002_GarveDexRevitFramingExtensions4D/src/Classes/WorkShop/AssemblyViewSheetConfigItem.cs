/*
 * Holds sheet settings for an assembly view and writes the sheet number onto a Revit sheet. The
 * settings are the title block to place, kept as unique id, numeric id, name and family name, plus
 * a sheet number prefix and postfix. The title block is found among symbols cached under
 * AllTitleBlockSymbolsKey by name, and by family name too when that is known, falling back to the
 * stored numeric id. GetTitleBlockId and GetTitleBlockSymbol keep the document in _doc, which the
 * TitleBlockId setter later uses. Lookup errors are swallowed and give an invalid id or null.
 */
using GarveDex.Revit.FramingExtensions4D.Classes.Cache.GlobalCache;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.SmartViews;
using GarveDex.Revit.FramingExtensions4D.Forms.AssemblyErrorReport;
using GarveDex.Revit.FramingExtensions4D.Resources.ML;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure.CutParser.Model;
using GarveDex.Revit.FramingExtensions4D.Frame.Layers;
using GarveDex.ElementUtils;
using GarveDex.Utilities.Extensions;
using GarveDex.WorkshopDrawings.Assembly.Log;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using static GarveDex.Revit.FramingExtensions4D.Classes.Cache.GlobalCache.WorkshopCache;

namespace GarveDex.Revit.FramingExtensions4D.Classes.WorkShop;

    [XmlInclude(typeof(AssemblyViewConfigItem))]
    public class AssemblyViewSheetConfigItem : AssemblyViewConfigItem
    {		
		private string _sheetNumberPostfix = "";
		private string _sheetNumberPrefix = "";
		private bool _isReadOnly = false;
		private AssemblyViewSheetNumberType _sheetNumberType;

		private string _titleBlockUID = "";
		/// <summary>
		/// This long is the serialized form of the title block id, because TitleBlockId is excluded
		/// from XML; -1 stays until a symbol is given or found.
		/// </summary>
		private long _titleBlockID = -1L;
		private string _titleBlockName = "";
		private string _titleBlockFamilyName = "";

		public bool ReadOnly
		{
			get { return _isReadOnly; }
			set
			{
				_isReadOnly = value;
			}
		}

		public AssemblyViewSheetNumberType SheetNumberType
		{
			get
			{
				return _sheetNumberType;
			}
			set
			{

				_sheetNumberType = value;
			}
		}		
		/// <summary>
		/// TitleBlock unique id
		/// </summary>
		public string TitleBlockUID
		{
			get { return _titleBlockUID; }
			set
			{

				_titleBlockUID = value;
			}
		}
		public long TitleBlockID
		{
			get { return _titleBlockID; }
			set
			{

				_titleBlockID = value;
			}
		}
		[XmlIgnore]
		public ElementId TitleBlockId
		{
			get
			{
				return ElementIdWrapper.Create(_titleBlockID);				
			}
			set
			{
				// A null value keeps the stored id but still refreshes the name fields from _doc.
				if (value is not null)
					TitleBlockID = value.IntOrLong();

				UpdateTypeInfo(this._doc);	
			}
		}
		public string TitleBlockName
		{			
			get { return _titleBlockName; }
			set
			{

				_titleBlockName = value;
			}
		}

		[XmlIgnore]
		public string TitleBlockFullName { 

			get {

				// With family name F and name T this gives "F : T"; with no family name it is just
				// T.
				if (string.IsNullOrWhiteSpace(TitleBlockFamilyName))
					return TitleBlockName;

				return TitleBlockFamilyName + " : " + TitleBlockName; 
			} 
		}
		public string SheetNumberPostfix
		{
			get { return _sheetNumberPostfix; }
			set
			{
				_sheetNumberPostfix = value;


				// Only the prefix and postfix setters raise change notifications; the other
				// setters in this class do not.
				OnPropertyChanged("SheetNumberPostfix");
			}
		}
		public string SheetNumberPrefix
		{
			get { return _sheetNumberPrefix; }
			set
			{
				_sheetNumberPrefix = value;

				OnPropertyChanged("SheetNumberPrefix");
			}
		}
		public string TitleBlockFamilyName
		{
			get { return _titleBlockFamilyName; }
			set {

				_titleBlockFamilyName = value;
			}
		}

		public AssemblyViewSheetConfigItem(){
		}

		/// <summary>
		/// Takes id, unique id and name from the symbol but not its family name, so later lookups
		/// match by name alone until UpdateTypeInfo fills the family name.
		/// </summary>
		public AssemblyViewSheetConfigItem(FamilySymbol titleBlock, RevitAssemblyViewType viewType, bool createView, string viewName, Document doc, ViewTemplateConfigItem vt = null, bool createFreeView = false) : base(viewType, createView, viewName, createFreeView)
		{
			this._doc = doc;

			if (vt is not null)
				this.ViewTemplate = vt;

			if (titleBlock is not null)
			{
				_titleBlockUID = titleBlock.UniqueId;
				_titleBlockID = titleBlock.Id.IntOrLong();
				_titleBlockName = titleBlock.Name;
			}			

		}		

		/// <summary>
		/// A found element overwrites UID, family name and name; a missing element with an invalid
		/// id clears all three; a missing element with any other id leaves them unchanged. Any
		/// exception is ignored.
		/// </summary>
		public void UpdateTypeInfo(Document doc)
		{
			try
			{				
				Element el = CollectorUtils.GetElement(doc, TitleBlockId);
				if (el is not null)
				{
					this.TitleBlockUID = el.UniqueId;
					this.TitleBlockFamilyName = el.GetParameterValueString(BuiltInParameter.SYMBOL_FAMILY_NAME_PARAM);
					this.TitleBlockName = el.Name;
				}
				else if (this.TitleBlockId == ElementId.InvalidElementId)
				{
					this.TitleBlockUID = "";
					this.TitleBlockName = "";
					this.TitleBlockFamilyName = "";
				}

			}
			catch 
			{				
			}
			

		}
		public ElementId GetTitleBlockId(Document doc)
		{
			this._doc = doc;

			try
			{

				var result = GetTitleBlockSymbolInner(doc);

				if (result is not null)
				{
					this._titleBlockID = result.Id.IntOrLong();

					return result.Id;
				}
				else {
					// When no symbol is found the stored id is reset to the invalid value, so
					// later TitleBlockId reads return the invalid id.
					this._titleBlockID = ElementId.InvalidElementId.IntOrLong();

				}

			}
			catch 
			{				
			}

			return ElementId.InvalidElementId;
		}
		public FamilySymbol GetTitleBlockSymbol(Document doc)
		{
			this._doc = doc;

			try
			{
				var result = GetTitleBlockSymbolInner(doc);

				if (result is not null)
				{
					return result;
					
				}
				else
				{
					this._titleBlockID = ElementId.InvalidElementId.IntOrLong();
				}

			}
			catch 
			{			
			}

			return null;
		}
		public static List<FamilySymbol> GetTitleBlocksFamilySymbols(Document doc)
		{
			// The key AllTitleBlockSymbolsKey does not depend on doc; the lambda builds the list
			// from doc when CacheManager calls it.
			return CacheManager.Get(AllTitleBlockSymbolsKey, () => GetTitleBlocksFamilySymbolsInner(doc));
		}
		static List<FamilySymbol> GetTitleBlocksFamilySymbolsInner(Document doc)
		{
			return doc.GetTitleBlocksFamilySymbols();
		}
		private FamilySymbol GetTitleBlockSymbolInner(Document doc)
		{

			try
			{
				var titleBlocks = GetTitleBlocksFamilySymbols(doc);



				if (titleBlocks is not null && titleBlocks.Count != 0)
				{
					// When a family name is known, both name and family must match, because type
					// names can repeat across families; otherwise the first symbol with a matching
					// name wins and its id is written back.
					var isNfo = !string.IsNullOrWhiteSpace(this.TitleBlockFamilyName);

					var predicate = ((FamilySymbol titlBlock) => titlBlock.Name == TitleBlockName);

					if (isNfo)
						predicate = ((FamilySymbol titlBlock) => titlBlock.Name == TitleBlockName && titlBlock.FamilyName == TitleBlockFamilyName);
					
					foreach (var titleBlockTemp in titleBlocks)
					{
						if (predicate(titleBlockTemp))
						{
							this._titleBlockID = titleBlockTemp.Id.IntOrLong();

							return titleBlockTemp;
						}
					}
					// Fallback when no name matches: compare the stored numeric id, for example
					// after the title block type was renamed.
					foreach (var titleBlockTemp in titleBlocks)
					{
						if (TitleBlockId.IntOrLong() == titleBlockTemp.Id.IntOrLong())
							return titleBlockTemp;
					}

				}

			}
			catch 
			{				
			}

			return null;
		}
		public static void SetSheetNumberStatic(ViewSheet viewSheet, AssemblyInstance assemblyInstance, AssemblyViewSheetConfigItem config)
		{
			try
			{
				if (assemblyInstance is not null && viewSheet is not null)
				{
					// The base number is the assembly type name; prefix and postfix are added only
					// when USE_SHEET_NUMBER_POSTFIX is on and a config is given, e.g. prefix "P-",
					// type "W1", postfix "-A" gives "P-W1-A".
					var sheetNumber = assemblyInstance.AssemblyTypeName;				

					if (GLOBAL_SETTINGS.USE_SHEET_NUMBER_POSTFIX && config is not null)
					{
						if (!string.IsNullOrWhiteSpace(config.SheetNumberPrefix))
							sheetNumber = config.SheetNumberPrefix + sheetNumber;


						if (!string.IsNullOrWhiteSpace(config.SheetNumberPostfix))
							sheetNumber = sheetNumber + config.SheetNumberPostfix;
					}
					

                    // Nothing is written when the number is blank or already equal, so in that
                    // case there is no retry and no warning.
                    if (!string.IsNullOrWhiteSpace(sheetNumber) && viewSheet.SheetNumber != sheetNumber)
                    {
                        int retryCount = 1;
                        bool success = false;
                        // Up to three attempts: the number itself, then with " 2", then with " 3"
                        // appended; a throw from the SheetNumber setter, as Revit raises for a
                        // number already in use, moves on to the next. A suffixed success logs a
                        // warning naming both numbers.
                        while (!success && retryCount < 4)
                        {
                            var sheetNumberTemp = sheetNumber;
                            if (retryCount > 1) sheetNumberTemp = sheetNumber + " " + retryCount;

                            try
                            {
                                viewSheet.SheetNumber = sheetNumberTemp;
                                success = true;

                                if (retryCount > 1)
                                {
                                    AssemblyErrorLoger.Log(ReportItemType.Warning, viewSheet,
										string.Format(	SmartAssembliesML.GetString(SmartAssemblies.warnSheetNumberWasNotUnique),
															sheetNumber,
															sheetNumberTemp)); 
                                }

                            }
                            catch
                            {
                                retryCount++;
                            }
                        }

                        // All three attempts failed; the sheet keeps its previous number.
                        if (!success)
                        {
                            AssemblyErrorLoger.Log(ReportItemType.Warning, viewSheet,
								string.Format("Sheet number '{0}' could not be assigned.", sheetNumber));
                        }
                    }
                }
			}
			catch
			{
			}
		}
	}

/*
 * Turns each filtered element's configured numbering parts into a mark string and renders it as a
 * QR code or barcode PNG in a folder read from user settings. The PNG is then imported as a Revit
 * image type, and that image type's id is written into the mark parameter. GenerateQrBarcodes
 * drives the loop: it resolves and checks the folder, builds a name-to-ImageType lookup from the
 * document, then calls GenerateMark for each element, which reads and trims each part's value
 * through GetValueByPart. Image types are reused by file name, so elements with equal marks share
 * one image. The static setters change the shared configuration names that the folder lookup
 * reads, so they take effect only for later runs.
 */
#region NameSpaces

using GarveDex.BimCore.Enums;
using GarveDex.BimCore.Models.BimElement;
using GarveDex.BimCore.Models.Parameters;
using GarveDex.Common.DTO;
using GarveDex.Common.Filtering.Implementations;
using GarveDex.Common.Filtering.Interfaces;
using GarveDex.CommonControls.Services;
using GarveDex.CollectionExtensions;
using GarveDex.ElementExtentions;
using GarveDex.ElementUtils;
using GarveDex.GlobalConstants;
using GarveDex.Revit.Extentions.Common.Controls.SortMarkClasses.Config;
using GarveDex.Revit.Extentions.Common.Controls.SortMarkClasses.Controllers;
using GarveDex.Revit.Extentions.Common.Controls.SortMarkClasses.HellperClasses;
using GarveDex.Revit.Extentions.Utilities;
using GarveDex.Revit.FramingDimensioning;
using GarveDex.Revit.FramingExtensions4D.SortMark.Dto;
using GarveDex.Utilities;
using GarveDex.Utilities.AppDomainUtils;
using AppDomainUtils = GarveDex.Utilities.AppDomainUtils;
using GarveDex.Utilities.FileUtils;
using GarveDex.Utilities.Extensions;
using Autodesk.Revit.DB;
using Mui = Ac.Mui;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ZXing;
using ZXing.Windows.Compatibility;
using ZXing.Rendering;
using ZXing.QrCode;

#endregion

namespace GarveDex.Revit.FramingExtensions4D.SortMark.BuisnessLogic.QrBarcode;

/// <summary>
/// Provide sort mark numbering in document
/// </summary>
public class QrBarcodeManager
{
    #region Properties

    /// <summary>
    /// Receives the ImageType id. An element for which its provider resolves to null is reported as
    /// FormatIncorrect.
    /// </summary>
    public IParamInfo MarkParameter { get; set; }
    /// <summary>
    /// Ordered parts that GenerateMark concatenates into the encoded text.
    /// </summary>
    public List<NumberingPart<IParamInfo>> NumberingParts { get; set; }
    /// <summary>
    /// Chooses the renderer in GenerateQrBarcodes and whether GenerateMark adds line breaks. Values
    /// other than QrCode and Barcode produce no image at all.
    /// </summary>
    public SmConfigType Type { get; set; } = SmConfigType.QrCode;

    /// <summary>
    /// Kept as the default when the constructor receives a null filter.
    /// </summary>
    public IFilter<Element> Filter { get; set; } = new EmptyFilter<Element>();

    #endregion

    #region Fields

    private readonly DocumentContainer _docH;

    private readonly QrImageGenerator _qrCodeGenerator;
    private readonly BarcodeImageGenerator _barcodeGenerator;
        
    #endregion

    #region Constructors

    public QrBarcodeManager(DocumentContainer docH, SmConfigType type, IParamInfo markParameter, List<NumberingPart<IParamInfo>> numberingParts, IFilter<Element> filter, ImageDimensions qrDimensions, ImageDimensions barcodeDimensions)
    {
        _docH = docH;
        Type = type;
        MarkParameter = markParameter;
        NumberingParts = numberingParts;
        if (filter != null)
        {
            Filter = filter;
        }

        // Sizes are fixed here, so every image from one manager has the same pixel dimensions.
        _qrCodeGenerator = new QrImageGenerator(qrDimensions.W, qrDimensions.H);
        _barcodeGenerator = new BarcodeImageGenerator(barcodeDimensions.W, barcodeDimensions.H);
    }

    #endregion

    #region Methods

    /// <summary>
    /// Overload that discards the per-element results and always shows the summary message.
    /// </summary>
    public bool GenerateQrBarcodes(IEnumerable<IBimElement> elements)
    {
        var markedElements = new List<IBimElement>();
        var notMarkedElements = new List<Tuple<IBimElement, RenumberSetParameterResult>>();
        return GenerateQrBarcodes(elements, ref markedElements, ref notMarkedElements, true);
    }

    /// <summary>
    /// Returns true once at least one element gets through the loop body without an exception, even
    /// if its parameter could not be set. Per-element outcomes go to markedElements, which may be
    /// null, and to notMarkedElements together with a reason. Document.Delete and ImageType.Create
    /// need an open Revit transaction, which this method does not start.
    /// </summary>
    public bool GenerateQrBarcodes(IEnumerable<IBimElement> elements, ref List<IBimElement> markedElements, ref List<Tuple<IBimElement, RenumberSetParameterResult>> notMarkedElements, bool showMessage = true)
    {
        var qrsGenerated = false;

        var topPath = GetQrCodesPathFromUserSettings(_docH.ActiveUiDocument.Document);

        // When the folder is missing or not writable, a warning is shown and false is returned
        // before any element is touched.
        if (!InputOutputUtilities.DirectoryExists(topPath))
        {
            MessageBoxUtilities.ShowMessage1(string.Format(Mui.Localization.GetString("messageNoPermissionsToCreate", "You have no permission to create folder in '{0}'."), AppDomainUtils.ApplicationData.GetApplicationDataAndToolFolder()), System.Windows.Forms.MessageBoxIcon.Warning, useAnimation: true, isNotWindow: false);
            return false;
        }

        if (!AppDomainUtils.ApplicationData.CheckWritePermissionsInApplicationDataFolder(topPath))
        {
            MessageBoxUtilities.ShowMessage1(string.Format(Mui.Localization.GetString("messageNoPermissionsToCreate", "You have no permission to create folder in '{0}'."), topPath), System.Windows.Forms.MessageBoxIcon.Warning, useAnimation: true, isNotWindow: false);
            return false;
        }

        try
        {
            // The category used in the summary text comes from the first unfiltered element. An
            // empty sequence makes this throw; the outer catch absorbs it, progress is hidden and
            // false is returned.
            var elementCategory = elements.FirstOrDefault().E.Category;
            var filteredElements = elements.FindAllExt(x => Filter.Belongs(x.E)).ToList();
            if (!filteredElements.IsNullOrEmptyIList())
            {
                var elementsCount = filteredElements.Count();
                var countMarked = 0;
                ProgressUtilities.ShowProgressWithInit(Mui.Localization.GetString("cQrBarcodeGenerator"), elementsCount, useAnimation: true, isNotWindow: false);

                // Built once per run and updated as images are created, so later elements with the
                // same mark reuse the image type instead of importing another copy.
                var imageTypesDictionary = InitDicitionaryOfAvailableImageTypes();

                var processedElementNr = 1;
                foreach (var item in filteredElements)
                {
                    ProgressUtilities.IncrementProgressCounter(isNotWindow: false);
                    ProgressUtilities.SetComment($"{Mui.Localization.GetString("globalCaptionProcessingData")} {processedElementNr}/{elementsCount}", isNotWindow: false);
                    processedElementNr++;
                    try
                    {
                        // Elements without a resolvable parameter are reported as FormatIncorrect
                        // and skipped.
                        if (MarkParameter.ParameterProvider.ParameterProvider.Provide(item.E) == null)
                        {
                            notMarkedElements.Add(new Tuple<IBimElement, RenumberSetParameterResult>(item, RenumberSetParameterResult.FormatIncorrect));
                            continue;
                        }

                        // The sort number is fixed at 0, so a calculated sort-mark part always
                        // contributes "0".
                        var mark = GenerateMark(NumberingParts, 0, item.E);

                        // QR marks may hold CRLF breaks, which become underscores so the mark can
                        // serve as a file name; that name is also the lookup key. For example
                        // "A1\r\nB2" becomes "A1_B2" and is saved as A1_B2.png.
                        var fileName = FileNameUtils.FixFileNameValid(mark.Replace("\r\n", "_"));
                        var finalPath = Path.Combine(topPath, fileName + ".png");
                        // An image type whose PNG no longer exists on disk is deleted from the
                        // document and dropped from the lookup, so the image is rendered and
                        // imported again below.
                        if (!File.Exists(finalPath) && imageTypesDictionary.ContainsKey(fileName))
                        {
                            _docH.ActiveUiDocument.Document.Delete(imageTypesDictionary[fileName]);
                            imageTypesDictionary.Remove(fileName);
                        }

                        if (imageTypesDictionary.ContainsKey(fileName))
                        {
                            // Reuse path: only the parameter is written, and no file or image type
                            // is created.
                            if (MarkParameter.ParameterProvider.SetValue(item.E, imageTypesDictionary[fileName]))
                            {
                                countMarked++;
                                markedElements?.Add(item);
                            }
                            else
                            {
                                notMarkedElements.Add(new Tuple<IBimElement, RenumberSetParameterResult>(item, RenumberSetParameterResult.NotSuccessSet));
                            }
                        }
                        else
                        {
                            // An overlong path first tries the same name without underscores, then
                            // a random GUID name. If neither fits, finalPath stays unchanged.
                            if (!InputOutputUtilities.CheckFilePathLength(finalPath, showMessage: false))
                            {
                                var testString = finalPath.Replace("_", "");
                                if (!InputOutputUtilities.CheckFilePathLength(testString, showMessage: false))
                                {
                                    testString = Path.Combine(topPath, (Guid.NewGuid()).ToString() + ".png");
                                    if (InputOutputUtilities.CheckFilePathLength(testString, showMessage: false))
                                    {
                                        finalPath = testString;
                                    }
                                }
                                else
                                {
                                    finalPath = testString;
                                }
                            }

                            // If the path is still too long, this check shows a message, and the
                            // element gets no image and no entry in either result list.
                            if (InputOutputUtilities.CheckFilePathLength(finalPath, showMessage: true))
                            {

                                System.Drawing.Bitmap bitmap = null;
                                switch (Type)
                                {
                                    case SmConfigType.QrCode:
                                        bitmap = _qrCodeGenerator.GenerateQrCode(mark);
                                        break;
                                    case SmConfigType.Barcode:
                                        bitmap = _barcodeGenerator.GenerateBarcode(mark);
                                        break;
                                }

                                if (bitmap != null)
                                {
                                    // The bitmap is disposed right after saving, before Revit
                                    // reads the file.
                                    using (bitmap)
                                    {
                                        bitmap.Save(finalPath, System.Drawing.Imaging.ImageFormat.Png);
                                    }

                                    // Imports the saved PNG from its full path into the document.
                                    var imopt = new ImageTypeOptions(finalPath, false, ImageTypeSource.Import);

                                    var image = ImageType.Create(_docH.Doc, imopt);

                                    if (MarkParameter.ParameterProvider.SetValue(item.E, image.Id))
                                    {
                                        countMarked++;
                                        // Recorded under fileName so later elements with the same
                                        // mark take the reuse branch.
                                        imageTypesDictionary[fileName] = image.Id;
                                        markedElements?.Add(item);
                                    }
                                    else
                                    {
                                        notMarkedElements.Add(new Tuple<IBimElement, RenumberSetParameterResult>(item, RenumberSetParameterResult.NotSuccessSet));
                                    }
                                }
                            }
                        }

                        qrsGenerated = true;
                    }
                    catch (Exception)
                    {
                        // Any failure for one element, including rendering errors rethrown by the
                        // generators, is recorded as NotSuccessSet, and the loop continues.
                        notMarkedElements.Add(new Tuple<IBimElement, RenumberSetParameterResult>(item, RenumberSetParameterResult.NotSuccessSet));
                    }
                }

                if (showMessage)
                {
                    if (countMarked > 0)
                    {
                        // The summary counts marked elements against the filtered count, for
                        // example 3 of 5, together with the first element's category name and the
                        // parameter's NameSource.
                        MessageBoxUtilities.ShowMessage1(Mui.Localization.GetString("messageProceedElements", new object[] { countMarked.ToString(), elementsCount.ToString(), elementCategory.Name, MarkParameter.NameSource }), System.Windows.Forms.MessageBoxIcon.Information, useAnimation: true, isNotWindow: false);
                    }
                    else
                    {
                        MessageBoxUtilities.ShowMessage1(Mui.Localization.GetString("messageNoProceededElements", new object[] { "0", elementCategory.Name }), System.Windows.Forms.MessageBoxIcon.Information, useAnimation: true, isNotWindow: false);
                    }
                }
            }
            else
            {
                if (showMessage)
                {
                    MessageBoxUtilities.ShowMessage1(Mui.Localization.GetString("messageAllElementsHaveBeenFilteredOut"), System.Windows.Forms.MessageBoxIcon.Information, useAnimation: true, isNotWindow: false);
                }
            }
        }
        catch (Exception)
        {
        }

        // Runs after the try on every path, including when the outer catch swallowed an error.
        ProgressUtilities.Hide();

        return qrsGenerated;
    }

    /// <summary>
    /// Writes a shared static setting that every manager's next folder lookup reads.
    /// </summary>
    public static void SetQrBarcodeFileLocationFileNameInUserSettings(string value)
    {
        QrBarcodeConfiguration.QrBarcodeFileLocationFileNameInUserSettings = value;
    }

    public static void SetQrBarcodeDefaultFolderNameForQrImages(string value)
    {
        QrBarcodeConfiguration.QrBarcodeDefaultFolderNameForQrImages = value;
    }

    /// <summary>
    /// The settings file comes from a configured special folder under some application
    /// configurations and from the application data folder otherwise. The controller then resolves
    /// the active images folder from that file, the default folder name and the document.
    /// </summary>
    private static string GetQrCodesPathFromUserSettings(Document doc)
    {
        string fileLocation = null;
        if (AppDomainUtils.ConfigAppDomain.IsWoodFramingCltOrSmartDocumentation())
        {
            fileLocation = AppDomainUtils.ConfigAppDomain.GetValue("PelreLiaRevitBidExtentionsH40.SpecialFolderForUserSpecificFiles", null);
            fileLocation = Path.Combine(fileLocation, QrBarcodeConfiguration.QrBarcodeFileLocationFileNameInUserSettings);
        }
        else
        {
            fileLocation = AppDomainUtils.ApplicationData.GetFileName(QrBarcodeConfiguration.QrBarcodeFileLocationFileNameInUserSettings, false);
        }

        return ConfigurePathsController.GetGetActiveLocationFromCustomUserSettingsFile(fileLocation, QrBarcodeConfiguration.QrBarcodeDefaultFolderNameForQrImages, doc);
    }

    /// <summary>
    /// Maps image type names, with ".png" removed, to their ids. With duplicate names the first
    /// type wins, and any failure leaves whatever was collected so far, possibly nothing.
    /// </summary>
    private Dictionary<string, ElementId> InitDicitionaryOfAvailableImageTypes()
    {
        var result = new Dictionary<string, ElementId>();
        try
        {
            var imageTypes = _docH.Doc.GetElementTypes<ImageType>();

            if (!imageTypes.IsNullOrEmptyIList())
            {
                foreach (var imageType in imageTypes)
                {
                    if (!result.ContainsKey(imageType.Name.Replace(".png", "")))
                        result.Add(imageType.Name.Replace(".png", ""), imageType.Id);
                }
            }
        }
        catch (Exception)
        {
        }

        return result;
    }

    /// <summary>
    /// Appends Prefix + value + Suffix for each part in order. A part whose value comes back empty
    /// is skipped completely, prefix, suffix and line break included. A line break follows a part
    /// only in QrCode mode and only for non-calculated parts with LineBreak set.
    /// </summary>
    private string GenerateMark(List<NumberingPart<IParamInfo>> sortMarkParts, int sortNumber, Element item)
    {
        string result = "";
        try
        {
            if (!sortMarkParts.IsNullOrEmptyIList())
            {
                foreach (var part in sortMarkParts)
                {
                        string value = "";
                        // Calculated sort-mark parts take sortNumber directly, without any
                        // trimming.
                        if (part.Parameter.Source == ParameterSource.Calculated && AdditionalCalculatedParamInfoUtils.IsCalculatedSortMarkParamGuid(part.Parameter.Uid))
                        {
                            value = sortNumber.ToString();
                            result += part.Prefix + value + part.Suffix;
                        }
                        else
                        {
                            value = GetValueByPart(item, part);
                            if (!string.IsNullOrEmpty(value))
                            {
                                var tmpv = value;
                                // некоторые единицы измерения отображаются в значении, преобразуем что бы их убрать, но при этом оставить выбор пользователя
                                if (part.Parameter.ParamStorageType == StorageType.Integer && part.Parameter.BiP != (global::Autodesk.Revit.DB.BuiltInParameter)(-1002053))
                                {
                                    if (part.Parameter.ParamStorageType == StorageType.Integer & part.Letters)
                                    {
                                        //sort mark by letters
                                        value = SMNumbering.NumberToLetter(Convert.ToInt32(value), part.StartNr);
                                    }

                                    else if (part.Parameter.ParamStorageType == StorageType.Integer & part.Spaces > 0)
                                    {
                                        // Shifts a 1-based value to start at StartNr and pads it
                                        // with zeros. A value read as 3, with StartNr 10 and
                                        // Spaces 4, gives 3 - 1 + 10 = 12, then "0012".
                                        value = Convert.ToString(tmpv.DBValueToInteger() - 1 + part.StartNr);
                                        value = value.PadLeft(part.Spaces, '0');
                                    }
                                    else if (part.Parameter.ParamStorageType == StorageType.Integer & !part.Letters)
                                    {
                                        value = Convert.ToString(tmpv.DBValueToInteger() - 1 + part.StartNr);
                                    }
                                }
                                else
                                {
                                    // Text values pass through split, take and remove, in that
                                    // order. Splitting "A-B-C" by "-" with TakeMember 2 gives "B";
                                    // a TakeMember beyond the word count leaves the value whole.
                                    if (!string.IsNullOrEmpty(part.SplitBy) && part.TakeMember > 0)
                                    {
                                        // devide seperated by symbol word
                                        var words = value.Split(new List<string>() {part.SplitBy}.ToArray(), StringSplitOptions.None).ToList();
                                        if (words.Count > part.TakeMember - 1)
                                        {
                                            value = words[part.TakeMember - 1]; // get a part of devided word
                                        }
                                    }

                                    // Keeps the first TakeSymbols characters, or the last ones for
                                    // a negative count, but only when the count is shorter than
                                    // the text. "ABCDE" with -2 gives index 3 and "DE".
                                    if (!string.IsNullOrWhiteSpace(value) && part.TakeSymbols != 0 && Math.Abs(part.TakeSymbols) < value.Length)
                                    {
                                        if (part.TakeSymbols > 0)
                                        {
                                            value = value.Substring(0, part.TakeSymbols);
                                        }
                                        else
                                        {
                                            var indexFrom = value.Length + part.TakeSymbols;
                                            value = value.Substring(indexFrom);
                                        }
                                    }

                                    // Drops leading characters for a positive count and trailing
                                    // ones for a negative count. "ABCDE" with 2 gives "CDE", with
                                    // -2 gives "ABC", and a count of 5 or more leaves it empty.
                                    if (!string.IsNullOrWhiteSpace(value) && part.RemoveSymbols != 0)
                                    {
                                        if (Math.Abs(part.RemoveSymbols) >= value.Length)
                                        {
                                            value = "";
                                        }
                                        else if (part.RemoveSymbols > 0)
                                        {
                                            value = value.Substring(part.RemoveSymbols);
                                        }
                                        else
                                        {
                                            value = value.Remove(value.Length - Math.Abs(part.RemoveSymbols));
                                        }
                                    }
                                }

                                result += part.Prefix + value + part.Suffix;

                                if (Type == SmConfigType.QrCode && part.LineBreak)
                                {
                                    result += "\r\n";
                                }
                            }
                        }
                }
            }
        }
        catch
        {
            // propagated to the caller
            throw;
        }

        return result;
    }
    
    /// <summary>
    /// Reads the part's parameter value as text, with units when AppendUnits is set. Element and
    /// Category results become their Name; blank results and exceptions return defaultName.
    /// </summary>
    public string GetValueByPart(Element e, NumberingPart<IParamInfo> part, string defaultName = "")
    {
        try
        {
            var buffer = "";
            object value = part.Parameter[e, false, part.AppendUnits, false];
            try
            {
                // если значения параметра элемента не установлено берем для категории
                if (string.IsNullOrWhiteSpace(value?.ToString()) && part.Parameter.P.Element.Category?.Id.IntOrLong() == (long)BuiltInCategory.OST_ProjectInformation)
                {
                    // A blank value is reread from the parameter's own source element when that
                    // element is Project Information.
                    value = part.Parameter[part.Parameter.P.Element, false, part.AppendUnits, false];
                }
            }
            catch (Exception)
            {
                // ignored
            }

            if (value is Element)
            {
                buffer = (value as Element).Name;
            }
            else if (value is Category)
            {
                buffer = (value as Category).Name;
            }
            else
            {
                buffer = value?.ToString();
            }

            if (!string.IsNullOrWhiteSpace(buffer))
            {
                return buffer;
            }
        }
        catch (Exception)
        {
        }

        return defaultName;
    }
    
    private static string NumberToLetter(int number)
    {
        if (number == 0)
        {
            return "";
        }

        return NumberToLetter((number - 1) / 26) + (char)('A' + (number - 1) % 26);
    }

    private static string NumberToLetter(int number, int startNr)
    {
        if (startNr > number)
        {
            return "";
        }
        
        number = number - startNr;
        return NumberToLetter((number) / 26) + (char)('A' + (number) % 26);
    }
        
    #endregion
        
}

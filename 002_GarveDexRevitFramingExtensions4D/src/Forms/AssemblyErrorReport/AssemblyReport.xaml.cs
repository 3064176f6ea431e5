/*
 * A WPF window that lists log items from its view model, grouped by a property path. Clicking a
 * column header regroups the list by that column's bound property. A button selects and shows the
 * selected row's element in Revit. Export builds a one-page FixedDocument from a XAML clone of the
 * list with title labels, writes it to a temporary XPS file, converts that file to PDF with
 * Spire.Pdf, and then deletes the temporary file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Xml;
using GarveDex.ElementUtils;
using GarveDex.Utilities.AppDomainUtils;

using Spire.Pdf;
using Microsoft.Win32;
using System.Windows.Xps.Packaging;

using WorkshopLog=GarveDex.WorkshopDrawings.Assembly.Log;
namespace GarveDex.Revit.FramingExtensions4D.Forms.AssemblyErrorReport;

/// <summary>
/// Interaction logic for AssemblyReport.xaml
/// </summary>
public partial class AssemblyReport : Window
{


   
    private AssemblyErrorLogerVM vm;
    /// <summary>
    /// This is the property path used for grouping. A non-blank constructor argument replaces it,
    /// and a header click replaces it with that column's binding path.
    /// </summary>
    private string GroupingHeader="AssemblyName";
    public AssemblyReport(string groupingHeader="")
    {
        if (!string.IsNullOrWhiteSpace(groupingHeader))
        {
            GroupingHeader = groupingHeader;
        }
        GarveDex.Wpf.Preload.Preloader.Load();
        InitializeComponent();
        vm = new AssemblyErrorLogerVM();
        DataContext = vm;
        ListView.ItemsSource = vm.LogItems;
        // Grouping is added to the default collection view of the item source. The ListView
        // displays that view, so groups appear without any change to the list itself.
        var view = (CollectionView)CollectionViewSource.GetDefaultView(ListView.ItemsSource);
        var roomCategoryoupDescription = new PropertyGroupDescription(GroupingHeader);
        view.GroupDescriptions.Add(roomCategoryoupDescription);
    }

    private void results_Click(object sender, RoutedEventArgs e)
    {

        try
        {
  // Reads the bound property path of the clicked header's column. If the click is not on a header,
  // or the column has no DisplayMemberBinding, the cast yields null and the resulting exception is
  // swallowed, so the click does nothing.
  var propertyName = ((((e.OriginalSource as GridViewColumnHeader).Column.DisplayMemberBinding) as Binding).Path).Path;
            if (!string.IsNullOrWhiteSpace(propertyName))
            {

                GroupingHeader = propertyName;
                ListView.ItemsSource = null;
                ListView.ItemsSource = vm.LogItems;
                var view = (CollectionView)CollectionViewSource.GetDefaultView(ListView.ItemsSource);
                var roomCategoryGroupDescription = new PropertyGroupDescription(GroupingHeader);
                // Existing groups are cleared first, so only the clicked column groups the list.
                // For example, clicking the ViewName column replaces AssemblyName grouping instead
                // of nesting under it.
                view.GroupDescriptions.Clear();
                view.GroupDescriptions.Add(roomCategoryGroupDescription);
            }
        }
        catch
        {

     
        }
       
    }
  
    /// <summary>
    /// Stacks the title, the formatted info header, a fixed caption and the cloned list vertically
    /// on a single fixed page.
    /// </summary>
    public FixedDocument ReturnFixedDoc()
    {
        
        // Create the FixedDocument  
        var doc = new FixedDocument();



        PageContent pageContent = new PageContent();
        FixedPage fixedPage = new FixedPage();

 // Create a clone of the list control
        ListView lv = (ListView)XamlReader.Load(XmlReader.Create(new StringReader(XamlWriter.Save(ListView))));
        //Ensure list is rendered
        lv.UpdateLayout();
        // Copies the on-screen width of the third column onto the clone, because the saved XAML
        // carries the declared Width but not the laid-out ActualWidth. A missing column or a view
        // that is not a GridView is ignored.
        try
        {
            (lv.View as GridView).Columns[2].Width = (ListView.View as GridView).Columns[2].ActualWidth;
        }
        catch
        {


        }
        // Create a combined visual that contains the header, infotext 
        // and lv (the clone of the ListView).
        StackPanel printWindow = new StackPanel();

        Label headerText = new Label { Content = Title, HorizontalContentAlignment=HorizontalAlignment.Center,HorizontalAlignment=HorizontalAlignment.Center,FontWeight = FontWeights.Bold,
        FontSize = 20,
        Margin = new Thickness(0, 50, 0, 20)
        };
        headerText.UpdateLayout();
        // Uses the group box's HeaderStringFormat with its Header, so the printed line matches the
        // formatted header even when the group box is hidden in the window.
        Label infoTextContent = new Label { Content=string.Format(groupboxInfo.HeaderStringFormat,groupboxInfo.Header), HorizontalContentAlignment=HorizontalAlignment.Left,FontWeight = FontWeights.Bold,
        FontSize = 14,
        Margin = new Thickness(2, 2, 2, 2)};
        infoTextContent.UpdateLayout();
        Label infoText = new Label { Content="Related Warnings: ", HorizontalContentAlignment=HorizontalAlignment.Left,FontWeight = FontWeights.Bold,
        FontSize = 14,
        Margin = new Thickness(2, 2, 2, 2)};
        infoText.UpdateLayout();
       
 






        printWindow.Children.Add(headerText);
        printWindow.Children.Add(infoTextContent);
        printWindow.Children.Add(infoText);
        printWindow.Children.Add(lv);


        //Add page content to the FixedDocument
        fixedPage.Children.Add(printWindow);
        ((IAddChild)pageContent).AddChild(fixedPage);
        doc.Pages.Add(pageContent);


        



        return doc;




    }


    public void ExportToPDF()
    {
        try
        {
            var saveFileDialog = new SaveFileDialog { FileName = "SmartAssembliesReport", DefaultExt = ".pdf", Filter = "PDF Documents (.pdf)|*.pdf" };

            // Show save file dialog box
            Nullable<bool> result = saveFileDialog.ShowDialog();

            // Process save file dialog box results
            if (result == true)
            {
                // Save document
                string filename = saveFileDialog.FileName;
                // The temporary XPS file is named after the chosen file name without its folder
                // and is placed in the tools folder. The PDF is written to the full path the user
                // picked.
                string xpsDoc = ApplicationData.GetFileNameInToolsFolder(saveFileDialog.SafeFileName, true);
                var wpfPrintingDocument = ReturnFixedDoc();

                XpsDocument xpsd = new XpsDocument(xpsDoc, System.IO.FileAccess.Write);

                // If writing fails, the package is closed and the partial file deleted before the
                // exception is rethrown. The outer catch then reports the error.
                try
                {
                    System.Windows.Xps.XpsDocumentWriter writer = XpsDocument.CreateXpsDocumentWriter(xpsd);
                    writer.Write(wpfPrintingDocument);
                }
                catch
                {
                    xpsd.Close();
                    File.Delete(xpsDoc);
                    throw;
                }


                // Closing the package flushes it to disk before Spire.Pdf reads the file back.
                xpsd.Close();

                using ( PdfDocument xpsDocument = new PdfDocument())
                {


                    xpsDocument.LoadFromXPS(xpsDoc);

                    //Save the file in PDF format
                    xpsDocument.SaveToFile(filename, FileFormat.PDF);

                }

                // Runs only after the PDF is saved. If conversion throws, the outer catch shows
                // the exception message instead.
                File.Delete(xpsDoc);
            }
        }
        catch (Exception ex)
        {
            // Any failure in the dialog, the document build or the conversion is shown as a
            // message box instead of propagating into WPF.
            MessageBox.Show(ex.Message);
        }


    }
    private void buttonExport_Click(object sender, RoutedEventArgs e)
    {
        ExportToPDF();

    }

    private void Button_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            // Acts only on the selected row. No selection, an item of another type, or an item
            // without an element does nothing.
            WorkshopLog.AssemblyErrorLogItem selItem = ListView.SelectedItem as WorkshopLog.AssemblyErrorLogItem;
            if (selItem != null)
            {
                var _element = selItem.GetElementForShowElement();
                if (_element != null)
                {
                   

                    // A new UIDocument is built from the element's own document, so selecting and
                    // showing target the document that holds the element.
                    var uidoc = new Autodesk.Revit.UI.UIDocument(_element.Document);
                  
                    SelectionUtils.SelectElementsInDocument(uidoc, new List<Autodesk.Revit.DB.Element>() { _element }, true);




                   // Runs after the selection so Revit brings the element into view. Any Revit
                   // exception is swallowed by the catch below.
                   uidoc.ShowElements(_element.Id);

                }

            }


        }
        catch
        {


        }
    }










}

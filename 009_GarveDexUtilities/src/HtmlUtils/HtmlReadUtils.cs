/*
 * Opens a local file as a WinForms HtmlDocument by loading it into a WebBrowser control and
 * pumping messages until loading finishes. A file whose extension is not .htm or .html (compared
 * case-insensitively) is first passed to ApplicationData.CopyFile2IsolatedStorage with the name
 * tmp.html, and the returned path is used instead. A missing file or any exception yields null.
 */
using GarveDex.Utilities.AppDomainUtils;
using System;
using System.IO;
using System.Windows.Forms;

namespace GarveDex.Utilities.HtmlUtils
{
    public class HtmlReadUtils
    {
        public const string FileExtention_HTML = ".html";
        public const string FileExtention_HTM = ".htm";

        /// <summary>
        /// http://stackoverflow.com/questions/1572203/c-sharp-parsing-html-file
        /// http://stackoverflow.com/questions/2685812/get-html-elements-from-string
        /// http://stackoverflow.com/questions/5954040/using-htmlagilitypack-to-scrape-data-from-local-web-pages
        /// http://stackoverflow.com/questions/6138651/parsing-a-simple-html-file-in-c-sharp-9-out-of-the-10-links-do-not-parse-corre
        /// http://stackoverflow.com/questions/3422902/getting-a-properly-setup-webbrowser-document
        /// </summary>
        /// <param name="fullFilePath"></param>
        /// <returns></returns>
        public static HtmlDocument GetHtmlDocument(string fullFilePath)
        {
            try
            {
                if (InputOutputUtilities.FileExists(fullFilePath))
                {
                    string extention = Path.GetExtension(fullFilePath);

                    if (extention.ToLower() != FileExtention_HTM && extention.ToLower() != FileExtention_HTML)
                    {
                        fullFilePath = AppDomainUtils.ApplicationData.CopyFile2IsolatedStorage(fullFilePath, "tmp.html");
                    }

                    // The existence check is repeated because the path may now be the one that was
                    // returned.
                    if (InputOutputUtilities.FileExists(fullFilePath))
                    {
                        WebBrowser wb = new WebBrowser();

                        // The Uri constructor turns an absolute local path into a file URI.
                        wb.Url = new Uri(fullFilePath);

                        try
                        {
                            Application.DoEvents();                            
                        }
                        catch
                        {
                        }

                        // DoEvents lets the browser handle its navigation messages on this thread;
                        // without this pumping, ReadyState would not reach Complete while the loop
                        // waits.
                        while (wb.ReadyState != WebBrowserReadyState.Complete)
                        {
                            Application.DoEvents();
                        }

                        return wb.Document;
                    }

                }
            }
            catch (Exception ex)
            {
            }

            return null;
        }
    }
}

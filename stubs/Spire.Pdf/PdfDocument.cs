// Stand-in for Spire.Pdf (a PDF library, not served), written from this project's calls; not the library's code.
// Plain: no renderer. The document records the source it was loaded from; SaveToFile writes a PDF file with one
// empty page that names that source, and records where it saved.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Spire.Pdf
{
    public enum FileFormat
    {
        PDF,
    }

    public class PdfDocument : IDisposable
    {
        public string LoadedFrom { get; private set; }

        public List<string> SavedFiles { get; } = new List<string>();

        public void LoadFromXPS(string fileName)
        {
            if (!File.Exists(fileName)) throw new FileNotFoundException(fileName);
            LoadedFrom = fileName;
        }

        public void SaveToFile(string fileName, FileFormat fileFormat)
        {
            string title = (LoadedFrom ?? "").Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)");
            string[] objects =
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] >>",
                $"<< /Title ({title}) >>",
            };
            var pdf = new StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            for (int i = 0; i < objects.Length; i++)
            {
                offsets.Add(pdf.Length);
                pdf.Append($"{i + 1} 0 obj\n{objects[i]}\nendobj\n");
            }
            int xref = pdf.Length;
            pdf.Append($"xref\n0 {objects.Length + 1}\n0000000000 65535 f \n");
            foreach (int offset in offsets) pdf.Append($"{offset:D10} 00000 n \n");
            pdf.Append($"trailer\n<< /Size {objects.Length + 1} /Root 1 0 R /Info 4 0 R >>\nstartxref\n{xref}\n%%EOF\n");
            File.WriteAllText(fileName, pdf.ToString(), Encoding.ASCII);
            SavedFiles.Add(fileName);
        }

        public void Dispose()
        {
        }
    }
}

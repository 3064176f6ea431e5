/*
 * Points ApplicationData at a temporary product folder through ConfigAppDomain. It checks that
 * GetFileName creates that folder, and that with FileExistsAction.AddIndex it numbers the name of
 * a file already there.
 */
using System.IO;
using GarveDex.Utilities.AppDomainUtils;
using Xunit;

namespace GarveDex.Tests.Utilities;

public class ApplicationDataTests
{
    [Fact]
    public void FileNameInTheProductFolderGetsAnIndexWhenTheFileIsThere()
    {
        var folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        ConfigAppDomain.SetValue("ApplicationData_ProductH40", folder);
        ConfigAppDomain.SetValue("ApplicationData_SubProductH40", "Tool");
        try
        {
            var first = ApplicationData.GetFileName("config.xml");
            Assert.True(Directory.Exists(Path.GetDirectoryName(first)));
            File.WriteAllText(first, "x");

            // config.xml now exists, so AddIndex gives config1.xml, while the default action still
            // returns the same path.
            var indexed = ApplicationData.GetFileName("config.xml", ApplicationData.FileExistsAction.AddIndex);

            Assert.Equal("config1.xml", Path.GetFileName(indexed));
            Assert.Equal(first, ApplicationData.GetFileName("config.xml"));
        }
        finally
        {
            // Clearing both keys and deleting the folder leave no product folder for other tests.
            ConfigAppDomain.SetValue("ApplicationData_ProductH40", null);
            ConfigAppDomain.SetValue("ApplicationData_SubProductH40", null);
            Directory.Delete(folder, true);
        }
    }
}

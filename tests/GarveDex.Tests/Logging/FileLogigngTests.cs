/*
 * Tests FileLogigng writing to a log in a temp folder that does not yet exist: an Empty entry
 * creates no file, while an Error entry creates it with the level, the caller's full type name,
 * the message and the exception.
 */
using System;
using System.IO;
using GarveDex.LoggingUtility;
using GarveDex.LoggingUtility.Enums;
using Xunit;

namespace GarveDex.Tests.Logging;

public class FileLogigngTests
{
    [Fact]
    public void ErrorEntryNamesLevelTypeAndExceptionWhileEmptyWritesNothing()
    {
        var path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "log.txt");
        FileLogigng.InitLogger(path);

        FileLogigng.WriteLine<FileLogigngTests>(LoggingType.Empty, "unseen");
        Assert.False(File.Exists(path));

        FileLogigng.WriteLine<FileLogigngTests>(LoggingType.Error, "failed", new InvalidOperationException("boom"));

        var text = File.ReadAllText(path);
        Assert.StartsWith("ERROR: " + typeof(FileLogigngTests).FullName, text);
        Assert.Contains("MESSAGE: failed", text);
        Assert.Contains("EXCEPTION: System.InvalidOperationException: boom", text);
        Directory.Delete(Path.GetDirectoryName(path), true);
    }
}

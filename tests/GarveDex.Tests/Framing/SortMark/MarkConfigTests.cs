/*
 * Edits the Sheeting2 row of the wood mark configuration's studs grid and reads it back through
 * GetMarkParameters. The result must carry the row's mark, the Wood configuration type and the
 * frame link info layer. Changing the returned object must leave a second read unchanged, and an
 * invalid stud type gives null.
 */
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using GarveDex.Revit.FramingExtensions4D.Classes.Mark;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using GarveDex.Revit.FramingExtensions4D.Frame.Layers;
using Xunit;

namespace GarveDex.Tests.Framing.SortMark;

public class MarkConfigTests
{
    [Fact]
    public void AMarkEditedInTheGridIsWrittenWithTheHostLinksLayerAndTheWriterChangesNoRow()
    {
        var config = MarkConfig.GetConfig(ConfigurationType.Wood);
        config.FrameLinkInfoLayerType = FrameLayerType.Sheeting;
        var row = config.StudsMarkParameters.Find(x => x.FramingMember == StudType.Sheeting2.GetDescription());
        row.FramingMemberMark = "SH2";

        var written = config.GetMarkParameters(StudType.Sheeting2);
        written.FramingLayer = "changed by the writer";

        Assert.Equal("SH2", written.FramingMemberMark);
        Assert.Equal(FrameLayerType.Sheeting.GetDescription(), config.GetMarkParameters(StudType.Sheeting2).FramingLayer);
        Assert.Equal(ConfigurationType.Wood, written.ConfigurationType);
        Assert.Null(config.GetMarkParameters(StudType.INVALID));
    }
}

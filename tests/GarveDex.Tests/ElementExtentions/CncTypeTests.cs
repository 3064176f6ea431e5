/*
 * Checks the classification helpers on the CNC enums. They decide which machine types count as
 * Howick with or without log. They also decide which connection types count as end-to-end,
 * end-to-middle, stud with stud, middle-to-middle, or involving a plate end point.
 */
using GarveDex.ElementExtentions.StorageClasses.CNC.DataClasses;
using GarveDex.ElementExtentions.StorageClasses.CNC.DataClasses.Connections;
using Xunit;

namespace GarveDex.Tests.ElementExtentions;

public class CncTypeTests
{
    [Fact]
    public void HowickLogTypeCountsAsHowickButNotAsHowickWithoutLog()
    {
        // HowickMetrollLog counts as Howick but fails the no-log check, while HowickV2 passes the
        // no-log check.
        Assert.True(CncType.HowickMetrollLog.IsHowick());
        Assert.False(CncType.HowickMetrollLog.IsHowickNoLog());
        Assert.True(CncType.HowickV2.IsHowickNoLog());
        Assert.False(CncType.Pinnacle.IsHowick());
    }

    [Fact]
    public void ConnectionKindsFollowTheirEndAndMiddleSets()
    {
        Assert.True(CncConnectionType.PE_PE.IsEndToEndConnection());
        Assert.True(CncConnectionType.EESS.IsEndToEndConnection());
        Assert.False(CncConnectionType.SBE_PML.IsEndToEndConnection());
        Assert.True(CncConnectionType.SM_SEEN.IsEndPointToMiddleConnection());
        // SM_SML counts both as stud with stud and as middle-to-middle.
        Assert.True(CncConnectionType.SM_SML.IsStudWithStudConnection() && CncConnectionType.SM_SML.IsMiddleToMiddleConnection());
        Assert.True(CncConnectionType.STE_PEN.IsPlateEndPointParticipatingInConnection());
        Assert.False(CncConnectionType.SM_PML.IsPlateEndPointParticipatingInConnection());
    }
}

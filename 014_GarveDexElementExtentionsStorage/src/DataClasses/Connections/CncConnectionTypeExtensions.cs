namespace GarveDex.ElementExtentions.StorageClasses.CNC.DataClasses.Connections;
///<summary>
/// Extension methods for the <see cref="CncConnectionType"/> 
/// </summary>
public static class CncConnectionTypeExtensions
{
    #region STUD_POINT_TYPE_BASED
    ///<summary>
    /// Returns true if the connection type describes stud starting point connection. 
    ///</summary>
    public static bool IsStudStartPoint(this CncConnectionType cncConType)
    {
        // Start-point set: SBE_ with either plate target (PE or PM) and either side suffix (L or
        // N). IsStudEndPoint mirrors it with the STE_ prefix.
        return cncConType == CncConnectionType.SBE_PEL ||
            cncConType == CncConnectionType.SBE_PEN ||
            cncConType == CncConnectionType.SBE_PML ||
            cncConType == CncConnectionType.SBE_PMN;
    }
    ///<summary>
    /// Returns true if the connection type describes stud ending point connection. 
    ///</summary>
    public static bool IsStudEndPoint(this CncConnectionType cncConType)
    {
        return cncConType == CncConnectionType.STE_PEL ||
            cncConType == CncConnectionType.STE_PEN ||
            cncConType == CncConnectionType.STE_PML ||
            cncConType == CncConnectionType.STE_PMN;
    }
    ///<summary>
    /// Returns true if the connection type describes plate's ending point participating in connection. 
    ///</summary>
    public static bool IsPlateOneOfEndPoints(this CncConnectionType cncConType)
    {
        // This is exactly the four SBE_/STE_ values that target a plate end (PEL or PEN). It is a
        // different set from IsPlateStartPoint and IsPlateEndPoint, which hold only SM_ values.
        return cncConType.IsStudEndPointToPlateEndPointOnOpenSide()
            || cncConType.IsStudEndPointToPlateEndPointOnClosedSide();
    }
    ///<summary>
    /// Returns true if the connection type describes plate's stating point participating in connection. 
    ///</summary>
    public static bool IsPlateStartPoint(this CncConnectionType cncConType)
    {
        // SM_PSEL and SM_PSEN are also what IsStudMiddleOpenSideToPlateEndPoint and
        // IsStudMiddleClosedSideToPlateEndPoint return, split by side instead of by plate end.
        return cncConType == CncConnectionType.SM_PSEL ||
            cncConType == CncConnectionType.SM_PSEN;
    }
    ///<summary>
    /// Returns true if the connection type describes plate's ending point participating in connection. 
    ///</summary>
    public static bool IsPlateEndPoint(this CncConnectionType cncConType)
    {
        return cncConType == CncConnectionType.SM_PEEL ||
            cncConType == CncConnectionType.SM_PEEN;
    }
    ///<summary>
    /// Returns true if the connection type describes stud starting point participating in connection. 
    ///</summary>
    public static bool IsStudWithStudStartPoint(this CncConnectionType cncConType)
    {
        return cncConType == CncConnectionType.SM_SSEL ||
            cncConType == CncConnectionType.SM_SSEN;
    }
    ///<summary>
    /// Returns true if the connection type describes stud ending point participating in connection. 
    ///</summary>
    public static bool IsStudWithStudEndPoint(this CncConnectionType cncConType)
    {
        return cncConType == CncConnectionType.SM_SEEL ||
            cncConType == CncConnectionType.SM_SEEN;
    }
    #endregion
    #region IS_END_ON_END_CONNECTION    
    ///<summary>
    /// Returns true if the connectin is End to end connection.
    /// End to end connection means - connection in which one or both ends or connecting between members, 
    /// not in the middle of member 
    ///</summary>
    public static bool IsEndToEndConnection(this CncConnectionType connection)
    {
        // End-to-end is the four stud-end-to-plate-end values, plus EEPP, EESS and PE_PE. Values
        // that target a plate middle (PML/PMN) never count here.
        return connection.IsStudEndPointToPlateEndPointOnOpenSide()
            || connection.IsStudEndPointToPlateEndPointOnClosedSide()
            || connection.IsEndToEndOnSameLineConnection()
            || connection == CncConnectionType.PE_PE;
    }
    ///<summary>
    /// Returns true if the both elements(studs) are on plate in end to middle point connection. 
    ///</summary>
    public static bool IsStudWithStudConnection(this CncConnectionType connection)
    {
        // Six values: the four SM_S?E? stud-end ones plus SM_SML and SM_SMN. The last two also
        // count as middle-to-middle.
        return connection.IsStudMiddleOpenSideToStudEndPoint() ||
            connection.IsStudMiddleClosedSideToStudEndPoint() ||
            connection == CncConnectionType.SM_SML ||
            connection == CncConnectionType.SM_SMN;
    }
    ///<summary>
    /// Returns true if connection type is end to end on line connection
    ///</summary>
    public static bool IsEndToEndOnSameLineConnection(this CncConnectionType connection)
    {
        return connection == CncConnectionType.EEPP ||
            connection == CncConnectionType.EESS;
    }
    #endregion
    #region IS_MIDDLE_CONNECTION
    ///<summary>
    /// Returns true if one of two members is connected it's middle point to other point.
    ///</summary>
    public static bool IsEndPointToMiddleConnection(this CncConnectionType cncConnectionType)
    {
        // This includes the stud-to-stud SM_S?E? values through IsPlateEndToMiddleConnection, not
        // only plate targets.
        return cncConnectionType.IsStudEndPointToPlateMiddleOnOpenSide()
            || cncConnectionType.IsStudEndPointToPlateMiddleOnClosedSide()
            || cncConnectionType.IsPlateEndToMiddleConnection();

    }
    ///<summary>
    /// Returns true if plates uses a plate end point in connection.
    ///</summary> 
    public static bool IsPlateEndToMiddleConnection(this CncConnectionType cncConnectionType)
    {
        // The set is SM_PSEL, SM_PEEL, SM_PSEN and SM_PEEN, plus SM_SSEL, SM_SEEL, SM_SSEN and
        // SM_SEEN. So it is also true for the stud-end-to-stud-middle values.
        return cncConnectionType.IsStudMiddleAnySideToPlateEndPoint() ||
            cncConnectionType.IsStudMiddleOpenSideToStudEndPoint() ||
            cncConnectionType.IsStudMiddleClosedSideToStudEndPoint();
    }
    ///<summary>
    /// Returns true if member's IsntanceElement middle point is connection to other member's middle point. 
    ///</summary>
    public static bool IsMiddleToMiddleConnection(this CncConnectionType connection)
    {
        // This overlaps IsStudWithStudConnection on SM_SML and SM_SMN. A value can therefore
        // answer true to both checks.
        return connection == CncConnectionType.SM_PML ||
            connection == CncConnectionType.SM_PMN ||
            connection == CncConnectionType.SM_SML ||
            connection == CncConnectionType.SM_SMN;
    }
    #endregion
    /*COMBINED_METHODS*/
    ///<summary>
    /// Returns true if the plate's end points are participating in connection.
    ///</summary>
    public static bool IsPlateEndPointParticipatingInConnection(this CncConnectionType cncConnectionType)
    {
        // Union of the eight SM_ end values above and the four SBE_/STE_ plate-end values.
        return cncConnectionType.IsPlateEndToMiddleConnection()
            || cncConnectionType.IsPlateOneOfEndPoints();
    }
    ///<summary>
    /// Returns true if Stud's Ending point is connected to plate, on the front side (open side).
    ///</summary>
    public static bool IsStudEndPointToAnyPointOnPlateOnOpenSide(this CncConnectionType cncConnectionType)
    {
        // Open side here means the L-suffixed SBE_/STE_ values with either plate end (PEL) or
        // plate middle (PML).
        return cncConnectionType.IsStudEndPointToPlateEndPointOnOpenSide()
            || cncConnectionType.IsStudEndPointToPlateMiddleOnOpenSide();
    }
    ///<summary>
    /// Returns true if Stud's Ending point is connected to plate's end point, on the front side (open side).
    ///</summary>
    public static bool IsStudEndPointToPlateEndPointOnOpenSide(this CncConnectionType cncConnectionType)
    {
        return cncConnectionType == CncConnectionType.SBE_PEL ||
            cncConnectionType == CncConnectionType.STE_PEL;
    }
    ///<summary>
    /// Returns true if Stud's Ending point is connected to plate's middle, on the front side (open side).
    ///</summary>
    public static bool IsStudEndPointToPlateMiddleOnOpenSide(this CncConnectionType cncConnectionType)
    {
        return cncConnectionType == CncConnectionType.SBE_PML ||
            cncConnectionType == CncConnectionType.STE_PML;
    }
    ///<summary>
    /// Returns true if Stud's Ending point is connected to plate's middle, on the back side
    ///</summary>
    public static bool IsStudEndPointToPlateMiddleOnClosedSide(this CncConnectionType cncConnectionType)
    {
        return cncConnectionType == CncConnectionType.SBE_PMN ||
            cncConnectionType == CncConnectionType.STE_PMN;
    }
    ///<summary>
    /// Returns true if Stud's Ending point is connected to plate's end point, on the back side (closed side).
    ///</summary>
    public static bool IsStudEndPointToPlateEndPointOnClosedSide(this CncConnectionType cncConnectionType)
    {
        return cncConnectionType == CncConnectionType.SBE_PEN ||
            cncConnectionType == CncConnectionType.STE_PEN;
    }
    ///<summary>
    /// Returns true if Stud's point is connected to other studs's middle,  on the front(open side)
    ///</summary>
    public static bool IsStudMiddleOpenSideToStudEndPoint(this CncConnectionType cncConnectionType)
    {
        return cncConnectionType == CncConnectionType.SM_SEEL ||
            cncConnectionType == CncConnectionType.SM_SSEL;
    }
    ///<summary>
    /// Returns true if Stud's point is connected to plate's end point. 
    ///</summary>
    public static bool IsStudMiddleAnySideToPlateEndPoint(this CncConnectionType cncConnectionType)
    {
        return cncConnectionType.IsStudMiddleOpenSideToPlateEndPoint()
            || cncConnectionType.IsStudMiddleClosedSideToPlateEndPoint();
    }
    ///<summary>
    /// Returns true if Stud's point is connected to plate's end point, on the open side .
    ///</summary>
    public static bool IsStudMiddleOpenSideToPlateEndPoint(this CncConnectionType cncConnectionType)
    {
        return cncConnectionType == CncConnectionType.SM_PSEL ||
            cncConnectionType == CncConnectionType.SM_PEEL;
    }
    ///<summary>
    /// Returns true if Stud's point is connected to plate's end point, on the closed side (back).
    ///</summary>
    public static bool IsStudMiddleClosedSideToPlateEndPoint(this CncConnectionType cncConnectionType)
    {
        return cncConnectionType == CncConnectionType.SM_PSEN ||
            cncConnectionType == CncConnectionType.SM_PEEN;
    }
    ///<summary>
    /// Returns true if Stud's point is connected to other studs's middle,  on the back(closed side).
    ///</summary>
    public static bool IsStudMiddleClosedSideToStudEndPoint(this CncConnectionType cncConnectionType)
    {
        return cncConnectionType == CncConnectionType.SM_SSEN ||
            cncConnectionType == CncConnectionType.SM_SEEN;
    }
}

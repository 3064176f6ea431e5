namespace GarveDex.ElementExtentions.StorageClasses.CNC.DataClasses.Connections;

/// <summary>
/// How two CNC members meet. SBE_/STE_: a stud's bottom/top end on a plate's end (PE) or middle (PM); SM_: a member's
/// end on a stud's middle (plate start/end end PSE/PEE, stud start/end end SSE/SEE, middles PM/SM); EEPP/EESS: plates
/// or studs end to end on one line; PE_PE: plate ends. L is the open side, N the closed side.
/// </summary>
public enum CncConnectionType
{
    SBE_PEL,
    SBE_PEN,
    SBE_PML,
    SBE_PMN,
    STE_PEL,
    STE_PEN,
    STE_PML,
    STE_PMN,
    SM_PSEL,
    SM_PSEN,
    SM_PEEL,
    SM_PEEN,
    SM_PML,
    SM_PMN,
    SM_SSEL,
    SM_SSEN,
    SM_SEEL,
    SM_SEEN,
    SM_SML,
    SM_SMN,
    EEPP,
    EESS,
    PE_PE
}

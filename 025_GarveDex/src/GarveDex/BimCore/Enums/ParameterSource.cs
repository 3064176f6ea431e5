namespace GarveDex.BimCore.Enums
{
    /// <summary>
    /// Where a parameter comes from.
    /// </summary>
    public enum ParameterSource
    {
        Invalid,
        Instance,
        SHARED,
        Type,
        TypeSHARED,
        Project,
        Global,
        BuiltIn,
        FileName,
        Calculated
    }

    /// <summary>
    /// What kind of value a parameter holds, as a user edits it.
    /// </summary>
    public enum ParameterValueType
    {
        String,
        Double,
        Integer,
        Boolean,
        ElementId
    }
}

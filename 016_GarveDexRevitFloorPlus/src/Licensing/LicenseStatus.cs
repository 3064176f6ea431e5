namespace GarveDex.AccLicensing.Enums
{
    /// <summary>
    /// The licence server's answer to a request for a component's licence.
    /// </summary>
    public enum LicenseStatus
    {
        Refused,
        Granted
    }
}

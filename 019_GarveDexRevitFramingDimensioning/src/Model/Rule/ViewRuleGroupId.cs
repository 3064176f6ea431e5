namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule
{
    public enum ViewRuleGroupId
    {
        PointFaceBased = 1,

        /// <summary>
        /// The point based element
        /// </summary>
        PointBasedElement = 2,

        /// <summary>
        /// The hosted point base details
        /// </summary>
        /// Hosted point based elements such as steel hosted details.
        HostedPointBaseDetails = 3,

        /// <summary>
        /// The columns
        /// </summary>
        Columns = 4,

        LineBased = 6,
    }
}

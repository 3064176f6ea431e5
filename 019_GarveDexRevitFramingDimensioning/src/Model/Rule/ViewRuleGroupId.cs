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

        // The names the smart tags' rules give the same groups.
        Surface_Forms = PointFaceBased,

        Point_based_Elements = PointBasedElement,

        PointBasedHost = HostedPointBaseDetails,

        Column_Extension = Columns,

        Line_based_Elements = LineBased,
    }
}

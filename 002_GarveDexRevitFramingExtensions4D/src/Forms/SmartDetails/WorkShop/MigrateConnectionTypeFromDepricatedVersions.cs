/*
 * Upgrades saved smart-details connection settings from older enum encodings to the current
 * ConnectionType plus ConnectionDirection pair. Instances come from GetMigrator, since the
 * constructor is private. The Migrate overloads funnel inward: an IHInfo fans out to each of its
 * configurations, an IEInfo passes its Rule member on, and a configuration passes each rule with
 * its built-in category. A rule hands its ConnTypeSettings to the overload that does the
 * rewriting. After the per-rule pass, a configuration also runs the ReverseBeam migrator and a UI
 * label-category step. Null inputs are passed down through null-conditional access rather than
 * rejected.
 */
using System;
using System.Linq;
using GarveDex.CollectionExtensions;
using GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.VM;
using GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;
using Autodesk.Revit.DB;

namespace GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop
{
    public class MigrateConnectionTypeFromDepricatedVersions
    {


        private MigrateConnectionTypeFromDepricatedVersions()
        {

        }

        public static MigrateConnectionTypeFromDepricatedVersions GetMigrator()
        {
            return new MigrateConnectionTypeFromDepricatedVersions();
        }


        /// <summary>
        /// This is bound once per migrator instance to the Migrate method of its own
        /// ReverseBeamTopByProjectMigrator.
        /// </summary>
        private readonly Action<SmartDetailsConfiguration> _additionalMigrater = new ReverseBeamTopByProjectMigrator().Migrate;



        public void Migrate(IEInfo configuration)
        {
            Migrate(configuration?.Rule);
        }

        public void Migrate(IHInfo configuration)
        {
            configuration?.GetAllSmartDetailConfigurations().ForEach(Migrate);
        }


        public void Migrate(SmartDetailsConfiguration configuration)
        {
            // The order matters. The ReverseBeam pass tests ConnectionType for LT joins, so it
            // must see the types written by the per-rule pass. An exception in any step ends
            // migration of this configuration without reaching the caller.
            try
            {
                configuration?.GetAllConfigRules().ForEach(rule =>
                {
                    // The configuration's built-in category is read again for each rule and drives
                    // the LT join mapping.
                    this.Migrate(rule, configuration.GetBuiltInCategoryOfConfiguration());
                });
            
                _additionalMigrater(configuration);
                GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.Converters.PlacementSidesChangeLabelsForCategoriesConverter.SetConfigurationCategoryForUiPurposes(configuration);
            }
            catch
            {
                
            }
        }

        public void Migrate(SDRule rule , BuiltInCategory bicOfConfiguration)
        {
            Migrate(rule?.ConnTypeSettings , bicOfConfiguration);
        }


        /// <summary>
        /// The steps run in sequence on the same object, so each check sees ConnectionDirection and
        /// ConnectionType as left by the earlier steps.
        /// </summary>
        public void Migrate(ConnTypeSettings connectionSettings , BuiltInCategory bicOfConfiguration)
        {
            //Not possible to migrate right now from old version sm12 with RealIntersection and EndConnection
            //BuiltInCategory.OST_BracePlacement , because the difference between them has to be known
            //In this moment is not possible. Using RealIntersection has to be verified when 2 line joined.

            //In the end and LtJoints mean the same. This happens because LT Joints are not able to provide
            //The way between Intersected to be joined.

            if (connectionSettings != null)
            {
                //Migrates the old variant with End beeing Realintersection point or End connection to LT joints
                if (connectionSettings.ConnectionDirection.IsAnyLTConnection())
                {
                    // If the category has no LT join mapping, the settings stay unchanged.
                    // Otherwise the type becomes that LT join. Only the five directions listed
                    // below collapse to End, and other LT directions keep their value. For
                    // example, TConnection on a mapped category ends with the LT join type and
                    // End.
                    var ltMigrate = bicOfConfiguration.GetLtJoinFromCategory();
                    if (ltMigrate != null)
                    {
                        connectionSettings.ConnectionType = ltMigrate.Value;

                        if(connectionSettings.ConnectionDirection == ConnectionDirection.EndConnection ||
                           connectionSettings.ConnectionDirection == ConnectionDirection.TConnection ||
                           connectionSettings.ConnectionDirection == ConnectionDirection.TButtConnection ||
                           connectionSettings.ConnectionDirection == ConnectionDirection.FreeEndPoint ||
                           connectionSettings.ConnectionDirection == ConnectionDirection.LConnection)

                            connectionSettings.ConnectionDirection = ConnectionDirection.End;

                    }
                }


               


                //Migrates the old enums for connecting to intersection points to the new ConnType style
                if (connectionSettings.ConnectionDirection.IsConnectedByIntersectionPointBasedOwnHostedHorizontal())
                {
                    // Own-hosted horizontal variants map to plain Left, Right or LeftAndRight. Any
                    // other direction in this group keeps its value and only its type changes.
                    connectionSettings.ConnectionType = ConnectionType.HorizontalOwnNestedConnections;

                    if(connectionSettings.ConnectionDirection == ConnectionDirection.LeftByIntersectionPointBasedOwnHosted)
                        connectionSettings.ConnectionDirection = ConnectionDirection.Left;

                    if (connectionSettings.ConnectionDirection == ConnectionDirection.RightByIntersectionPointBasedOwnHosted)
                        connectionSettings.ConnectionDirection = ConnectionDirection.Right;

                    if (connectionSettings.ConnectionDirection == ConnectionDirection.LeftAndRightByIntersectionPointBasedOwnHosted)
                        connectionSettings.ConnectionDirection = ConnectionDirection.LeftAndRight;
                }

                //Migrates the old enums for connecting to intersection points to the new ConnType style
                if (connectionSettings.ConnectionDirection.IsConnectedByIntersectionPointBasedOwnHostedVertical())
                {
                    // This mirrors the horizontal case: the own-hosted Top, Bottom and
                    // TopAndBottom variants lose their suffix.
                    connectionSettings.ConnectionType = ConnectionType.VerticalOwnNestedConnections;

                    if (connectionSettings.ConnectionDirection == ConnectionDirection.BottomByIntersectionPointBasedOwnHosted)
                        connectionSettings.ConnectionDirection = ConnectionDirection.Bottom;

                    if (connectionSettings.ConnectionDirection == ConnectionDirection.TopByIntersectionPointBasedOwnHosted)
                        connectionSettings.ConnectionDirection = ConnectionDirection.Top;

                    if (connectionSettings.ConnectionDirection == ConnectionDirection.TopAndBottomByIntersectionPointBasedOwnHosted)
                        connectionSettings.ConnectionDirection = ConnectionDirection.TopAndBottom;
                }

                if (connectionSettings.ConnectionDirection.IsConnectedByIntersectionPointBasedHorizontal())
                {
                    // Non-own-hosted horizontal variants get HorizontalConnections and the same
                    // Left/Right/LeftAndRight mapping.
                    connectionSettings.ConnectionType = ConnectionType.HorizontalConnections;

                    if (connectionSettings.ConnectionDirection == ConnectionDirection.LeftByIntersectionPointBased)
                        connectionSettings.ConnectionDirection = ConnectionDirection.Left;
                        
                    if (connectionSettings.ConnectionDirection == ConnectionDirection.RightByIntersectionPointBased)
                        connectionSettings.ConnectionDirection = ConnectionDirection.Right;

                    if (connectionSettings.ConnectionDirection == ConnectionDirection.LeftAndRightByIntersectionPointBased)
                        connectionSettings.ConnectionDirection = ConnectionDirection.LeftAndRight;
                }

                if (connectionSettings.ConnectionDirection.IsConnectedByIntersectionPointBasedVertical())
                {
                    // Non-own-hosted vertical variants get VerticalConnections and map to Top,
                    // Bottom or TopAndBottom.
                    connectionSettings.ConnectionType = ConnectionType.VerticalConnections;

                    if (connectionSettings.ConnectionDirection == ConnectionDirection.TopByIntersectionPointBased)
                        connectionSettings.ConnectionDirection = ConnectionDirection.Top;

                    if (connectionSettings.ConnectionDirection == ConnectionDirection.BottomByIntersectionPointBased)
                        connectionSettings.ConnectionDirection = ConnectionDirection.Bottom;

                    if (connectionSettings.ConnectionDirection == ConnectionDirection.TopAndBottomByIntersectionPointBased)
                        connectionSettings.ConnectionDirection = ConnectionDirection.TopAndBottom;
                }

                if (connectionSettings.ConnectionDirection == ConnectionDirection.Perimeter)
                {
                    // Perimeter keeps its direction. Only the connection type changes.
                    connectionSettings.ConnectionType = ConnectionType.FloorPerimeter;
                }

                //Migrates to input with category available
                if (connectionSettings.ConnectToCategory == ConnectToCategory.Default)
                {
                    // This overrides any ConnectionType set earlier in the method. A Perimeter
                    // rule with a Default ConnectToCategory ends with TopAndBottomFaces and
                    // StructuralFraming.
                    connectionSettings.ConnectionType = ConnectionType.TopAndBottomFaces;
                    connectionSettings.ConnectToCategory = ConnectToCategory.StructuralFraming;
                }

                // This runs only under the MEP hanger tool type and while the searching rule class
                // is still Default.
                if (SmartDetailsGlobalSettings.SmartDetailsToolType.IsMepHanges() && connectionSettings.SearchingRuleClass == SearchingRuleClass.Default)
                {
                    connectionSettings.SearchingRuleClassComboBoxVm.MigrateWhenInvalid();
                }
            }

        
        }
    }
}

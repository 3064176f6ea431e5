namespace GarveDex.Revit.FloorPlus.Properties
{
    using System.Diagnostics;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;

    [CompilerGenerated, DebuggerNonUserCode, GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    internal class Resources
    {
        private static System.Resources.ResourceManager resourceMan;
        private static System.Globalization.CultureInfo resourceCulture;

        internal Resources()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (ReferenceEquals(resourceMan, null))
                {
                    System.Resources.ResourceManager temp = new System.Resources.ResourceManager("GarveDex.Revit.FloorPlus.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static string ApplicationData_ProductFENRITRO
        {
            get
            {
                return ResourceManager.GetString("ApplicationData_ProductFENRITRO", resourceCulture);
            }
        }

        internal static string ApplicationData_SubProductFENRITRO
        {
            get
            {
                return ResourceManager.GetString("ApplicationData_SubProductFENRITRO", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap cAddDetailsOnVerticalFace32
        {
            get
            {
                object temp = ResourceManager.GetObject("cAddDetailsOnVerticalFace32", resourceCulture);
                return ((System.Drawing.Bitmap)(temp));
            }
        }

        internal static System.Drawing.Bitmap cAddSecondaryFrame32
        {
            get
            {
                object temp = ResourceManager.GetObject("cAddSecondaryFrame32", resourceCulture);
                return ((System.Drawing.Bitmap)(temp));
            }
        }

        internal static System.Drawing.Bitmap cApplySheathing32
        {
            get
            {
                object temp = ResourceManager.GetObject("cApplySheathing32", resourceCulture);
                return ((System.Drawing.Bitmap)(temp));
            }
        }

        internal static System.Drawing.Bitmap cCalculateAssemblyDimensions32
        {
            get
            {
                object temp = ResourceManager.GetObject("cCalculateAssemblyDimensions32", resourceCulture);
                return ((System.Drawing.Bitmap)(temp));
            }
        }

        internal static System.Drawing.Bitmap cCalculateFrameElementsMass32
        {
            get
            {
                object temp = ResourceManager.GetObject("cCalculateFrameElementsMass32", resourceCulture);
                return ((System.Drawing.Bitmap)(temp));
            }
        }

        internal static System.Drawing.Bitmap cEditElements32
        {
            get
            {
                object temp = ResourceManager.GetObject("cChageOpeningParametersDEBUG32", resourceCulture);
                return ((System.Drawing.Bitmap)(temp));
            }
        }

        internal static System.Drawing.Bitmap cChageWallJoinTParametersDEBUG32
        {
            get
            {
                object temp = ResourceManager.GetObject("cChageWallJoinTParametersDEBUG32", resourceCulture);
                return ((System.Drawing.Bitmap)(temp));
            }
        }

        internal static System.Drawing.Bitmap cModifyFrame32
        {
            get
            {
                object temp = ResourceManager.GetObject("cChangeFramingParametersDEBUG32", resourceCulture);
                return ((System.Drawing.Bitmap)(temp));
            }
        }

        internal static System.Drawing.Bitmap cChangeToDefaultOpening32
        {
            get
            {
                object temp = ResourceManager.GetObject("cChangeToDefaultOpening32", resourceCulture);
                return ((System.Drawing.Bitmap)(temp));
            }
        }

        internal static System.Drawing.Bitmap cChangeToDefaultWallFraming32
        {
            get
            {
                object temp = ResourceManager.GetObject("cChangeToDefaultWallFraming32", resourceCulture);
                return ((System.Drawing.Bitmap)(temp));
            }
        }

        internal static System.Drawing.Bitmap cCheckCustomConnections32
        {
            get
            {
                object temp = ResourceManager.GetObject("cCheckCustomConnections32", resourceCulture);
                return ((System.Drawing.Bitmap)(temp));
            }
        }

        internal static System.Drawing.Bitmap cCheckWallFramings16
        {
            get
            {
                object temp = ResourceManager.GetObject("cCheckWallFramings16", resourceCulture);
                return ((System.Drawing.Bitmap)(temp));
            }
        }

        internal static System.Drawing.Bitmap cConfigs16
        {
            get
            {
                object temp = ResourceManager.GetObject("cConfigs16", resourceCulture);
                return ((System.Drawing.Bitmap)(temp));
            }
        }

        internal static System.Drawing.Bitmap cConfigurePaths16
        {
            get
            {
                object temp = ResourceManager.GetObject("cConfigurePaths16", resourceCulture);
                return ((System.Drawing.Bitmap)(temp));
            }
        }

        internal static System.Drawing.Bitmap cCreateAssembly32
        {
            get
            {
                object temp = ResourceManager.GetObject("cCreateAssembly32", resourceCulture);
                return ((System.Drawing.Bitmap)(temp));
            }
        }

        internal static System.Drawing.Bitmap cCreateMultiHostAssembly32
        {
            get
            {
                object temp = ResourceManager.GetObject("cCreateMultiHostAssembly32", resourceCulture);
                return ((System.Drawing.Bitmap)(temp));
            }
        }

        internal static System.Drawing.Bitmap cDeleteDetailsOnVerticalFace32
        {
            get
            {
                object temp = ResourceManager.GetObject("cDeleteDetailsOnVerticalFace32", resourceCulture);
                return ((System.Drawing.Bitmap)(temp));
            }
        }

        internal static System.Drawing.Bitmap cDeleteFrame16
        {
            get
            {
                object temp = ResourceManager.GetObject("cDeleteFrame16", resourceCulture);
                return ((System.Drawing.Bitmap)(temp));
            }
        }

        internal static System.Drawing.Bitmap cDetailConfiguration32
        {
            get
            {
                object temp = ResourceManager.GetObject("cDetailConfiguration32", resourceCulture);
                return ((System.Drawing.Bitmap)(temp));
            }
        }

        internal static System.Drawing.Bitmap cDisassembleAssembly32
        {
            get
            {
                object temp = ResourceManager.GetObject("cDisassembleAssembly32", resourceCulture);
                return ((System.Drawing.Bitmap)(temp));
            }
        }

        internal static System.Drawing.Bitmap cEHelp16
        {
            get
            {
                object temp = ResourceManager.GetObject("cEHelp16", resourceCulture);
                return ((System.Drawing.Bitmap)(temp));
            }
        }

        internal static System.Drawing.Bitmap cElementNumberingSetup32
        {
            get
            {
                object temp = ResourceManager.GetObject("cElementNumberingSetup32", resourceCulture);
                return ((System.Drawing.Bitmap)(temp));
            }
        }

        internal static System.Drawing.Bitmap cFrameAllAditionalLayers32
        {
            get
            {
                object temp = ResourceManager.GetObject("cFrameAllAditionalLayers32", resourceCulture);
                return ((System.Drawing.Bitmap)(temp));
            }
        }

        internal static System.Drawing.Bitmap cFrameHostNumbering32
        {
            get
            {
                object temp = ResourceManager.GetObject("cFrameHostNumbering32", resourceCulture);
                return ((System.Drawing.Bitmap)(temp));
            }
        }

        internal static System.Drawing.Bitmap cFrameNailerLayers32
        {
            get
            {
                object temp = ResourceManager.GetObject("cFrameNailerLayers32", resourceCulture);
                return ((System.Drawing.Bitmap)(temp));
            }
        }

        internal static System.Drawing.Bitmap cFrameSidingLayers32
        {
            get
            {
                object temp = ResourceManager.GetObject("cFrameSidingLayers32", resourceCulture);
                return ((System.Drawing.Bitmap)(temp));
            }
        }

        internal static System.Drawing.Bitmap cFrameWallEnds32
        {
            get
            {
                object temp = ResourceManager.GetObject("cFrameWallEnds32", resourceCulture);
                return ((System.Drawing.Bitmap)(temp));
            }
        }

        internal static System.Drawing.Bitmap cFramingConfiguration16
        {
            get
            {
                object temp = ResourceManager.GetObject("cFramingConfiguration16", resourceCulture);
                return ((System.Drawing.Bitmap)(temp));
            }
        }

        internal static System.Drawing.Bitmap cFramingConfiguration32
        {
            get
            {
                object temp = ResourceManager.GetObject("cFramingConfiguration32", resourceCulture);
                return ((System.Drawing.Bitmap)(temp));
            }
        }

        internal static System.Drawing.Bitmap cLoadAnnotationSymbols16
        {
            get
            {
                object temp = ResourceManager.GetObject("cLoadAnnotationSymbols16", resourceCulture);
                return ((System.Drawing.Bitmap)(temp));
            }
        }

        internal static System.Drawing.Bitmap cLoadFamiliesAndSchedules16
        {
            get
            {
                object temp = ResourceManager.GetObject("cLoadFamiliesAndSchedules16", resourceCulture);
                return ((System.Drawing.Bitmap)(temp));
            }
        }

        internal static System.Drawing.Bitmap cMarkAllFramesByNumberingSetup32
        {
            get
            {
                object temp = ResourceManager.GetObject("cMarkAllFramesByNumberingSetup32", resourceCulture);
                return ((System.Drawing.Bitmap)(temp));
            }
        }

        internal static System.Drawing.Bitmap cModify16
        {
            get
            {
                object temp = ResourceManager.GetObject("cModify16", resourceCulture);
                return ((System.Drawing.Bitmap)(temp));
            }
        }

        internal static System.Drawing.Bitmap cModifyJoinedOpening32
        {
            get
            {
                object temp = ResourceManager.GetObject("cModifyJoinedOpening32", resourceCulture);
                return ((System.Drawing.Bitmap)(temp));
            }
        }

        internal static System.Drawing.Bitmap cModifyMultiOpening32
        {
            get
            {
                object temp = ResourceManager.GetObject("cModifyMultiOpening32", resourceCulture);
                return ((System.Drawing.Bitmap)(temp));
            }
        }

        internal static System.Drawing.Bitmap cModifyOneOpeningOfJoinedOpening32
        {
            get
            {
                object temp = ResourceManager.GetObject("cModifyOneOpeningOfJoinedOpening32", resourceCulture);
                return ((System.Drawing.Bitmap)(temp));
            }
        }

        internal static System.Drawing.Bitmap cModifyPartSplit32
        {
            get
            {
                object temp = ResourceManager.GetObject("cModifyPartSplit32", resourceCulture);
                return ((System.Drawing.Bitmap)(temp));
            }
        }

        internal static System.Drawing.Bitmap cModifySingleJoinedOpeningJoin32
        {
            get
            {
                object temp = ResourceManager.GetObject("cModifySingleJoinedOpeningJoin32", resourceCulture);
                return ((System.Drawing.Bitmap)(temp));
            }
        }

        internal static System.Drawing.Bitmap cModifyStructuralConnections16
        {
            get
            {
                object temp = ResourceManager.GetObject("cModifyStructuralConnections16", resourceCulture);
                return ((System.Drawing.Bitmap)(temp));
            }
        }

        internal static System.Drawing.Bitmap cModifyStructuralFramings16
        {
            get
            {
                object temp = ResourceManager.GetObject("cModifyStructuralFramings16", resourceCulture);
                return ((System.Drawing.Bitmap)(temp));
            }
        }

        internal static System.Drawing.Bitmap cNonSheathingPartConfigurationForm32
        {
            get
            {
                object temp = ResourceManager.GetObject("cNonSheathingPartConfigurationForm32", resourceCulture);
                return ((System.Drawing.Bitmap)(temp));
            }
        }

        internal static System.Drawing.Bitmap cOpenDimensioningPlane32
        {
            get
            {
                object temp = ResourceManager.GetObject("cOpenDimensioningPlane32", resourceCulture);
                return ((System.Drawing.Bitmap)(temp));
            }
        }

        internal static System.Drawing.Bitmap cPartConfigurationForm32
        {
            get
            {
                object temp = ResourceManager.GetObject("cPartConfigurationForm32", resourceCulture);
                return ((System.Drawing.Bitmap)(temp));
            }
        }

        internal static System.Drawing.Bitmap cPartNumbering32
        {
            get
            {
                object temp = ResourceManager.GetObject("cPartNumbering32", resourceCulture);
                return ((System.Drawing.Bitmap)(temp));
            }
        }

        internal static System.Drawing.Bitmap cPurgeFreeDetailViews32
        {
            get
            {
                object temp = ResourceManager.GetObject("cPurgeFreeDetailViews32", resourceCulture);
                return ((System.Drawing.Bitmap)(temp));
            }
        }

        internal static System.Drawing.Bitmap CreateAssembly32
        {
            get
            {
                object temp = ResourceManager.GetObject("CreateAssembly32", resourceCulture);
                return ((System.Drawing.Bitmap)(temp));
            }
        }

        internal static System.Drawing.Bitmap cResetAllParts32
        {
            get
            {
                object temp = ResourceManager.GetObject("cResetAllParts32", resourceCulture);
                return ((System.Drawing.Bitmap)(temp));
            }
        }

        internal static System.Drawing.Bitmap cResetParts32
        {
            get
            {
                object temp = ResourceManager.GetObject("cResetParts32", resourceCulture);
                return ((System.Drawing.Bitmap)(temp));
            }
        }

        internal static System.Drawing.Bitmap cResetPartsNotPredefinedToBeFramed32
        {
            get
            {
                object temp = ResourceManager.GetObject("cResetPartsNotPredefinedToBeFramed32", resourceCulture);
                return ((System.Drawing.Bitmap)(temp));
            }
        }

        internal static System.Drawing.Bitmap cRevitTemplateFilePathConfiguration16
        {
            get
            {
                object temp = ResourceManager.GetObject("cRevitTemplateFilePathConfiguration16", resourceCulture);
                return ((System.Drawing.Bitmap)(temp));
            }
        }

        internal static System.Drawing.Bitmap cSaveFramingAsConfiguration32
        {
            get
            {
                object temp = ResourceManager.GetObject("cSaveFramingAsConfiguration32", resourceCulture);
                return ((System.Drawing.Bitmap)(temp));
            }
        }

        internal static System.Drawing.Bitmap cSettings16
        {
            get
            {
                object temp = ResourceManager.GetObject("cSettings16", resourceCulture);
                return ((System.Drawing.Bitmap)(temp));
            }
        }

        internal static System.Drawing.Bitmap cShowAdditionalElementsFloatingMenu32
        {
            get
            {
                object temp = ResourceManager.GetObject("cShowAdditionalElementsFloatingMenu32", resourceCulture);
                return ((System.Drawing.Bitmap)(temp));
            }
        }

        internal static System.Drawing.Bitmap cShowAlignElementsFloatingMenu32
        {
            get
            {
                object temp = ResourceManager.GetObject("cShowAlignElementsFloatingMenu32", resourceCulture);
                return ((System.Drawing.Bitmap)(temp));
            }
        }

        internal static System.Drawing.Bitmap cShowAssemblies32
        {
            get
            {
                object temp = ResourceManager.GetObject("cShowAssemblies32", resourceCulture);
                return ((System.Drawing.Bitmap)(temp));
            }
        }

        internal static System.Drawing.Bitmap cShowBraceElementsFloatingMenu32
        {
            get
            {
                object temp = ResourceManager.GetObject("cShowBraceElementsFloatingMenu32", resourceCulture);
                return ((System.Drawing.Bitmap)(temp));
            }
        }

        internal static System.Drawing.Bitmap cShowCutDeleteMoveElementsFloatingMenu32
        {
            get
            {
                object temp = ResourceManager.GetObject("cShowCutDeleteMoveElementsFloatingMenu32", resourceCulture);
                return ((System.Drawing.Bitmap)(temp));
            }
        }

        internal static System.Drawing.Bitmap cShowDetailsFloatingMenu32
        {
            get
            {
                object temp = ResourceManager.GetObject("cShowDetailsFloatingMenu32", resourceCulture);
                return ((System.Drawing.Bitmap)(temp));
            }
        }

        internal static System.Drawing.Bitmap cShowMirrorGroupMenu32
        {
            get
            {
                object temp = ResourceManager.GetObject("cShowMirrorGroupMenu32", resourceCulture);
                return ((System.Drawing.Bitmap)(temp));
            }
        }

        internal static System.Drawing.Bitmap cShowPartAssemblyFloatingMenu32
        {
            get
            {
                object temp = ResourceManager.GetObject("cShowPartAssemblyFloatingMenu32", resourceCulture);
                return ((System.Drawing.Bitmap)(temp));
            }
        }

        internal static System.Drawing.Bitmap cShowSelectElementsFloatingMenu32
        {
            get
            {
                object temp = ResourceManager.GetObject("cShowSelectElementsFloatingMenu32", resourceCulture);
                return ((System.Drawing.Bitmap)(temp));
            }
        }

        internal static System.Drawing.Bitmap cShowSplitElementsFloatingMenu32
        {
            get
            {
                object temp = ResourceManager.GetObject("cShowSplitElementsFloatingMenu32", resourceCulture);
                return ((System.Drawing.Bitmap)(temp));
            }
        }

        internal static System.Drawing.Bitmap cSplitOnePartOnTheFly32
        {
            get
            {
                object temp = ResourceManager.GetObject("cSplitOnePartOnTheFly32", resourceCulture);
                return ((System.Drawing.Bitmap)(temp));
            }
        }

        internal static System.Drawing.Bitmap cSplitParts32
        {
            get
            {
                object temp = ResourceManager.GetObject("cSplitParts32", resourceCulture);
                return ((System.Drawing.Bitmap)(temp));
            }
        }

        internal static System.Drawing.Bitmap cTransferProjectStandarts16
        {
            get
            {
                object temp = ResourceManager.GetObject("cTransferProjectStandarts16", resourceCulture);
                return ((System.Drawing.Bitmap)(temp));
            }
        }

        internal static System.Drawing.Bitmap cTrimmExtendElement32
        {
            get
            {
                object temp = ResourceManager.GetObject("cTrimmExtendElement32", resourceCulture);
                return ((System.Drawing.Bitmap)(temp));
            }
        }

        internal static System.Drawing.Bitmap cTrimToFace32
        {
            get
            {
                object temp = ResourceManager.GetObject("cTrimToFace32", resourceCulture);
                return ((System.Drawing.Bitmap)(temp));
            }
        }

        internal static System.Drawing.Bitmap cUpdateAssemblies32
        {
            get
            {
                object temp = ResourceManager.GetObject("cUpdateAssemblies32", resourceCulture);
                return ((System.Drawing.Bitmap)(temp));
            }
        }

        internal static System.Drawing.Bitmap cUpdateFrame16
        {
            get
            {
                object temp = ResourceManager.GetObject("cUpdateFrame16", resourceCulture);
                return ((System.Drawing.Bitmap)(temp));
            }
        }

        internal static System.Drawing.Bitmap cUpdateFrameByMaxSpacing16
        {
            get
            {
                object temp = ResourceManager.GetObject("cUpdateFrameByMaxSpacing16", resourceCulture);
                return ((System.Drawing.Bitmap)(temp));
            }
        }

        internal static System.Drawing.Bitmap cUpdatePartsParameters32
        {
            get
            {
                object temp = ResourceManager.GetObject("cUpdatePartsParameters32", resourceCulture);
                return ((System.Drawing.Bitmap)(temp));
            }
        }

        internal static System.Drawing.Bitmap cWallLink16
        {
            get
            {
                object temp = ResourceManager.GetObject("cWallLink16", resourceCulture);
                return ((System.Drawing.Bitmap)(temp));
            }
        }

        internal static System.Drawing.Bitmap cWorkshopDrawingConfig32
        {
            get
            {
                object temp = ResourceManager.GetObject("cWorkshopDrawingConfig32", resourceCulture);
                return ((System.Drawing.Bitmap)(temp));
            }
        }

        internal static System.Drawing.Bitmap FloorPlus16
        {
            get
            {
                object temp = ResourceManager.GetObject("FloorPlus16", resourceCulture);
                return ((System.Drawing.Bitmap)(temp));
            }
        }

        internal static System.Drawing.Bitmap icon_16x16_About
        {
            get
            {
                object temp = ResourceManager.GetObject("icon_16x16_About", resourceCulture);
                return ((System.Drawing.Bitmap)(temp));
            }
        }

        internal static System.Drawing.Bitmap icon_16x16_about1
        {
            get
            {
                object temp = ResourceManager.GetObject("icon_16x16_about1", resourceCulture);
                return ((System.Drawing.Bitmap)(temp));
            }
        }

        internal static System.Drawing.Bitmap icon_16x16_FileLocation
        {
            get
            {
                object temp = ResourceManager.GetObject("icon_16x16_FileLocation", resourceCulture);
                return ((System.Drawing.Bitmap)(temp));
            }
        }

        internal static System.Drawing.Bitmap icon_16x16_Help
        {
            get
            {
                object temp = ResourceManager.GetObject("icon_16x16_Help", resourceCulture);
                return ((System.Drawing.Bitmap)(temp));
            }
        }

        internal static System.Drawing.Bitmap icon_16x16_ImportFromTemplate
        {
            get
            {
                object temp = ResourceManager.GetObject("icon_16x16_ImportFromTemplate", resourceCulture);
                return ((System.Drawing.Bitmap)(temp));
            }
        }

        internal static System.Drawing.Bitmap icon_16x16_ManageFrameHosts
        {
            get
            {
                object temp = ResourceManager.GetObject("icon_16x16_ManageFrameHosts", resourceCulture);
                return ((System.Drawing.Bitmap)(temp));
            }
        }

        internal static System.Drawing.Bitmap icon_16x16_SmartDimensions
        {
            get
            {
                object temp = ResourceManager.GetObject("icon_16x16_SmartDimensions", resourceCulture);
                return ((System.Drawing.Bitmap)(temp));
            }
        }

        internal static System.Drawing.Bitmap icon_16x16_TemplateFileLocation
        {
            get
            {
                object temp = ResourceManager.GetObject("icon_16x16_TemplateFileLocation", resourceCulture);
                return ((System.Drawing.Bitmap)(temp));
            }
        }

        internal static System.Drawing.Bitmap labelAlignTrimCut32
        {
            get
            {
                object temp = ResourceManager.GetObject("labelAlignTrimCut32", resourceCulture);
                return ((System.Drawing.Bitmap)(temp));
            }
        }

        internal static System.Drawing.Bitmap NumberElements32
        {
            get
            {
                object temp = ResourceManager.GetObject("NumberElements32", resourceCulture);
                return ((System.Drawing.Bitmap)(temp));
            }
        }

        internal static System.Drawing.Bitmap RecommendedUpdate
        {
            get
            {
                object temp = ResourceManager.GetObject("RecommendedUpdate", resourceCulture);
                return ((System.Drawing.Bitmap)(temp));
            }
        }

        internal static System.Drawing.Bitmap RecommendedUpdate32
        {
            get
            {
                object temp = ResourceManager.GetObject("RecommendedUpdate32", resourceCulture);
                return ((System.Drawing.Bitmap)(temp));
            }
        }

        internal static System.Drawing.Bitmap SplitParts32
        {
            get
            {
                object temp = ResourceManager.GetObject("SplitParts32", resourceCulture);
                return ((System.Drawing.Bitmap)(temp));
            }
        }

        internal static System.Drawing.Bitmap wall__16x16
        {
            get
            {
                object temp = ResourceManager.GetObject("wall__16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(temp));
            }
        }

        internal static System.Drawing.Bitmap wall__32x32
        {
            get
            {
                object temp = ResourceManager.GetObject("wall__32x32", resourceCulture);
                return ((System.Drawing.Bitmap)(temp));
            }
        }
    }
}

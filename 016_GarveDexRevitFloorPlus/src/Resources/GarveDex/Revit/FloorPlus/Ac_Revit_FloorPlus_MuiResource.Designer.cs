namespace GarveDex.Revit.FloorPlus.Resources.GarveDex.Revit.FloorPlus {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Ac_Revit_FloorPlus_MuiResource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Ac_Revit_FloorPlus_MuiResource() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("GarveDex.Revit.FloorPlus.Resources.GarveDex.Revit.FloorPlus.GarveDex.Revit.FloorPlus.MuiResource", typeof(Ac_Revit_FloorPlus_MuiResource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string cAbout {
            get {
                return ResourceManager.GetString("cAbout", resourceCulture);
            }
        }
        
        internal static string cAboutTooltip {
            get {
                return ResourceManager.GetString("cAboutTooltip", resourceCulture);
            }
        }
        
        internal static string cAdd {
            get {
                return ResourceManager.GetString("cAdd", resourceCulture);
            }
        }
        
        internal static string cAddAditionalElement {
            get {
                return ResourceManager.GetString("cAddAditionalElement", resourceCulture);
            }
        }
        
        internal static string cAddAditionalElementTooltip {
            get {
                return ResourceManager.GetString("cAddAditionalElementTooltip", resourceCulture);
            }
        }
        
        internal static string cAddAditionalSupportStud {
            get {
                return ResourceManager.GetString("cAddAditionalSupportStud", resourceCulture);
            }
        }
        
        internal static string cAddAditionalSupportStudTooltip {
            get {
                return ResourceManager.GetString("cAddAditionalSupportStudTooltip", resourceCulture);
            }
        }
        
        internal static string cAddBracingBetweenStuds {
            get {
                return ResourceManager.GetString("cAddBracingBetweenStuds", resourceCulture);
            }
        }
        
        internal static string cAddBracingBetweenStudsExternalSteel {
            get {
                return ResourceManager.GetString("cAddBracingBetweenStudsExternalSteel", resourceCulture);
            }
        }
        
        internal static string cAddBracingBetweenStudsExternalSteelTooltip {
            get {
                return ResourceManager.GetString("cAddBracingBetweenStudsExternalSteelTooltip", resourceCulture);
            }
        }
        
        internal static string cAddBracingBetweenStudsInternal {
            get {
                return ResourceManager.GetString("cAddBracingBetweenStudsInternal", resourceCulture);
            }
        }

        internal static string cAddBracingBetweenStudsInternalSteel {
            get {
                return ResourceManager.GetString("cAddBracingBetweenStudsInternalSteel", resourceCulture);
            }
        }
        
        internal static string cAddBracingBetweenStudsInternalTooltip {
            get {
                return ResourceManager.GetString("cAddBracingBetweenStudsInternalTooltip", resourceCulture);
            }
        }
        
        internal static string cAddBracingBetweenStudsSteel {
            get {
                return ResourceManager.GetString("cAddBracingBetweenStudsSteel", resourceCulture);
            }
        }
        
        internal static string cAddBracingBetweenStudsTooltip {
            get {
                return ResourceManager.GetString("cAddBracingBetweenStudsTooltip", resourceCulture);
            }
        }
        
        internal static string cAddCopiedElementToFrame {
            get {
                return ResourceManager.GetString("cAddCopiedElementToFrame", resourceCulture);
            }
        }
        
        internal static string cAddCopiedElementToFrameTooltip {
            get {
                return ResourceManager.GetString("cAddCopiedElementToFrameTooltip", resourceCulture);
            }
        }
        
        internal static string cAddCornerBrace {
            get {
                return ResourceManager.GetString("cAddCornerBrace", resourceCulture);
            }
        }
        
        internal static string cAddCornerBraceExternalSide {
            get {
                return ResourceManager.GetString("cAddCornerBraceExternalSide", resourceCulture);
            }
        }
        
        internal static string cAddCornerBraceExternalSideTooltip {
            get {
                return ResourceManager.GetString("cAddCornerBraceExternalSideTooltip", resourceCulture);
            }
        }
        
        internal static string cAddCornerBraceInternalSide {
            get {
                return ResourceManager.GetString("cAddCornerBraceInternalSide", resourceCulture);
            }
        }
        
        internal static string cAddCornerBraceInternalSideTooltip {
            get {
                return ResourceManager.GetString("cAddCornerBraceInternalSideTooltip", resourceCulture);
            }
        }
        
        internal static string cAddCornerBraceTooltip {
            get {
                return ResourceManager.GetString("cAddCornerBraceTooltip", resourceCulture);
            }
        }
        
        internal static string cAddDetailsOnVerticalFace {
            get {
                return ResourceManager.GetString("cAddDetailsOnVerticalFace", resourceCulture);
            }
        }
        
        internal static string cAddDetailsOnVerticalFaceRibbon {
            get {
                return ResourceManager.GetString("cAddDetailsOnVerticalFaceRibbon", resourceCulture);
            }
        }
        
        internal static string cAddDetailsOnVerticalFaceTooltip {
            get {
                return ResourceManager.GetString("cAddDetailsOnVerticalFaceTooltip", resourceCulture);
            }
        }

        internal static string cAddDetailsTooltip {
            get {
                return ResourceManager.GetString("cAddDetailsTooltip", resourceCulture);
            }
        }

        internal static string cAddDetailsWithConfiguration {
            get {
                return ResourceManager.GetString("cAddDetailsWithConfiguration", resourceCulture);
            }
        }
        
        internal static string cAddDetailsWithConfigurationTooltip {
            get {
                return ResourceManager.GetString("cAddDetailsWithConfigurationTooltip", resourceCulture);
            }
        }

        internal static string cAddExternalElementsAssHorAdditional {
            get {
                return ResourceManager.GetString("cAddExternalElementsAssHorAdditional", resourceCulture);
            }
        }
        
        internal static string cAddExternalElementsAssHorAdditionalTooltip {
            get {
                return ResourceManager.GetString("cAddExternalElementsAssHorAdditionalTooltip", resourceCulture);
            }
        }
        
        internal static string cAddExternalFreeFrameElement {
            get {
                return ResourceManager.GetString("cAddExternalFreeFrameElement", resourceCulture);
            }
        }
        
        internal static string cAddExternalFreeFrameElementTooltip {
            get {
                return ResourceManager.GetString("cAddExternalFreeFrameElementTooltip", resourceCulture);
            }
        }
        
        internal static string cAddNewFrameHostToFramesGroup {
            get {
                return ResourceManager.GetString("cAddNewFrameHostToFramesGroup", resourceCulture);
            }
        }
        
        internal static string cAddNewFrameHostToFramesGroupTooltip {
            get {
                return ResourceManager.GetString("cAddNewFrameHostToFramesGroupTooltip", resourceCulture);
            }
        }
        
        internal static string cAddSecondaryFrame {
            get {
                return ResourceManager.GetString("cAddSecondaryFrame", resourceCulture);
            }
        }
        
        internal static string cAddSecondaryFrameTooltip {
            get {
                return ResourceManager.GetString("cAddSecondaryFrameTooltip", resourceCulture);
            }
        }
        
        internal static string cAddToFramesGroup {
            get {
                return ResourceManager.GetString("cAddToFramesGroup", resourceCulture);
            }
        }
        
        internal static string cAddToFramesGroupTooltip {
            get {
                return ResourceManager.GetString("cAddToFramesGroupTooltip", resourceCulture);
            }
        }
        
        internal static string cAddVerAditionalElement {
            get {
                return ResourceManager.GetString("cAddVerAditionalElement", resourceCulture);
            }
        }
        
        internal static string cAddVerAditionalElementTooltip {
            get {
                return ResourceManager.GetString("cAddVerAditionalElementTooltip", resourceCulture);
            }
        }
        
        internal static string cAddVerticalBlock {
            get {
                return ResourceManager.GetString("cAddVerticalBlock", resourceCulture);
            }
        }
        
        internal static string cAddVerticalBlockTooltip {
            get {
                return ResourceManager.GetString("cAddVerticalBlockTooltip", resourceCulture);
            }
        }
        
        internal static string cAll {
            get {
                return ResourceManager.GetString("cAll", resourceCulture);
            }
        }
        
        internal static string cAllElementsInAllFrames {
            get {
                return ResourceManager.GetString("cAllElementsInAllFrames", resourceCulture);
            }
        }
        
        internal static string cAllignCripplesWithStuds {
            get {
                return ResourceManager.GetString("cAllignCripplesWithStuds", resourceCulture);
            }
        }
        
        internal static string cAllignCripplesWithStudsTooltip {
            get {
                return ResourceManager.GetString("cAllignCripplesWithStudsTooltip", resourceCulture);
            }
        }
        
        internal static string cAllignNogging {
            get {
                return ResourceManager.GetString("cAllignNogging", resourceCulture);
            }
        }
        
        internal static string cAllignNoggingTooltip {
            get {
                return ResourceManager.GetString("cAllignNoggingTooltip", resourceCulture);
            }
        }
        
        internal static string cAllignStudsByExternalFaceAndStudFace {
            get {
                return ResourceManager.GetString("cAllignStudsByExternalFaceAndStudFace", resourceCulture);
            }
        }
        
        internal static string cAllignStudsByExternalFaceAndStudFaceTooltip {
            get {
                return ResourceManager.GetString("cAllignStudsByExternalFaceAndStudFaceTooltip", resourceCulture);
            }
        }
        
        internal static string cAllignStudsByExternalStud {
            get {
                return ResourceManager.GetString("cAllignStudsByExternalStud", resourceCulture);
            }
        }
        
        internal static string cAllignStudsByExternalStudTooltip {
            get {
                return ResourceManager.GetString("cAllignStudsByExternalStudTooltip", resourceCulture);
            }
        }
        
        internal static string cAllignStudsBySelectedStud {
            get {
                return ResourceManager.GetString("cAllignStudsBySelectedStud", resourceCulture);
            }
        }
        
        internal static string cAllignStudsBySelectedStudTooltip {
            get {
                return ResourceManager.GetString("cAllignStudsBySelectedStudTooltip", resourceCulture);
            }
        }
        
        internal static string cAllignStudsByTwoExternal {
            get {
                return ResourceManager.GetString("cAllignStudsByTwoExternal", resourceCulture);
            }
        }
        
        internal static string cAllignStudsByTwoExternalTooltip {
            get {
                return ResourceManager.GetString("cAllignStudsByTwoExternalTooltip", resourceCulture);
            }
        }
        
        internal static string cAllignStudsByTwoFaces {
            get {
                return ResourceManager.GetString("cAllignStudsByTwoFaces", resourceCulture);
            }
        }
        
        internal static string cAllignStudsByTwoFacesTooltip {
            get {
                return ResourceManager.GetString("cAllignStudsByTwoFacesTooltip", resourceCulture);
            }
        }
        
        internal static string cApplySheathing {
            get {
                return ResourceManager.GetString("cApplySheathing", resourceCulture);
            }
        }
        
        internal static string cApplySheathingTooltip {
            get {
                return ResourceManager.GetString("cApplySheathingTooltip", resourceCulture);
            }
        }
        
        internal static string cAssembliesByLayer {
            get {
                return ResourceManager.GetString("cAssembliesByLayer", resourceCulture);
            }
        }
        
        internal static string cAutoAddBracesBetweenTwo {
            get {
                return ResourceManager.GetString("cAutoAddBracesBetweenTwo", resourceCulture);
            }
        }
        
        internal static string cAutoAddBracesBetweenTwoTooltip {
            get {
                return ResourceManager.GetString("cAutoAddBracesBetweenTwoTooltip", resourceCulture);
            }
        }
        
        internal static string cAutoSplitAllFramesNoggings {
            get {
                return ResourceManager.GetString("cAutoSplitAllFramesNoggings", resourceCulture);
            }
        }
        
        internal static string cAutoSplitAllFramesStuds {
            get {
                return ResourceManager.GetString("cAutoSplitAllFramesStuds", resourceCulture);
            }
        }
        
        internal static string cAutoSplitAllFramesTopBottomPlates {
            get {
                return ResourceManager.GetString("cAutoSplitAllFramesTopBottomPlates", resourceCulture);
            }
        }
        
        internal static string cAutoSplitAllFramesTopBottomPlatesTooltip {
            get {
                return ResourceManager.GetString("cAutoSplitAllFramesTopBottomPlatesTooltip", resourceCulture);
            }
        }
        
        internal static string cAutoSplitNoggings {
            get {
                return ResourceManager.GetString("cAutoSplitNoggings", resourceCulture);
            }
        }
        
        internal static string cAutoSplitStud {
            get {
                return ResourceManager.GetString("cAutoSplitStud", resourceCulture);
            }
        }
        
        internal static string cAutoSplitTopBottomPlates {
            get {
                return ResourceManager.GetString("cAutoSplitTopBottomPlates", resourceCulture);
            }
        }
        
        internal static string cAutoSplitTopBottomPlatesTooltip {
            get {
                return ResourceManager.GetString("cAutoSplitTopBottomPlatesTooltip", resourceCulture);
            }
        }
        
        internal static string cCalculateAssemblyDimensions {
            get {
                return ResourceManager.GetString("cCalculateAssemblyDimensions", resourceCulture);
            }
        }
        
        internal static string cCalculateAssemblyDimensionsTooltip {
            get {
                return ResourceManager.GetString("cCalculateAssemblyDimensionsTooltip", resourceCulture);
            }
        }
        
        internal static string cCalculateFrameElementsMass {
            get {
                return ResourceManager.GetString("cCalculateFrameElementsMass", resourceCulture);
            }
        }
        
        internal static string cCalculateFrameElementsMassTooltip {
            get {
                return ResourceManager.GetString("cCalculateFrameElementsMassTooltip", resourceCulture);
            }
        }
        
        internal static string cChageAdditionalElements {
            get {
                return ResourceManager.GetString("cChageAdditionalElements", resourceCulture);
            }
        }
        
        internal static string cChageAdditionalElementsTooltip {
            get {
                return ResourceManager.GetString("cChageAdditionalElementsTooltip", resourceCulture);
            }
        }
        
        internal static string cChageOpeningParametersDEBUG {
            get {
                return ResourceManager.GetString("cChageOpeningParametersDEBUG", resourceCulture);
            }
        }
        
        internal static string cChageOpeningParametersDEBUGTooltip {
            get {
                return ResourceManager.GetString("cChageOpeningParametersDEBUGTooltip", resourceCulture);
            }
        }
        
        internal static string cChageWallJoinTParametersDEBUG {
            get {
                return ResourceManager.GetString("cChageWallJoinTParametersDEBUG", resourceCulture);
            }
        }
        
        internal static string cChageWallJoinTParametersDEBUGTooltip {
            get {
                return ResourceManager.GetString("cChageWallJoinTParametersDEBUGTooltip", resourceCulture);
            }
        }
        
        internal static string cChangeFramingParametersDEBUG {
            get {
                return ResourceManager.GetString("cChangeFramingParametersDEBUG", resourceCulture);
            }
        }
        
        internal static string cChangeFramingParametersDEBUGTooltip {
            get {
                return ResourceManager.GetString("cChangeFramingParametersDEBUGTooltip", resourceCulture);
            }
        }
        
        internal static string cChangeFramingToDefault {
            get {
                return ResourceManager.GetString("cChangeFramingToDefault", resourceCulture);
            }
        }
        
        internal static string cChangeToDefaultOpening {
            get {
                return ResourceManager.GetString("cChangeToDefaultOpening", resourceCulture);
            }
        }
        
        internal static string cChangeToDefaultOpeningTooltip {
            get {
                return ResourceManager.GetString("cChangeToDefaultOpeningTooltip", resourceCulture);
            }
        }
        
        internal static string cChangeToDefaultWallFraming {
            get {
                return ResourceManager.GetString("cChangeToDefaultWallFraming", resourceCulture);
            }
        }
        
        internal static string cChangeToDefaultWallFramingTooltip {
            get {
                return ResourceManager.GetString("cChangeToDefaultWallFramingTooltip", resourceCulture);
            }
        }

        internal static string cCheckCustomConnections {
            get {
                return ResourceManager.GetString("cCheckCustomConnections", resourceCulture);
            }
        }
        
        internal static string cCheckCustomConnectionsTooltip {
            get {
                return ResourceManager.GetString("cCheckCustomConnectionsTooltip", resourceCulture);
            }
        }
        
        internal static string cCheckWallFramings {
            get {
                return ResourceManager.GetString("cCheckWallFramings", resourceCulture);
            }
        }
        
        internal static string cCheckWallFramingsTooltip {
            get {
                return ResourceManager.GetString("cCheckWallFramingsTooltip", resourceCulture);
            }
        }
        
        internal static string cClearOpeningJoins {
            get {
                return ResourceManager.GetString("cClearOpeningJoins", resourceCulture);
            }
        }
        
        internal static string cCncAbout {
            get {
                return ResourceManager.GetString("cCncAbout", resourceCulture);
            }
        }
        
        internal static string cConfigs {
            get {
                return ResourceManager.GetString("cConfigs", resourceCulture);
            }
        }
        
        internal static string cConfigsTooltip {
            get {
                return ResourceManager.GetString("cConfigsTooltip", resourceCulture);
            }
        }
        
        internal static string cConfigurePaths {
            get {
                return ResourceManager.GetString("cConfigurePaths", resourceCulture);
            }
        }
        
        internal static string cConfigurePathsTooltip {
            get {
                return ResourceManager.GetString("cConfigurePathsTooltip", resourceCulture);
            }
        }
        
        internal static string cCopyFrame {
            get {
                return ResourceManager.GetString("cCopyFrame", resourceCulture);
            }
        }
        
        internal static string cCopyFrameFromGroupToGroups {
            get {
                return ResourceManager.GetString("cCopyFrameFromGroupToGroups", resourceCulture);
            }
        }
        
        internal static string cCopyFrameFromGroupToGroupsTooltip {
            get {
                return ResourceManager.GetString("cCopyFrameFromGroupToGroupsTooltip", resourceCulture);
            }
        }
        
        internal static string cCopyFramesToSimmilarReplace {
            get {
                return ResourceManager.GetString("cCopyFramesToSimmilarReplace", resourceCulture);
            }
        }
        
        internal static string cCopyFramesToSimmilarReplaceTooltip {
            get {
                return ResourceManager.GetString("cCopyFramesToSimmilarReplaceTooltip", resourceCulture);
            }
        }
        
        internal static string cCopyGroup {
            get {
                return ResourceManager.GetString("cCopyGroup", resourceCulture);
            }
        }

        internal static string cCopyGroupTooltip {
            get {
                return ResourceManager.GetString("cCopyGroupTooltip", resourceCulture);
            }
        }
        
        internal static string cCreateAssembly {
            get {
                return ResourceManager.GetString("cCreateAssembly", resourceCulture);
            }
        }
        
        internal static string cCreateAssemblyFromSimilarHosts {
            get {
                return ResourceManager.GetString("cCreateAssemblyFromSimilarHosts", resourceCulture);
            }
        }
        
        internal static string cCreateAssemblyFromSimilarHostsTooltip {
            get {
                return ResourceManager.GetString("cCreateAssemblyFromSimilarHostsTooltip", resourceCulture);
            }
        }
        
        internal static string cCreateAssemblyRibbon {
            get {
                return ResourceManager.GetString("cCreateAssemblyRibbon", resourceCulture);
            }
        }
        
        internal static string cCreateAssemblyTooltip {
            get {
                return ResourceManager.GetString("cCreateAssemblyTooltip", resourceCulture);
            }
        }
        
        internal static string cCreateDetailViews {
            get {
                return ResourceManager.GetString("cCreateDetailViews", resourceCulture);
            }
        }
        
        internal static string cCreateFramesGroup {
            get {
                return ResourceManager.GetString("cCreateFramesGroup", resourceCulture);
            }
        }
        
        internal static string cCreateFramesGroupTooltip {
            get {
                return ResourceManager.GetString("cCreateFramesGroupTooltip", resourceCulture);
            }
        }
        
        internal static string cCreateMultiHostAssembly {
            get {
                return ResourceManager.GetString("cCreateMultiHostAssembly", resourceCulture);
            }
        }
        
        internal static string cCreateMultiHostAssemblyTooltip {
            get {
                return ResourceManager.GetString("cCreateMultiHostAssemblyTooltip", resourceCulture);
            }
        }
        
        internal static string cCreatePartAssembly {
            get {
                return ResourceManager.GetString("cCreatePartAssembly", resourceCulture);
            }
        }
        
        internal static string cCreatePartAssemblyTooltip {
            get {
                return ResourceManager.GetString("cCreatePartAssemblyTooltip", resourceCulture);
            }
        }
        
        internal static string cCreateSipPartAssembly {
            get {
                return ResourceManager.GetString("cCreateSipPartAssembly", resourceCulture);
            }
        }
        
        internal static string cCutBeamEnds {
            get {
                return ResourceManager.GetString("cCutBeamEnds", resourceCulture);
            }
        }
        
        internal static string cCutBeamEndsTooltip {
            get {
                return ResourceManager.GetString("cCutBeamEndsTooltip", resourceCulture);
            }
        }
        
        internal static string cCutBeams {
            get {
                return ResourceManager.GetString("cCutBeams", resourceCulture);
            }
        }
        
        internal static string cCutBeamsTooltip {
            get {
                return ResourceManager.GetString("cCutBeamsTooltip", resourceCulture);
            }
        }
        
        internal static string cCutBeamsWithVoid {
            get {
                return ResourceManager.GetString("cCutBeamsWithVoid", resourceCulture);
            }
        }
        
        internal static string cCutBeamsWithVoidTooltip {
            get {
                return ResourceManager.GetString("cCutBeamsWithVoidTooltip", resourceCulture);
            }
        }
        
        internal static string cCutWithBeamEnds {
            get {
                return ResourceManager.GetString("cCutWithBeamEnds", resourceCulture);
            }
        }
        
        internal static string cCutWithBeamEndsTooltip {
            get {
                return ResourceManager.GetString("cCutWithBeamEndsTooltip", resourceCulture);
            }
        }
        
        internal static string cDefaultDoorConfig {
            get {
                return ResourceManager.GetString("cDefaultDoorConfig", resourceCulture);
            }
        }
        
        internal static string cDefaultOpeningConfig {
            get {
                return ResourceManager.GetString("cDefaultOpeningConfig", resourceCulture);
            }
        }
        
        internal static string cDefaultWindowConfig {
            get {
                return ResourceManager.GetString("cDefaultWindowConfig", resourceCulture);
            }
        }
        
        internal static string cDeleteBrace {
            get {
                return ResourceManager.GetString("cDeleteBrace", resourceCulture);
            }
        }
        
        internal static string cDeleteBraceGroup {
            get {
                return ResourceManager.GetString("cDeleteBraceGroup", resourceCulture);
            }
        }
        
        internal static string cDeleteBraceGroupTooltip {
            get {
                return ResourceManager.GetString("cDeleteBraceGroupTooltip", resourceCulture);
            }
        }
        
        internal static string cDeleteBraceTooltip {
            get {
                return ResourceManager.GetString("cDeleteBraceTooltip", resourceCulture);
            }
        }
        
        internal static string cDeleteCopiedElements {
            get {
                return ResourceManager.GetString("cDeleteCopiedElements", resourceCulture);
            }
        }
        
        internal static string cDeleteCopiedElementsTooltip {
            get {
                return ResourceManager.GetString("cDeleteCopiedElementsTooltip", resourceCulture);
            }
        }
        
        internal static string cDeleteDetails {
            get {
                return ResourceManager.GetString("cDeleteDetails", resourceCulture);
            }
        }
        
        internal static string cDeleteDetailsOnVerticalFace {
            get {
                return ResourceManager.GetString("cDeleteDetailsOnVerticalFace", resourceCulture);
            }
        }
        
        internal static string cDeleteDetailsOnVerticalFaceRibbon {
            get {
                return ResourceManager.GetString("cDeleteDetailsOnVerticalFaceRibbon", resourceCulture);
            }
        }
        
        internal static string cDeleteDetailsOnVerticalFaceTooltip {
            get {
                return ResourceManager.GetString("cDeleteDetailsOnVerticalFaceTooltip", resourceCulture);
            }
        }
        
        internal static string cDeleteDetailsTooltip {
            get {
                return ResourceManager.GetString("cDeleteDetailsTooltip", resourceCulture);
            }
        }
        
        internal static string cDeleteElements {
            get {
                return ResourceManager.GetString("cDeleteElements", resourceCulture);
            }
        }
        
        internal static string cDeleteElementsTooltip {
            get {
                return ResourceManager.GetString("cDeleteElementsTooltip", resourceCulture);
            }
        }
        
        internal static string cDeleteExternalElementsAssHorAdditional {
            get {
                return ResourceManager.GetString("cDeleteExternalElementsAssHorAdditional", resourceCulture);
            }
        }
        
        internal static string cDeleteFrame {
            get {
                return ResourceManager.GetString("cDeleteFrame", resourceCulture);
            }
        }
        
        internal static string cDeleteFrameDetails {
            get {
                return ResourceManager.GetString("cDeleteFrameDetails", resourceCulture);
            }
        }
        
        internal static string cDeleteFrameDetailsTooltip {
            get {
                return ResourceManager.GetString("cDeleteFrameDetailsTooltip", resourceCulture);
            }
        }
        
        internal static string cDeleteFramesInGroups {
            get {
                return ResourceManager.GetString("cDeleteFramesInGroups", resourceCulture);
            }
        }
        
        internal static string cDeleteFramesInGroupsTooltip {
            get {
                return ResourceManager.GetString("cDeleteFramesInGroupsTooltip", resourceCulture);
            }
        }
        
        internal static string cDeleteFrameTooltip {
            get {
                return ResourceManager.GetString("cDeleteFrameTooltip", resourceCulture);
            }
        }
        
        internal static string cDeleteIdentical {
            get {
                return ResourceManager.GetString("cDeleteIdentical", resourceCulture);
            }
        }
        
        internal static string cDeleteIdenticalTooltip {
            get {
                return ResourceManager.GetString("cDeleteIdenticalTooltip", resourceCulture);
            }
        }
        
        internal static string cDeletePlates {
            get {
                return ResourceManager.GetString("cDeletePlates", resourceCulture);
            }
        }
        
        internal static string cDeletePlatesTooltip {
            get {
                return ResourceManager.GetString("cDeletePlatesTooltip", resourceCulture);
            }
        }
        
        internal static string cDeleteStuds {
            get {
                return ResourceManager.GetString("cDeleteStuds", resourceCulture);
            }
        }
        
        internal static string cDeleteStudsTooltip {
            get {
                return ResourceManager.GetString("cDeleteStudsTooltip", resourceCulture);
            }
        }
        
        internal static string cDeleteTopBottomPlateSplits {
            get {
                return ResourceManager.GetString("cDeleteTopBottomPlateSplits", resourceCulture);
            }
        }
        
        internal static string cDeleteTopBottomPlateSplitsTooltip {
            get {
                return ResourceManager.GetString("cDeleteTopBottomPlateSplitsTooltip", resourceCulture);
            }
        }
        
        internal static string cDetailConfiguration {
            get {
                return ResourceManager.GetString("cDetailConfiguration", resourceCulture);
            }
        }
        
        internal static string cDetailConfigurationRibbon {
            get {
                return ResourceManager.GetString("cDetailConfigurationRibbon", resourceCulture);
            }
        }
        
        internal static string cDetailConfigurationTooltip {
            get {
                return ResourceManager.GetString("cDetailConfigurationTooltip", resourceCulture);
            }
        }
        
        internal static string cDisAllignCripplesWithStuds {
            get {
                return ResourceManager.GetString("cDisAllignCripplesWithStuds", resourceCulture);
            }
        }
        
        internal static string cDisAllignCripplesWithStudsTooltip {
            get {
                return ResourceManager.GetString("cDisAllignCripplesWithStudsTooltip", resourceCulture);
            }
        }
        
        internal static string cDisasembleIdentical {
            get {
                return ResourceManager.GetString("cDisasembleIdentical", resourceCulture);
            }
        }
        
        internal static string cDisasembleIdenticalTooltip {
            get {
                return ResourceManager.GetString("cDisasembleIdenticalTooltip", resourceCulture);
            }
        }
        
        internal static string cDisassembleAssembly {
            get {
                return ResourceManager.GetString("cDisassembleAssembly", resourceCulture);
            }
        }
        
        internal static string cDisassembleAssemblyTooltip {
            get {
                return ResourceManager.GetString("cDisassembleAssemblyTooltip", resourceCulture);
            }
        }
        
        internal static string cEditElements {
            get {
                return ResourceManager.GetString("cEditElements", resourceCulture);
            }
        }
        
        internal static string cEditElementsTooltip {
            get {
                return ResourceManager.GetString("cEditElementsTooltip", resourceCulture);
            }
        }
        
        internal static string cEHelp {
            get {
                return ResourceManager.GetString("cEHelp", resourceCulture);
            }
        }
        
        internal static string cEHelpTooltip {
            get {
                return ResourceManager.GetString("cEHelpTooltip", resourceCulture);
            }
        }
        
        internal static string cElementNumberingSetup {
            get {
                return ResourceManager.GetString("cElementNumberingSetup", resourceCulture);
            }
        }
        
        internal static string cElementNumberingSetupTooltip {
            get {
                return ResourceManager.GetString("cElementNumberingSetupTooltip", resourceCulture);
            }
        }
        
        internal static string cElementsByFilter {
            get {
                return ResourceManager.GetString("cElementsByFilter", resourceCulture);
            }
        }
        
        internal static string cElementsInAllFrames {
            get {
                return ResourceManager.GetString("cElementsInAllFrames", resourceCulture);
            }
        }
        
        internal static string cElementsInFrame {
            get {
                return ResourceManager.GetString("cElementsInFrame", resourceCulture);
            }
        }
        
        internal static string cElementsInFramesByLevel {
            get {
                return ResourceManager.GetString("cElementsInFramesByLevel", resourceCulture);
            }
        }
        
        internal static string cFindFrameHostMirrors {
            get {
                return ResourceManager.GetString("cFindFrameHostMirrors", resourceCulture);
            }
        }
        
        internal static string cFindFrameHostMirrorsTooltip {
            get {
                return ResourceManager.GetString("cFindFrameHostMirrorsTooltip", resourceCulture);
            }
        }
        
        internal static string cFindOriginalFrameGroup {
            get {
                return ResourceManager.GetString("cFindOriginalFrameGroup", resourceCulture);
            }
        }
        
        internal static string cFindOriginalFrameGroupTooltip {
            get {
                return ResourceManager.GetString("cFindOriginalFrameGroupTooltip", resourceCulture);
            }
        }
        
        internal static string cFindSimilarHostInstances {
            get {
                return ResourceManager.GetString("cFindSimilarHostInstances", resourceCulture);
            }
        }
        
        internal static string cFindSimilarHostInstancesTooltip {
            get {
                return ResourceManager.GetString("cFindSimilarHostInstancesTooltip", resourceCulture);
            }
        }
        
        internal static string cFlipStuds {
            get {
                return ResourceManager.GetString("cFlipStuds", resourceCulture);
            }
        }
        
        internal static string cFlipStudsTooltip {
            get {
                return ResourceManager.GetString("cFlipStudsTooltip", resourceCulture);
            }
        }
        
        internal static string cFrameAllAditionalLayers {
            get {
                return ResourceManager.GetString("cFrameAllAditionalLayers", resourceCulture);
            }
        }
        
        internal static string cFrameAllAditionalLayersTooltip {
            get {
                return ResourceManager.GetString("cFrameAllAditionalLayersTooltip", resourceCulture);
            }
        }
        
        internal static string cFrameByLines {
            get {
                return ResourceManager.GetString("cFrameByLines", resourceCulture);
            }
        }
        
        internal static string cFrameFloors {
            get {
                return ResourceManager.GetString("cFrameFloors", resourceCulture);
            }
        }
        
        internal static string cFrameHostNumbering {
            get {
                return ResourceManager.GetString("cFrameHostNumbering", resourceCulture);
            }
        }
        
        internal static string cFrameHostNumberingTooltip {
            get {
                return ResourceManager.GetString("cFrameHostNumberingTooltip", resourceCulture);
            }
        }
        
        internal static string cFrameModules {
            get {
                return ResourceManager.GetString("cFrameModules", resourceCulture);
            }
        }
        
        internal static string cFrameNailerLayers {
            get {
                return ResourceManager.GetString("cFrameNailerLayers", resourceCulture);
            }
        }
        
        internal static string cFrameNailerLayersTooltip {
            get {
                return ResourceManager.GetString("cFrameNailerLayersTooltip", resourceCulture);
            }
        }

        internal static string cFrameSidingLayers {
            get {
                return ResourceManager.GetString("cFrameSidingLayers", resourceCulture);
            }
        }
        
        internal static string cFrameSidingLayersTooltip {
            get {
                return ResourceManager.GetString("cFrameSidingLayersTooltip", resourceCulture);
            }
        }
        
        internal static string cFrameSimilar {
            get {
                return ResourceManager.GetString("cFrameSimilar", resourceCulture);
            }
        }
        
        internal static string cFrameSimilarTooltip {
            get {
                return ResourceManager.GetString("cFrameSimilarTooltip", resourceCulture);
            }
        }
        
        internal static string cFrameWall {
            get {
                return ResourceManager.GetString("cFrameWall", resourceCulture);
            }
        }
        
        internal static string cFrameWallEnds {
            get {
                return ResourceManager.GetString("cFrameWallEnds", resourceCulture);
            }
        }
        
        internal static string cFrameWallEndsRibbon {
            get {
                return ResourceManager.GetString("cFrameWallEndsRibbon", resourceCulture);
            }
        }
        
        internal static string cFrameWallEndsTooltip {
            get {
                return ResourceManager.GetString("cFrameWallEndsTooltip", resourceCulture);
            }
        }
        
        internal static string cFrameWallProfile {
            get {
                return ResourceManager.GetString("cFrameWallProfile", resourceCulture);
            }
        }
        
        internal static string cFramingConfiguration {
            get {
                return ResourceManager.GetString("cFramingConfiguration", resourceCulture);
            }
        }
        
        internal static string cFramingConfigurationTooltip {
            get {
                return ResourceManager.GetString("cFramingConfigurationTooltip", resourceCulture);
            }
        }
        
        internal static string cInsertRidgeStud {
            get {
                return ResourceManager.GetString("cInsertRidgeStud", resourceCulture);
            }
        }
        
        internal static string cInverseCuts {
            get {
                return ResourceManager.GetString("cInverseCuts", resourceCulture);
            }
        }
        
        internal static string cInverseCutsTooltip {
            get {
                return ResourceManager.GetString("cInverseCutsTooltip", resourceCulture);
            }
        }
        
        internal static string cJoinOpenings {
            get {
                return ResourceManager.GetString("cJoinOpenings", resourceCulture);
            }
        }
        
        internal static string cLoadAnnotationSymbols {
            get {
                return ResourceManager.GetString("cLoadAnnotationSymbols", resourceCulture);
            }
        }
        
        internal static string cLoadAnnotationSymbolsTooltip {
            get {
                return ResourceManager.GetString("cLoadAnnotationSymbolsTooltip", resourceCulture);
            }
        }
        
        internal static string cLoadAnnotationSymbolsTooltipLongOld {
            get {
                return ResourceManager.GetString("cLoadAnnotationSymbolsTooltipLongOld", resourceCulture);
            }
        }
        
        internal static string cLoadFamiliesAndSchedules {
            get {
                return ResourceManager.GetString("cLoadFamiliesAndSchedules", resourceCulture);
            }
        }
        
        internal static string cLoadFamiliesAndSchedulesTooltip {
            get {
                return ResourceManager.GetString("cLoadFamiliesAndSchedulesTooltip", resourceCulture);
            }
        }
        
        internal static string cMarkAllFramesByNumberingSetup {
            get {
                return ResourceManager.GetString("cMarkAllFramesByNumberingSetup", resourceCulture);
            }
        }
        
        internal static string cMarkAllFramesByNumberingSetupRibbon {
            get {
                return ResourceManager.GetString("cMarkAllFramesByNumberingSetupRibbon", resourceCulture);
            }
        }
        
        internal static string cMarkAllFramesByNumberingSetupTooltip {
            get {
                return ResourceManager.GetString("cMarkAllFramesByNumberingSetupTooltip", resourceCulture);
            }
        }
        
        internal static string cModify {
            get {
                return ResourceManager.GetString("cModify", resourceCulture);
            }
        }
        
        internal static string cModifyAdditionalElement {
            get {
                return ResourceManager.GetString("cModifyAdditionalElement", resourceCulture);
            }
        }
        
        internal static string cModifyAdditionalSupportStud {
            get {
                return ResourceManager.GetString("cModifyAdditionalSupportStud", resourceCulture);
            }
        }
        
        internal static string cModifyBrace {
            get {
                return ResourceManager.GetString("cModifyBrace", resourceCulture);
            }
        }
        
        internal static string cModifyBraceGroup {
            get {
                return ResourceManager.GetString("cModifyBraceGroup", resourceCulture);
            }
        }
        
        internal static string cModifyBraceGroupTooltip {
            get {
                return ResourceManager.GetString("cModifyBraceGroupTooltip", resourceCulture);
            }
        }
        
        internal static string cModifyBraceTooltip {
            get {
                return ResourceManager.GetString("cModifyBraceTooltip", resourceCulture);
            }
        }
        
        internal static string cModifyCeilings {
            get {
                return ResourceManager.GetString("cModifyCeilings", resourceCulture);
            }
        }
        
        internal static string cModifyCeilingsTooltip {
            get {
                return ResourceManager.GetString("cModifyCeilingsTooltip", resourceCulture);
            }
        }
        
        internal static string cModifyDetails {
            get {
                return ResourceManager.GetString("cModifyDetails", resourceCulture);
            }
        }
        
        internal static string cModifyDetailsTooltip {
            get {
                return ResourceManager.GetString("cModifyDetailsTooltip", resourceCulture);
            }
        }
        
        internal static string cModifyFrame {
            get {
                return ResourceManager.GetString("cModifyFrame", resourceCulture);
            }
        }
        
        internal static string cModifyFrameTooltip {
            get {
                return ResourceManager.GetString("cModifyFrameTooltip", resourceCulture);
            }
        }
        
        internal static string cModifyJoinedOpening {
            get {
                return ResourceManager.GetString("cModifyJoinedOpening", resourceCulture);
            }
        }
        
        internal static string cModifyJoinedOpeningTooltip {
            get {
                return ResourceManager.GetString("cModifyJoinedOpeningTooltip", resourceCulture);
            }
        }
        
        internal static string cModifyMultiOpening {
            get {
                return ResourceManager.GetString("cModifyMultiOpening", resourceCulture);
            }
        }
        
        internal static string cModifyMultiOpeningTooltip {
            get {
                return ResourceManager.GetString("cModifyMultiOpeningTooltip", resourceCulture);
            }
        }
        
        internal static string cModifyOneOpeningOfJoinedOpening {
            get {
                return ResourceManager.GetString("cModifyOneOpeningOfJoinedOpening", resourceCulture);
            }
        }
        
        internal static string cModifyOneOpeningOfJoinedOpeningTooltip {
            get {
                return ResourceManager.GetString("cModifyOneOpeningOfJoinedOpeningTooltip", resourceCulture);
            }
        }
        
        internal static string cModifyPartSplit {
            get {
                return ResourceManager.GetString("cModifyPartSplit", resourceCulture);
            }
        }
        
        internal static string cModifyPartSplitTooltip {
            get {
                return ResourceManager.GetString("cModifyPartSplitTooltip", resourceCulture);
            }
        }

        internal static string cModifySheathing {
            get {
                return ResourceManager.GetString("cModifySheathing", resourceCulture);
            }
        }
        
        internal static string cModifySheathingTooltip {
            get {
                return ResourceManager.GetString("cModifySheathingTooltip", resourceCulture);
            }
        }
        
        internal static string cModifySingleJoinedOpeningJoin {
            get {
                return ResourceManager.GetString("cModifySingleJoinedOpeningJoin", resourceCulture);
            }
        }
        
        internal static string cModifySingleJoinedOpeningJoinTooltip {
            get {
                return ResourceManager.GetString("cModifySingleJoinedOpeningJoinTooltip", resourceCulture);
            }
        }

        internal static string cModifyStructuralConnections {
            get {
                return ResourceManager.GetString("cModifyStructuralConnections", resourceCulture);
            }
        }
        
        internal static string cModifyStructuralConnectionsTooltip {
            get {
                return ResourceManager.GetString("cModifyStructuralConnectionsTooltip", resourceCulture);
            }
        }
        
        internal static string cModifyStructuralFramings {
            get {
                return ResourceManager.GetString("cModifyStructuralFramings", resourceCulture);
            }
        }
        
        internal static string cModifyStructuralFramingsTooltip {
            get {
                return ResourceManager.GetString("cModifyStructuralFramingsTooltip", resourceCulture);
            }
        }
        
        internal static string cModifyTooltip {
            get {
                return ResourceManager.GetString("cModifyTooltip", resourceCulture);
            }
        }
        
        internal static string cModifyVerAdditionalElement {
            get {
                return ResourceManager.GetString("cModifyVerAdditionalElement", resourceCulture);
            }
        }
        
        internal static string cMoveStuds {
            get {
                return ResourceManager.GetString("cMoveStuds", resourceCulture);
            }
        }
        
        internal static string cMoveStudsTooltip {
            get {
                return ResourceManager.GetString("cMoveStudsTooltip", resourceCulture);
            }
        }
        
        internal static string cNonSheathingPartConfigurationForm {
            get {
                return ResourceManager.GetString("cNonSheathingPartConfigurationForm", resourceCulture);
            }
        }
        
        internal static string cNonSheathingPartConfigurationFormTooltip {
            get {
                return ResourceManager.GetString("cNonSheathingPartConfigurationFormTooltip", resourceCulture);
            }
        }
        
        internal static string cNumberFrameElements {
            get {
                return ResourceManager.GetString("cNumberFrameElements", resourceCulture);
            }
        }
        
        internal static string cOpenDimensioningPlane {
            get {
                return ResourceManager.GetString("cOpenDimensioningPlane", resourceCulture);
            }
        }
        
        internal static string cOpenLibrary {
            get {
                return ResourceManager.GetString("cOpenLibrary", resourceCulture);
            }
        }
        
        internal static string cPartConfigurationForm {
            get {
                return ResourceManager.GetString("cPartConfigurationForm", resourceCulture);
            }
        }
        
        internal static string cPartConfigurationFormTooltip {
            get {
                return ResourceManager.GetString("cPartConfigurationFormTooltip", resourceCulture);
            }
        }
        
        internal static string cPartNumbering {
            get {
                return ResourceManager.GetString("cPartNumbering", resourceCulture);
            }
        }
        
        internal static string cPartNumberingTooltip {
            get {
                return ResourceManager.GetString("cPartNumberingTooltip", resourceCulture);
            }
        }
        
        internal static string cPartsByLayer {
            get {
                return ResourceManager.GetString("cPartsByLayer", resourceCulture);
            }
        }
        
        internal static string cPartsByLayerInLevel {
            get {
                return ResourceManager.GetString("cPartsByLayerInLevel", resourceCulture);
            }
        }
        
        internal static string cPartsByLayerInProject {
            get {
                return ResourceManager.GetString("cPartsByLayerInProject", resourceCulture);
            }
        }
        
        internal static string cPromptToDeleteStudSplit {
            get {
                return ResourceManager.GetString("cPromptToDeleteStudSplit", resourceCulture);
            }
        }
        
        internal static string cPromptToDeleteStudSplitTooltip {
            get {
                return ResourceManager.GetString("cPromptToDeleteStudSplitTooltip", resourceCulture);
            }
        }
        
        internal static string cPromtToSplitStud {
            get {
                return ResourceManager.GetString("cPromtToSplitStud", resourceCulture);
            }
        }
        
        internal static string cPromtToSplitStudTooltip {
            get {
                return ResourceManager.GetString("cPromtToSplitStudTooltip", resourceCulture);
            }
        }
        
        internal static string cPurgeFreeDetailViews {
            get {
                return ResourceManager.GetString("cPurgeFreeDetailViews", resourceCulture);
            }
        }
        
        internal static string cPurgeFreeDetailViewsTooltip {
            get {
                return ResourceManager.GetString("cPurgeFreeDetailViewsTooltip", resourceCulture);
            }
        }
        
        internal static string cRemoveExternalElementsAssHorAdditional {
            get {
                return ResourceManager.GetString("cRemoveExternalElementsAssHorAdditional", resourceCulture);
            }
        }
        
        internal static string cRemoveExternalElementsAssHorAdditionalTooltip {
            get {
                return ResourceManager.GetString("cRemoveExternalElementsAssHorAdditionalTooltip", resourceCulture);
            }
        }
        
        internal static string cRemoveExternalFreeFrameElement {
            get {
                return ResourceManager.GetString("cRemoveExternalFreeFrameElement", resourceCulture);
            }
        }
        
        internal static string cRemoveExternalFreeFrameElementTooltip {
            get {
                return ResourceManager.GetString("cRemoveExternalFreeFrameElementTooltip", resourceCulture);
            }
        }
        
        internal static string cRemoveFromFramesGroup {
            get {
                return ResourceManager.GetString("cRemoveFromFramesGroup", resourceCulture);
            }
        }
        
        internal static string cRemoveFromFramesGroupTooltip {
            get {
                return ResourceManager.GetString("cRemoveFromFramesGroupTooltip", resourceCulture);
            }
        }
        
        internal static string cResetAllParts {
            get {
                return ResourceManager.GetString("cResetAllParts", resourceCulture);
            }
        }
        
        internal static string cResetAllPartsTooltip {
            get {
                return ResourceManager.GetString("cResetAllPartsTooltip", resourceCulture);
            }
        }
        
        internal static string cResetParts {
            get {
                return ResourceManager.GetString("cResetParts", resourceCulture);
            }
        }
        
        internal static string cResetPartsNotPredefinedToBeFramed {
            get {
                return ResourceManager.GetString("cResetPartsNotPredefinedToBeFramed", resourceCulture);
            }
        }
        
        internal static string cResetPartsNotPredefinedToBeFramedTooltip {
            get {
                return ResourceManager.GetString("cResetPartsNotPredefinedToBeFramedTooltip", resourceCulture);
            }
        }
        
        internal static string cResetPartsTooltip {
            get {
                return ResourceManager.GetString("cResetPartsTooltip", resourceCulture);
            }
        }
        
        internal static string cRestoreDeletedElements {
            get {
                return ResourceManager.GetString("cRestoreDeletedElements", resourceCulture);
            }
        }
        
        internal static string cRestoreDeletedElementsTooltip {
            get {
                return ResourceManager.GetString("cRestoreDeletedElementsTooltip", resourceCulture);
            }
        }

        internal static string cRestoreDeletePlates {
            get {
                return ResourceManager.GetString("cRestoreDeletePlates", resourceCulture);
            }
        }
        
        internal static string cRestoreDeletePlatesTooltip {
            get {
                return ResourceManager.GetString("cRestoreDeletePlatesTooltip", resourceCulture);
            }
        }
        
        internal static string cRestoreDeleteStuds {
            get {
                return ResourceManager.GetString("cRestoreDeleteStuds", resourceCulture);
            }
        }
        
        internal static string cRestoreDeleteStudsTooltip {
            get {
                return ResourceManager.GetString("cRestoreDeleteStudsTooltip", resourceCulture);
            }
        }
        
        internal static string cRestoreMovedStuds {
            get {
                return ResourceManager.GetString("cRestoreMovedStuds", resourceCulture);
            }
        }
        
        internal static string cRestoreMovedStudsTooltip {
            get {
                return ResourceManager.GetString("cRestoreMovedStudsTooltip", resourceCulture);
            }
        }
        
        internal static string cReverseOpeningFrameEndIntersectionResolveType {
            get {
                return ResourceManager.GetString("cReverseOpeningFrameEndIntersectionResolveType", resourceCulture);
            }
        }
        
        internal static string cReverseOpeningFrameEndIntersectionResolveTypeTooltip {
            get {
                return ResourceManager.GetString("cReverseOpeningFrameEndIntersectionResolveTypeTooltip", resourceCulture);
            }
        }
        
        internal static string cRevitTemplateFilePathConfiguration {
            get {
                return ResourceManager.GetString("cRevitTemplateFilePathConfiguration", resourceCulture);
            }
        }
        
        internal static string cRevitTemplateFilePathConfigurationTooltip {
            get {
                return ResourceManager.GetString("cRevitTemplateFilePathConfigurationTooltip", resourceCulture);
            }
        }
        
        internal static string cRevitTemplateFilePathConfigurationTooltipLongOld {
            get {
                return ResourceManager.GetString("cRevitTemplateFilePathConfigurationTooltipLongOld", resourceCulture);
            }
        }
        
        internal static string cSaveFramingAsConfiguration {
            get {
                return ResourceManager.GetString("cSaveFramingAsConfiguration", resourceCulture);
            }
        }
        
        internal static string cSaveFramingAsConfigurationTooltip {
            get {
                return ResourceManager.GetString("cSaveFramingAsConfigurationTooltip", resourceCulture);
            }
        }
        
        internal static string cSelectAll {
            get {
                return ResourceManager.GetString("cSelectAll", resourceCulture);
            }
        }
        
        internal static string cSelectAllElementsInAllFrames {
            get {
                return ResourceManager.GetString("cSelectAllElementsInAllFrames", resourceCulture);
            }
        }
        
        internal static string cSelectAllTooltip {
            get {
                return ResourceManager.GetString("cSelectAllTooltip", resourceCulture);
            }
        }
        
        internal static string cSelectAssembliesByLayer {
            get {
                return ResourceManager.GetString("cSelectAssembliesByLayer", resourceCulture);
            }
        }
        
        internal static string cSelectAssembliesByLayerTooltip {
            get {
                return ResourceManager.GetString("cSelectAssembliesByLayerTooltip", resourceCulture);
            }
        }
        
        internal static string cSelectElementsByFilter {
            get {
                return ResourceManager.GetString("cSelectElementsByFilter", resourceCulture);
            }
        }
        
        internal static string cSelectElementsByFilterTooltip {
            get {
                return ResourceManager.GetString("cSelectElementsByFilterTooltip", resourceCulture);
            }
        }
        
        internal static string cSelectElementsInAllFrames {
            get {
                return ResourceManager.GetString("cSelectElementsInAllFrames", resourceCulture);
            }
        }
        
        internal static string cSelectElementsInAllFramesTooltip {
            get {
                return ResourceManager.GetString("cSelectElementsInAllFramesTooltip", resourceCulture);
            }
        }
        
        internal static string cSelectElementsInFrame {
            get {
                return ResourceManager.GetString("cSelectElementsInFrame", resourceCulture);
            }
        }
        
        internal static string cSelectElementsInFramesByLevel {
            get {
                return ResourceManager.GetString("cSelectElementsInFramesByLevel", resourceCulture);
            }
        }

        internal static string cSelectElementsInFramesByLevelTooltip {
            get {
                return ResourceManager.GetString("cSelectElementsInFramesByLevelTooltip", resourceCulture);
            }
        }
        
        internal static string cSelectElementsInFrameTooltip {
            get {
                return ResourceManager.GetString("cSelectElementsInFrameTooltip", resourceCulture);
            }
        }
        
        internal static string cSelectFrameHostsInLevel {
            get {
                return ResourceManager.GetString("cSelectFrameHostsInLevel", resourceCulture);
            }
        }
        
        internal static string cSelectFrameModules {
            get {
                return ResourceManager.GetString("cSelectFrameModules", resourceCulture);
            }
        }
        
        internal static string cSelectFrameModulesTooltip {
            get {
                return ResourceManager.GetString("cSelectFrameModulesTooltip", resourceCulture);
            }
        }
        
        internal static string cSelectHostsInModelGroup {
            get {
                return ResourceManager.GetString("cSelectHostsInModelGroup", resourceCulture);
            }
        }
        
        internal static string cSelectHostsInModelGroupTooltip {
            get {
                return ResourceManager.GetString("cSelectHostsInModelGroupTooltip", resourceCulture);
            }
        }
        
        internal static string cSelectIdenticalPartsByLayer {
            get {
                return ResourceManager.GetString("cSelectIdenticalPartsByLayer", resourceCulture);
            }
        }
        
        internal static string cSelectIdenticalPartsByLayerInLevel {
            get {
                return ResourceManager.GetString("cSelectIdenticalPartsByLayerInLevel", resourceCulture);
            }
        }
        
        internal static string cSelectIdenticalPartsByLayerInProject {
            get {
                return ResourceManager.GetString("cSelectIdenticalPartsByLayerInProject", resourceCulture);
            }
        }
        
        internal static string cSelectPartsByLayer {
            get {
                return ResourceManager.GetString("cSelectPartsByLayer", resourceCulture);
            }
        }
        
        internal static string cSelectPartsByLayerInLevel {
            get {
                return ResourceManager.GetString("cSelectPartsByLayerInLevel", resourceCulture);
            }
        }
        
        internal static string cSelectPartsByLayerInLevelTooltip {
            get {
                return ResourceManager.GetString("cSelectPartsByLayerInLevelTooltip", resourceCulture);
            }
        }
        
        internal static string cSelectPartsByLayerInProject {
            get {
                return ResourceManager.GetString("cSelectPartsByLayerInProject", resourceCulture);
            }
        }
        
        internal static string cSelectPartsByLayerInProjectTooltip {
            get {
                return ResourceManager.GetString("cSelectPartsByLayerInProjectTooltip", resourceCulture);
            }
        }
        
        internal static string cSelectPartsByLayerTooltip {
            get {
                return ResourceManager.GetString("cSelectPartsByLayerTooltip", resourceCulture);
            }
        }
        
        internal static string cSelectSameFramesInLevel {
            get {
                return ResourceManager.GetString("cSelectSameFramesInLevel", resourceCulture);
            }
        }
        
        internal static string cSettings {
            get {
                return ResourceManager.GetString("cSettings", resourceCulture);
            }
        }
        
        internal static string cSettingsTooltip {
            get {
                return ResourceManager.GetString("cSettingsTooltip", resourceCulture);
            }
        }
        
        internal static string cShowAdditionalElementsFloatingMenu {
            get {
                return ResourceManager.GetString("cShowAdditionalElementsFloatingMenu", resourceCulture);
            }
        }
        
        internal static string cShowAdditionalElementsFloatingMenuRibbon {
            get {
                return ResourceManager.GetString("cShowAdditionalElementsFloatingMenuRibbon", resourceCulture);
            }
        }
        
        internal static string cShowAdditionalElementsFloatingMenuTooltip {
            get {
                return ResourceManager.GetString("cShowAdditionalElementsFloatingMenuTooltip", resourceCulture);
            }
        }

        internal static string cShowAlignElementsFloatingMenu {
            get {
                return ResourceManager.GetString("cShowAlignElementsFloatingMenu", resourceCulture);
            }
        }
        
        internal static string cShowAlignElementsFloatingMenuTooltip {
            get {
                return ResourceManager.GetString("cShowAlignElementsFloatingMenuTooltip", resourceCulture);
            }
        }
        
        internal static string cShowAssemblies {
            get {
                return ResourceManager.GetString("cShowAssemblies", resourceCulture);
            }
        }
        
        internal static string cShowAssembliesTooltip {
            get {
                return ResourceManager.GetString("cShowAssembliesTooltip", resourceCulture);
            }
        }
        
        internal static string cShowBraceElementsFloatingMenu {
            get {
                return ResourceManager.GetString("cShowBraceElementsFloatingMenu", resourceCulture);
            }
        }
        
        internal static string cShowBraceElementsFloatingMenuRibbon {
            get {
                return ResourceManager.GetString("cShowBraceElementsFloatingMenuRibbon", resourceCulture);
            }
        }

        internal static string cShowBraceElementsFloatingMenuTooltip {
            get {
                return ResourceManager.GetString("cShowBraceElementsFloatingMenuTooltip", resourceCulture);
            }
        }
        
        internal static string cShowCutDeleteMoveElementsFloatingMenu {
            get {
                return ResourceManager.GetString("cShowCutDeleteMoveElementsFloatingMenu", resourceCulture);
            }
        }
        
        internal static string cShowCutDeleteMoveElementsFloatingMenuTooltip {
            get {
                return ResourceManager.GetString("cShowCutDeleteMoveElementsFloatingMenuTooltip", resourceCulture);
            }
        }

        internal static string cShowDetailsFloatingMenu {
            get {
                return ResourceManager.GetString("cShowDetailsFloatingMenu", resourceCulture);
            }
        }
        
        internal static string cShowDetailsFloatingMenuRibbon {
            get {
                return ResourceManager.GetString("cShowDetailsFloatingMenuRibbon", resourceCulture);
            }
        }
        
        internal static string cShowDetailsFloatingMenuTooltip {
            get {
                return ResourceManager.GetString("cShowDetailsFloatingMenuTooltip", resourceCulture);
            }
        }
        
        internal static string cShowMirrorGroupMenu {
            get {
                return ResourceManager.GetString("cShowMirrorGroupMenu", resourceCulture);
            }
        }
        
        internal static string cShowMirrorGroupMenuTooltip {
            get {
                return ResourceManager.GetString("cShowMirrorGroupMenuTooltip", resourceCulture);
            }
        }
        
        internal static string cShowPartAssemblyFloatingMenu {
            get {
                return ResourceManager.GetString("cShowPartAssemblyFloatingMenu", resourceCulture);
            }
        }
        
        internal static string cShowPartAssemblyFloatingMenuTooltip {
            get {
                return ResourceManager.GetString("cShowPartAssemblyFloatingMenuTooltip", resourceCulture);
            }
        }
        
        internal static string cShowSelect_ {
            get {
                return ResourceManager.GetString("cShowSelect:", resourceCulture);
            }
        }
        
        internal static string cShowSelectElementsFloatingMenu {
            get {
                return ResourceManager.GetString("cShowSelectElementsFloatingMenu", resourceCulture);
            }
        }
        
        internal static string cShowSelectElementsFloatingMenuTooltip {
            get {
                return ResourceManager.GetString("cShowSelectElementsFloatingMenuTooltip", resourceCulture);
            }
        }
        
        internal static string cShowSplitElementsFloatingMenu {
            get {
                return ResourceManager.GetString("cShowSplitElementsFloatingMenu", resourceCulture);
            }
        }
        
        internal static string cShowSplitElementsFloatingMenuTooltip {
            get {
                return ResourceManager.GetString("cShowSplitElementsFloatingMenuTooltip", resourceCulture);
            }
        }
        
        internal static string cSmartTaggingConfiguration {
            get {
                return ResourceManager.GetString("cSmartTaggingConfiguration", resourceCulture);
            }
        }
        
        internal static string cSmartTaggingConfigurationTooltip {
            get {
                return ResourceManager.GetString("cSmartTaggingConfigurationTooltip", resourceCulture);
            }
        }
        
        internal static string cSortAssemblyElements {
            get {
                return ResourceManager.GetString("cSortAssemblyElements", resourceCulture);
            }
        }
        
        internal static string cSortAssemblyElementsById {
            get {
                return ResourceManager.GetString("cSortAssemblyElementsById", resourceCulture);
            }
        }
        
        internal static string cSortAssemblyElementsByIdTooltip {
            get {
                return ResourceManager.GetString("cSortAssemblyElementsByIdTooltip", resourceCulture);
            }
        }
        
        internal static string cSortAssemblyElementsByMark {
            get {
                return ResourceManager.GetString("cSortAssemblyElementsByMark", resourceCulture);
            }
        }
        
        internal static string cSortAssemblyElementsByMarkTooltip {
            get {
                return ResourceManager.GetString("cSortAssemblyElementsByMarkTooltip", resourceCulture);
            }
        }
        
        internal static string cSortAssemblyElementsTooltip {
            get {
                return ResourceManager.GetString("cSortAssemblyElementsTooltip", resourceCulture);
            }
        }
        
        internal static string cSortStructuralFramingByAssemblyName {
            get {
                return ResourceManager.GetString("cSortStructuralFramingByAssemblyName", resourceCulture);
            }
        }
        
        internal static string cSplitNogging {
            get {
                return ResourceManager.GetString("cSplitNogging", resourceCulture);
            }
        }
        
        internal static string cSplitNoggingTooltip {
            get {
                return ResourceManager.GetString("cSplitNoggingTooltip", resourceCulture);
            }
        }
        
        internal static string cSplitOnePartOnTheFly {
            get {
                return ResourceManager.GetString("cSplitOnePartOnTheFly", resourceCulture);
            }
        }
        
        internal static string cSplitOnePartOnTheFlyTooltip {
            get {
                return ResourceManager.GetString("cSplitOnePartOnTheFlyTooltip", resourceCulture);
            }
        }
        
        internal static string cSplitParts {
            get {
                return ResourceManager.GetString("cSplitParts", resourceCulture);
            }
        }
        
        internal static string cSplitPartsRibbon {
            get {
                return ResourceManager.GetString("cSplitPartsRibbon", resourceCulture);
            }
        }
        
        internal static string cSplitPartsTooltip {
            get {
                return ResourceManager.GetString("cSplitPartsTooltip", resourceCulture);
            }
        }
        
        internal static string cSplitTopBottomPlate {
            get {
                return ResourceManager.GetString("cSplitTopBottomPlate", resourceCulture);
            }
        }
        
        internal static string cSplitTopBottomPlateTooltip {
            get {
                return ResourceManager.GetString("cSplitTopBottomPlateTooltip", resourceCulture);
            }
        }
        
        internal static string cTooltip {
            get {
                return ResourceManager.GetString("cTooltip", resourceCulture);
            }
        }
        
        internal static string cTransferFloorTypes {
            get {
                return ResourceManager.GetString("cTransferFloorTypes", resourceCulture);
            }
        }
        
        internal static string cTransferFloorTypesTooltip {
            get {
                return ResourceManager.GetString("cTransferFloorTypesTooltip", resourceCulture);
            }
        }
        
        internal static string cTransferProjectStandarts {
            get {
                return ResourceManager.GetString("cTransferProjectStandarts", resourceCulture);
            }
        }
        
        internal static string cTransferProjectStandartsTooltip {
            get {
                return ResourceManager.GetString("cTransferProjectStandartsTooltip", resourceCulture);
            }
        }
        
        internal static string cTransferProjectStandartsTooltipLongOld {
            get {
                return ResourceManager.GetString("cTransferProjectStandartsTooltipLongOld", resourceCulture);
            }
        }
        
        internal static string cTrimmExtendElement {
            get {
                return ResourceManager.GetString("cTrimmExtendElement", resourceCulture);
            }
        }
        
        internal static string cTrimmExtendElementTooltip {
            get {
                return ResourceManager.GetString("cTrimmExtendElementTooltip", resourceCulture);
            }
        }
        
        internal static string cTrimToFace {
            get {
                return ResourceManager.GetString("cTrimToFace", resourceCulture);
            }
        }
        
        internal static string cTrimToFaceTooltip {
            get {
                return ResourceManager.GetString("cTrimToFaceTooltip", resourceCulture);
            }
        }
        
        internal static string cUnCutBeamEnds {
            get {
                return ResourceManager.GetString("cUnCutBeamEnds", resourceCulture);
            }
        }
        
        internal static string cUnCutBeamEndsTooltip {
            get {
                return ResourceManager.GetString("cUnCutBeamEndsTooltip", resourceCulture);
            }
        }
        
        internal static string cUnCutBeams {
            get {
                return ResourceManager.GetString("cUnCutBeams", resourceCulture);
            }
        }
        
        internal static string cUnCutBeamsTooltip {
            get {
                return ResourceManager.GetString("cUnCutBeamsTooltip", resourceCulture);
            }
        }
        
        internal static string cUpdateAssemblies {
            get {
                return ResourceManager.GetString("cUpdateAssemblies", resourceCulture);
            }
        }
        
        internal static string cUpdateAssembliesPartially {
            get {
                return ResourceManager.GetString("cUpdateAssembliesPartially", resourceCulture);
            }
        }
        
        internal static string cUpdateAssembliesPartiallyTooltip {
            get {
                return ResourceManager.GetString("cUpdateAssembliesPartiallyTooltip", resourceCulture);
            }
        }
        
        internal static string cUpdateAssembliesTooltip {
            get {
                return ResourceManager.GetString("cUpdateAssembliesTooltip", resourceCulture);
            }
        }
        
        internal static string cUpdateDetails {
            get {
                return ResourceManager.GetString("cUpdateDetails", resourceCulture);
            }
        }
        
        internal static string cUpdateDetailsTooltip {
            get {
                return ResourceManager.GetString("cUpdateDetailsTooltip", resourceCulture);
            }
        }
        
        internal static string cUpdateFrame {
            get {
                return ResourceManager.GetString("cUpdateFrame", resourceCulture);
            }
        }

        internal static string cUpdateFrameByMaxSpacing {
            get {
                return ResourceManager.GetString("cUpdateFrameByMaxSpacing", resourceCulture);
            }
        }
        
        internal static string cUpdateFrameTooltip {
            get {
                return ResourceManager.GetString("cUpdateFrameTooltip", resourceCulture);
            }
        }

        internal static string cUpdatePartAssembly {
            get {
                return ResourceManager.GetString("cUpdatePartAssembly", resourceCulture);
            }
        }
        
        internal static string cUpdatePartAssemblyTooltip {
            get {
                return ResourceManager.GetString("cUpdatePartAssemblyTooltip", resourceCulture);
            }
        }

        internal static string cUpdatePartParameters {
            get {
                return ResourceManager.GetString("cUpdatePartParameters", resourceCulture);
            }
        }
        
        internal static string cUpdatePartParametersTooltip {
            get {
                return ResourceManager.GetString("cUpdatePartParametersTooltip", resourceCulture);
            }
        }
        
        internal static string cUpdatePartsParameters {
            get {
                return ResourceManager.GetString("cUpdatePartsParameters", resourceCulture);
            }
        }
        
        internal static string cUpdatePartsParametersTooltip {
            get {
                return ResourceManager.GetString("cUpdatePartsParametersTooltip", resourceCulture);
            }
        }
        
        internal static string cUpdateSimilar {
            get {
                return ResourceManager.GetString("cUpdateSimilar", resourceCulture);
            }
        }
        
        internal static string cUpdateSimilarByHostLink {
            get {
                return ResourceManager.GetString("cUpdateSimilarByHostLink", resourceCulture);
            }
        }
        
        internal static string cUpdateSimilarByHostLinkTooltip {
            get {
                return ResourceManager.GetString("cUpdateSimilarByHostLinkTooltip", resourceCulture);
            }
        }
        
        internal static string cUpdateSimilarTooltip {
            get {
                return ResourceManager.GetString("cUpdateSimilarTooltip", resourceCulture);
            }
        }
        
        internal static string cUpdateSipAssembly {
            get {
                return ResourceManager.GetString("cUpdateSipAssembly", resourceCulture);
            }
        }
        
        internal static string cValidateFloors {
            get {
                return ResourceManager.GetString("cValidateFloors", resourceCulture);
            }
        }
        
        internal static string cWallLink {
            get {
                return ResourceManager.GetString("cWallLink", resourceCulture);
            }
        }
        
        internal static string cWallLinkTooltip {
            get {
                return ResourceManager.GetString("cWallLinkTooltip", resourceCulture);
            }
        }
        
        internal static string cWorkshopDrawingConfig {
            get {
                return ResourceManager.GetString("cWorkshopDrawingConfig", resourceCulture);
            }
        }
        
        internal static string cWorkshopDrawingConfigTooltip {
            get {
                return ResourceManager.GetString("cWorkshopDrawingConfigTooltip", resourceCulture);
            }
        }
        
        internal static string cWorkshopDrawings {
            get {
                return ResourceManager.GetString("cWorkshopDrawings", resourceCulture);
            }
        }
        
        internal static string cWPFDefaultOptions {
            get {
                return ResourceManager.GetString("cWPFDefaultOptions", resourceCulture);
            }
        }
        
        internal static string cWritePositionsForCNCMarking {
            get {
                return ResourceManager.GetString("cWritePositionsForCNCMarking", resourceCulture);
            }
        }
        
        internal static string globalCaptionBayCount {
            get {
                return ResourceManager.GetString("globalCaptionBayCount", resourceCulture);
            }
        }
        
        internal static string globalCaptionBottom_Plate_N {
            get {
                return ResourceManager.GetString("globalCaptionBottom_Plate_N", resourceCulture);
            }
        }
        
        internal static string globalCaptionBottomCrippleStudCount {
            get {
                return ResourceManager.GetString("globalCaptionBottomCrippleStudCount", resourceCulture);
            }
        }
        
        internal static string globalCaptionBottomCrippleStudSpacing {
            get {
                return ResourceManager.GetString("globalCaptionBottomCrippleStudSpacing", resourceCulture);
            }
        }
        
        internal static string globalCaptionBottomOffset {
            get {
                return ResourceManager.GetString("globalCaptionBottomOffset", resourceCulture);
            }
        }

        internal static string globalCaptionBottomTrimmerStudCount {
            get {
                return ResourceManager.GetString("globalCaptionBottomTrimmerStudCount", resourceCulture);
            }
        }
        
        internal static string globalCaptionCommonSettings {
            get {
                return ResourceManager.GetString("globalCaptionCommonSettings", resourceCulture);
            }
        }
        
        internal static string globalCaptionCopeBeams {
            get {
                return ResourceManager.GetString("globalCaptionCopeBeams", resourceCulture);
            }
        }
        
        internal static string globalCaptionCopeBeamsDistance {
            get {
                return ResourceManager.GetString("globalCaptionCopeBeamsDistance", resourceCulture);
            }
        }
        
        internal static string globalCaptionCutBeams {
            get {
                return ResourceManager.GetString("globalCaptionCutBeams", resourceCulture);
            }
        }
        
        internal static string globalCaptionCutBottom {
            get {
                return ResourceManager.GetString("globalCaptionCutBottom", resourceCulture);
            }
        }
        
        internal static string globalCaptionDepthByCore {
            get {
                return ResourceManager.GetString("globalCaptionDepthByCore", resourceCulture);
            }
        }

        internal static string globalCaptionDGL1 {
            get {
                return ResourceManager.GetString("globalCaptionDGL1", resourceCulture);
            }
        }
        
        internal static string globalCaptionDGR1 {
            get {
                return ResourceManager.GetString("globalCaptionDGR1", resourceCulture);
            }
        }
        
        internal static string globalCaptionFirstLastNogging {
            get {
                return ResourceManager.GetString("globalCaptionFirstLastNogging", resourceCulture);
            }
        }
        
        internal static string globalCaptionFreeEndConnection {
            get {
                return ResourceManager.GetString("globalCaptionFreeEndConnection", resourceCulture);
            }
        }
        
        internal static string globalCaptionHeigth {
            get {
                return ResourceManager.GetString("globalCaptionHeigth", resourceCulture);
            }
        }
        
        internal static string globalCaptionInsertRidgeStuds {
            get {
                return ResourceManager.GetString("globalCaptionInsertRidgeStuds", resourceCulture);
            }
        }
        
        internal static string globalCaptionKingStudCount {
            get {
                return ResourceManager.GetString("globalCaptionKingStudCount", resourceCulture);
            }
        }
        
        internal static string globalCaptionLengthUnits {
            get {
                return ResourceManager.GetString("globalCaptionLengthUnits", resourceCulture);
            }
        }
        
        internal static string globalCaptionMainType {
            get {
                return ResourceManager.GetString("globalCaptionMainType", resourceCulture);
            }
        }
        
        internal static string globalCaptionMaterial {
            get {
                return ResourceManager.GetString("globalCaptionMaterial", resourceCulture);
            }
        }
        
        internal static string globalCaptionMaterialType {
            get {
                return ResourceManager.GetString("globalCaptionMaterialType", resourceCulture);
            }
        }
        
        internal static string globalCaptionMaximumAngle {
            get {
                return ResourceManager.GetString("globalCaptionMaximumAngle", resourceCulture);
            }
        }
        
        internal static string globalCaptionMinimumAngle {
            get {
                return ResourceManager.GetString("globalCaptionMinimumAngle", resourceCulture);
            }
        }
        
        internal static string globalCaptionRotate180 {
            get {
                return ResourceManager.GetString("globalCaptionRotate180", resourceCulture);
            }
        }
        
        internal static string globalCaptionRotate180Second {
            get {
                return ResourceManager.GetString("globalCaptionRotate180Second", resourceCulture);
            }
        }
        
        internal static string globalCaptionSameStartEndStudOffset {
            get {
                return ResourceManager.GetString("globalCaptionSameStartEndStudOffset", resourceCulture);
            }
        }
        
        internal static string globalCaptionSPLM {
            get {
                return ResourceManager.GetString("globalCaptionSPLM", resourceCulture);
            }
        }
        
        internal static string globalCaptionSPLMFloor {
            get {
                return ResourceManager.GetString("globalCaptionSPLMFloor", resourceCulture);
            }
        }
        
        internal static string globalCaptionTop_Plate_N {
            get {
                return ResourceManager.GetString("globalCaptionTop_Plate_N", resourceCulture);
            }
        }
        
        internal static string globalCaptionTopCrippleStudCount {
            get {
                return ResourceManager.GetString("globalCaptionTopCrippleStudCount", resourceCulture);
            }
        }
        
        internal static string globalCaptionTopCrippleStudSpacing {
            get {
                return ResourceManager.GetString("globalCaptionTopCrippleStudSpacing", resourceCulture);
            }
        }

        internal static string globalCaptionTopOffset {
            get {
                return ResourceManager.GetString("globalCaptionTopOffset", resourceCulture);
            }
        }
        
        internal static string globalCaptionTopTrimmerStudCount {
            get {
                return ResourceManager.GetString("globalCaptionTopTrimmerStudCount", resourceCulture);
            }
        }
        
        internal static string globalCaptionTrimmerStudCount {
            get {
                return ResourceManager.GetString("globalCaptionTrimmerStudCount", resourceCulture);
            }
        }
        
        internal static string globalCaptionType {
            get {
                return ResourceManager.GetString("globalCaptionType", resourceCulture);
            }
        }
        
        internal static string globalCaptionUseBracing {
            get {
                return ResourceManager.GetString("globalCaptionUseBracing", resourceCulture);
            }
        }
        
        internal static string globalCaptionUseNoggings {
            get {
                return ResourceManager.GetString("globalCaptionUseNoggings", resourceCulture);
            }
        }
        
        internal static string globalCaptionVConnection {
            get {
                return ResourceManager.GetString("globalCaptionVConnection", resourceCulture);
            }
        }
        
        internal static string globalCaptionWallEndOffsetBottom {
            get {
                return ResourceManager.GetString("globalCaptionWallEndOffsetBottom", resourceCulture);
            }
        }
        
        internal static string globalCaptionWallEndOffsetL {
            get {
                return ResourceManager.GetString("globalCaptionWallEndOffsetL", resourceCulture);
            }
        }
        
        internal static string globalCaptionWallEndOffsetR {
            get {
                return ResourceManager.GetString("globalCaptionWallEndOffsetR", resourceCulture);
            }
        }
        
        internal static string globalCaptionWallEndOffsetTop {
            get {
                return ResourceManager.GetString("globalCaptionWallEndOffsetTop", resourceCulture);
            }
        }
        
        internal static string globalCaptionWallWidth {
            get {
                return ResourceManager.GetString("globalCaptionWallWidth", resourceCulture);
            }
        }
        
        internal static string globalCutTopBottomPlate {
            get {
                return ResourceManager.GetString("globalCutTopBottomPlate", resourceCulture);
            }
        }
        
        internal static string globalExternalSide {
            get {
                return ResourceManager.GetString("globalExternalSide", resourceCulture);
            }
        }
        
        internal static string globalMessageValueGreatherThan {
            get {
                return ResourceManager.GetString("globalMessageValueGreatherThan", resourceCulture);
            }
        }
        
        internal static string globalMessageValueLesserThan {
            get {
                return ResourceManager.GetString("globalMessageValueLesserThan", resourceCulture);
            }
        }
        
        internal static string globalUseAlternatingOffset {
            get {
                return ResourceManager.GetString("globalUseAlternatingOffset", resourceCulture);
            }
        }
        
        internal static string globalUseForAllFramingElements {
            get {
                return ResourceManager.GetString("globalUseForAllFramingElements", resourceCulture);
            }
        }
        
        internal static string labelAlignTrimCut {
            get {
                return ResourceManager.GetString("labelAlignTrimCut", resourceCulture);
            }
        }
        
        internal static string labelAlignTrimCutTooltip {
            get {
                return ResourceManager.GetString("labelAlignTrimCutTooltip", resourceCulture);
            }
        }
        
        internal static string labelFramedFloors {
            get {
                return ResourceManager.GetString("labelFramedFloors", resourceCulture);
            }
        }
        
        internal static string labelNoLinkCeiling {
            get {
                return ResourceManager.GetString("labelNoLinkCeiling", resourceCulture);
            }
        }
        
        internal static string labelNoLinkFloor {
            get {
                return ResourceManager.GetString("labelNoLinkFloor", resourceCulture);
            }
        }
        
        internal static string labelNoMarkValue {
            get {
                return ResourceManager.GetString("labelNoMarkValue", resourceCulture);
            }
        }
        
        internal static string labelNotFramedCeilings {
            get {
                return ResourceManager.GetString("labelNotFramedCeilings", resourceCulture);
            }
        }
        
        internal static string labelNotFramedFloors {
            get {
                return ResourceManager.GetString("labelNotFramedFloors", resourceCulture);
            }
        }
        
        internal static string labelNumberingSubMenu {
            get {
                return ResourceManager.GetString("labelNumberingSubMenu", resourceCulture);
            }
        }
        
        internal static string messagCuttingMultipleFrames {
            get {
                return ResourceManager.GetString("messagCuttingMultipleFrames", resourceCulture);
            }
        }
        
        internal static string messageApplyingScheduleTemplate {
            get {
                return ResourceManager.GetString("messageApplyingScheduleTemplate", resourceCulture);
            }
        }
        
        internal static string messageBracingAngleLessThanMin {
            get {
                return ResourceManager.GetString("messageBracingAngleLessThanMin", resourceCulture);
            }
        }
        
        internal static string messageBracingAngleMoreThanMax {
            get {
                return ResourceManager.GetString("messageBracingAngleMoreThanMax", resourceCulture);
            }
        }
        
        internal static string messageBracingIntersectOpening {
            get {
                return ResourceManager.GetString("messageBracingIntersectOpening", resourceCulture);
            }
        }
        
        internal static string messageBracingIsNotAllowed {
            get {
                return ResourceManager.GetString("messageBracingIsNotAllowed", resourceCulture);
            }
        }
        
        internal static string messageChangingOpeningConfiguration {
            get {
                return ResourceManager.GetString("messageChangingOpeningConfiguration", resourceCulture);
            }
        }

        internal static string messageChangingWallFrameConfiguration {
            get {
                return ResourceManager.GetString("messageChangingWallFrameConfiguration", resourceCulture);
            }
        }
        
        internal static string messageCreatingAssemblyInstance {
            get {
                return ResourceManager.GetString("messageCreatingAssemblyInstance", resourceCulture);
            }
        }
        
        internal static string messageCreatingAssemblyViews {
            get {
                return ResourceManager.GetString("messageCreatingAssemblyViews", resourceCulture);
            }
        }
        
        internal static string messageCreatingParts {
            get {
                return ResourceManager.GetString("messageCreatingParts", resourceCulture);
            }
        }
        
        internal static string messageCuttingFrame {
            get {
                return ResourceManager.GetString("messageCuttingFrame", resourceCulture);
            }
        }
        
        internal static string messageEnterConfigurationName {
            get {
                return ResourceManager.GetString("messageEnterConfigurationName", resourceCulture);
            }
        }
        
        internal static string messageEnterNumericValue {
            get {
                return ResourceManager.GetString("messageEnterNumericValue", resourceCulture);
            }
        }
        
        internal static string messageEnterPossitiveNumericValue {
            get {
                return ResourceManager.GetString("messageEnterPossitiveNumericValue", resourceCulture);
            }
        }
        
        internal static string messageHidingAssemblyViews {
            get {
                return ResourceManager.GetString("messageHidingAssemblyViews", resourceCulture);
            }
        }
        
        internal static string messageSavingFrame {
            get {
                return ResourceManager.GetString("messageSavingFrame", resourceCulture);
            }
        }
        
        internal static string messageSelectOpening {
            get {
                return ResourceManager.GetString("messageSelectOpening", resourceCulture);
            }
        }
        
        internal static string messageSelectSingleElement {
            get {
                return ResourceManager.GetString("messageSelectSingleElement", resourceCulture);
            }
        }
        
        internal static string messageSelectSingleOpening {
            get {
                return ResourceManager.GetString("messageSelectSingleOpening", resourceCulture);
            }
        }
        
        internal static string messageSelectSingleStud {
            get {
                return ResourceManager.GetString("messageSelectSingleStud", resourceCulture);
            }
        }
        
        internal static string messageSelectSingleWall {
            get {
                return ResourceManager.GetString("messageSelectSingleWall", resourceCulture);
            }
        }
        
        internal static string messageSelectStud {
            get {
                return ResourceManager.GetString("messageSelectStud", resourceCulture);
            }
        }
        
        internal static string messageSelectStudForRidge {
            get {
                return ResourceManager.GetString("messageSelectStudForRidge", resourceCulture);
            }
        }
        
        internal static string messageSelectStudInJoin {
            get {
                return ResourceManager.GetString("messageSelectStudInJoin", resourceCulture);
            }
        }
        
        internal static string messageSelectStudOrPlate {
            get {
                return ResourceManager.GetString("messageSelectStudOrPlate", resourceCulture);
            }
        }
        
        internal static string messageSelectStudsFromSameFrame {
            get {
                return ResourceManager.GetString("messageSelectStudsFromSameFrame", resourceCulture);
            }
        }
        
        internal static string messageSelectWall {
            get {
                return ResourceManager.GetString("messageSelectWall", resourceCulture);
            }
        }
        
        internal static string messageSelectWallStudOpening {
            get {
                return ResourceManager.GetString("messageSelectWallStudOpening", resourceCulture);
            }
        }
        
        internal static string messageSideBeamsAlreadyExists {
            get {
                return ResourceManager.GetString("messageSideBeamsAlreadyExists", resourceCulture);
            }
        }
        
        internal static string messageSortingFrame {
            get {
                return ResourceManager.GetString("messageSortingFrame", resourceCulture);
            }
        }
        
        internal static string messageUpdatingFrameBottom {
            get {
                return ResourceManager.GetString("messageUpdatingFrameBottom", resourceCulture);
            }
        }
        
        internal static string messageUpdatingFrameOpenings {
            get {
                return ResourceManager.GetString("messageUpdatingFrameOpenings", resourceCulture);
            }
        }
        
        internal static string messageUpdatingFrameSides {
            get {
                return ResourceManager.GetString("messageUpdatingFrameSides", resourceCulture);
            }
        }
        
        internal static string messageUpdatingFrameTop {
            get {
                return ResourceManager.GetString("messageUpdatingFrameTop", resourceCulture);
            }
        }
        
        internal static string messageUpdatingFrameVertical {
            get {
                return ResourceManager.GetString("messageUpdatingFrameVertical", resourceCulture);
            }
        }
        
        internal static string messageUpdatingMultipleOpeningFrames {
            get {
                return ResourceManager.GetString("messageUpdatingMultipleOpeningFrames", resourceCulture);
            }
        }
        
        internal static string messageUpdatingNoggings {
            get {
                return ResourceManager.GetString("messageUpdatingNoggings", resourceCulture);
            }
        }
        
        internal static string messageUpdatingTJoins {
            get {
                return ResourceManager.GetString("messageUpdatingTJoins", resourceCulture);
            }
        }
        
        internal static string ruleDepth {
            get {
                return ResourceManager.GetString("ruleDepth", resourceCulture);
            }
        }
        
        internal static string ruleWidth {
            get {
                return ResourceManager.GetString("ruleWidth", resourceCulture);
            }
        }
        
        internal static string separatorBottomPlateParameters {
            get {
                return ResourceManager.GetString("separatorBottomPlateParameters", resourceCulture);
            }
        }
        
        internal static string separatorTopPlateParameters {
            get {
                return ResourceManager.GetString("separatorTopPlateParameters", resourceCulture);
            }
        }
        
        internal static string separatorVerticalStudsParameters {
            get {
                return ResourceManager.GetString("separatorVerticalStudsParameters", resourceCulture);
            }
        }
        
        internal static string toolTipNoLink {
            get {
                return ResourceManager.GetString("toolTipNoLink", resourceCulture);
            }
        }
        
        internal static string toolTipNoLinkCeiling {
            get {
                return ResourceManager.GetString("toolTipNoLinkCeiling", resourceCulture);
            }
        }
        
        internal static string toolTipNoMark {
            get {
                return ResourceManager.GetString("toolTipNoMark", resourceCulture);
            }
        }
        
        internal static string toolTipNoMarkCeiling {
            get {
                return ResourceManager.GetString("toolTipNoMarkCeiling", resourceCulture);
            }
        }
    }
}

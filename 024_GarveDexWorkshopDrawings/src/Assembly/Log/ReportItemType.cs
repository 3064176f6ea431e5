/*
 * Names each kind of entry an assembly report can hold. These range from specific creation, view,
 * sheet, weight, material and tagging problems to the general Error, ErrorModel, Warning and
 * SheetIssue kinds, plus AssemblyCreated.
 */
namespace GarveDex.WorkshopDrawings.Assembly.Log {
    public enum ReportItemType {
        /// <summary>
        /// Values are numbered from 0 in declaration order, so inserting a member shifts every
        /// later value.
        /// </summary>
        NoAssemblyRotationTransformSet,
        AssemblyTypeNameWasNotUnque,
        AssemblyNameAlreadyExisted,
        AssemblyViewCreationNotAllowed,
        SettingAssemblyViewNameFailed,
        ViewTemplateIsInvalidForView,
        TitleBlockNotFoundInCurentProject,
        SheetNumberWasNotUnique,
        CannotFindViewConfigurationInAssemblyConfig,
        ViewTemplateNotFoundInCurrentProject,
        SheetTemplatesContainsSameView,
        CalculateAssemblyWeightFailed,
        MainElementHasNoMaterial,
        MainElementMaterialDoesNotMatchAnyFaceMaterial,
        DimensonTypeNotFoundnCurrentProject,
        TextNoteTypeNotFoundInCurrentProject,
        TagElementsFailed,
        AssemblyCreated,
        MainElementCantFromAssemblyName,
        Error,
        ErrorModel,
        Warning,
        SheetIssue,
        WeightCalculationWarning,
        MainElementIsWallAndHasNoMaterial,
        MainElementHasMaterialWhichDoesntMatchAnyFaceMaterial,
        NoWallTypeFoundesignOptionMaterialsSplitter,
        CanNotSetRotationTransformOfAssemblyWhenElementIsNull,
        AssemblyIsLockedAndCanNotBeCreatedAndViewUpdatedAndDependentViewsCreatedOrUpdated
    }
}

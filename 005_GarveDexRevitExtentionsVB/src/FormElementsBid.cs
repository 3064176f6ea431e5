/*
 * Defines an internal class that holds no state and only names three sets of modes and codes as
 * nested enums, with each integer value written out so that casts to and from int stay fixed.
 */
using System.Windows.Forms;
using GarveDex.ElementExtentions;
using GarveDex.GlobalConstants;
using GarveDex.Revit.UnitUtilities;
using Ac.Mui;

namespace GarveDex.Revit.Extentions.VB
{
    internal class FormElementsBid
    {
        /// <summary>
        /// Empty constructor; creating an instance sets nothing up.
        /// </summary>
        public FormElementsBid()
        {
        }

        /// <summary>
        /// Declared public, but because it is nested in an internal class it can be reached only
        /// from within this assembly.
        /// </summary>
        public enum WorkMode
        {
            Normal = 0,
            FromAnalyseEnergy = 1,
            ModifyEnergy = 2
        }

        /// <summary>
        /// Values run without gaps from 0 to 26, and a default-initialised field of this type holds
        /// None.
        /// </summary>
        internal enum ExitCodes
        {
            None = 0,
            AdjustView = 1,
            PickElement = 2,
            Configuration = 3,
            AnalyseAreas = 4,
            ChooseCategory = 5,
            Changed = 6,
            AnalyseQuantities = 7,
            ConfigureGrouping = 8,
            InsertComponents = 9,
            RoomNumbering = 10,
            SpaceNumbering = 11,
            SetAreaName = 12,
            SetAreaNumber = 13,
            BackToEnergy = 14,
            CalculateThermalLossParameters = 15,
            Loading = 16,
            ReplaceWindowWithWindow = 17,
            ReplaceCurtWallWithWindow = 18,
            ReplaceDoorWithDoor = 19,
            ModifyWindowAssembly = 20,
            ModifyDoorAssembly = 21,
            AddWindowToCurtainWall = 22,
            ResizeAssemblyByWindow = 23,
            ResizeWindowByAssembly = 24,
            DataInit = 25,
            ExplodeWall = 26
        }

        /// <summary>
        /// Private, so only code inside this class can name these modes.
        /// </summary>
        private enum ModificationModes
        {
            None = 0,
            ChangeValues = 1,
            ChangeMaterial = 2,
            ChangeFamilyType = 3,
            ChangeEnergyGroup = 4
        }
    }
}

/*
 * Flag set of measurement sides and reference sources. Each member is one distinct bit, from 1 up
 * to 262144, so sides combine with bitwise OR.
 */
using System;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations
{
    [Flags]
    public enum MeasureSide
    {
        /// <summary>
        /// The left
        /// </summary>
        Left = 1,

        /// <summary>
        /// The right
        /// </summary>
        Right = 2,

        /// <summary>
        /// The location line
        /// </summary>
        LocationLine = 4,

        SolidFaceSide = 8,

        OpenFaceSide = 16, 

        ReferenceLines = 32, 

        /// <summary>
        /// MostOutsideReferencePlanes and CenterReferencePlanes are separate bits, so both can be
        /// requested together as 192.
        /// </summary>
        MostOutsideReferencePlanes = 64,

        CenterReferencePlanes = 128, 

        RebarCenter = 256,

        LeftReferencePlane = 512,

        RightReferencePlane = 1024,

        BottomReferencePlane = 2048,

        TopReferencePlane = 4096,

        SdimReferencePlane = 8192,

        WallFinishExterior = 16384,

        WallFinishInterior = 32768,

        WallCoreExterior = 65536,

        WallCoreInterior = 131072,

        WallCoreCenterline = 262144,
    }
}

/*
 * Kinds of stored value, with Invalid first at 0 as the default.
 */
using System;

namespace GarveDex.Revit.FramingExtensions4D.Forms.Converters
{

    public enum StorageEnum
    {
        Invalid,
        Integer,
        Double,
        Number,
        Text,
        URL,
        Boolean,
        DoubleOrString,
        Filter
    }

}

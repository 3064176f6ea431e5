/*
 * Converts a value from one type to another, with contravariant input and covariant output.
 */
using System;
using System.Linq;

namespace GarveDex.CncUtils.Royal_AMS_XL206
{
    public interface IConvertUnits<in TFrom, out TTo>
    {
        TTo Convert(TFrom from);
    }
}

/*
 * Produces a name from a source object and carries a display name and an identifier.
 */
using System;

namespace GarveDex.CncUtils.Model.FileNamimg.Providers;

public interface INameProvider<T>
{
    string Name { get; set; }
    string Guid { get; set; }
    string Provide(T source);
}

/*
 * Contract for CNC exporters. Because filePath is passed by ref, an implementation can hand a
 * changed path back to the caller.
 */
using System.Collections.Generic;
using GarveDex.ElementExtentions.StorageClasses.CNC;
using GarveDex.ElementExtentions.StorageClasses.CNC.DataClasses;


namespace GarveDex.CncUtils.HowickV2;

public interface ICncExporter
{
    void ExportData<T>(List<T> trussMembers, ref string filePath, string exportFolderName, CncType cncType) where T:CNCElement;
}

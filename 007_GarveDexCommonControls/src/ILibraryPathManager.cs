namespace GarveDex
{
    /// <summary>
    /// Keeps this tool's folder in Revit's list of family library paths.
    /// </summary>
    public interface ILibraryPathManager
    {
        void SetAsFirst(string path);

        void Remove();
    }
}

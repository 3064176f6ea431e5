/*
 * Resolves file and folder paths under the user's roaming application-data folder (and, in one
 * method, the local one), building them from a product and sub-product folder pair. That pair is
 * read from AppDomain slots through ConfigAppDomain.GetValue, with resource strings as defaults,
 * so the values set by ConfigAppDomain.InitAppDomain decide where files land. Most resolvers
 * create missing directories one backslash-separated segment at a time. When the target file
 * already exists, they apply a FileExistsAction. The XML helpers resolve a path through these
 * methods and hand it to Serializer, and the last methods rewrite the host application's named
 * library-path dictionary.
 */
using GarveDex.Utilities.SerializationUtils;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GarveDex.Utilities.Properties;
using GarveDex.Utilities;
using GarveDex.Utilities.FileUtils;
using System.IO.Compression;
using Autodesk.Revit.UI;

namespace GarveDex.Utilities.AppDomainUtils
{
    using Resources = GarveDex.Utilities.Properties.Resources;

    /// <summary>
    /// Has only static members and no state of its own, so every call re-reads the AppDomain slots
    /// and the file system.
    /// </summary>
    public class ApplicationData
    {
        /// <summary>
        /// Chooses what a resolver does when the computed file already exists; when the file is
        /// absent, every value returns the computed path unchanged.
        /// </summary>
        public enum FileExistsAction
        {
            /// <summary>
            /// Leaves an existing file in place and returns its path.
            /// </summary>
            None,
            /// <summary>
            /// Deletes the existing file through InputOutputUtilities.DeleteFile and returns the
            /// same path.
            /// </summary>
            Delete,
            /// <summary>
            /// Tries File.Delete first and searches for a numbered free name only if that call
            /// throws.
            /// </summary>
            DeleteOrAddIndex,
            /// <summary>
            /// Never deletes; returns the first numbered name not yet on disk, e.g. with report.xml
            /// and report1.xml present the result is report2.xml.
            /// </summary>
            AddIndex,
        }

        /// <summary>
        /// Maps true to Delete and false to None, so callers of this overload can never get
        /// numbered names.
        /// </summary>
        public static string GetFileName(string FileName, bool DeleteIfExist)
        {
            return GetFileName(FileName, DeleteIfExist ? FileExistsAction.Delete : FileExistsAction.None);
        }
        public static string GetFileNameInToolsFolder(string FileName, bool DeleteIfExist)
        {
            return GetFileNameInToolsFolder(FileName, DeleteIfExist ? FileExistsAction.Delete : FileExistsAction.None);
        }



        /// <summary>
        /// Builds roaming folder\product\sub-product without creating anything. With no AppDomain
        /// slots set, both folder names come from the resource strings.
        /// </summary>
        public static string GetApplicationDataAndToolFolder()
        {
            string source = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

            string sourceProduct = Resources.ApplicationData_ProductH40;
            string sourceSubProduct = Resources.ApplicationData_SubProductH40;

            string ApplicationData_ProductH40 = ConfigAppDomain.GetValue("ApplicationData_ProductH40", sourceProduct);
            string ApplicationData_SubProductH40 = ConfigAppDomain.GetValue("ApplicationData_SubProductH40", sourceSubProduct);
            // The _HACK slot is read with the value just found as its default, so it overrides the
            // sub-product only when it holds a value.
            ApplicationData_SubProductH40 = ConfigAppDomain.GetValue("ApplicationData_SubProductH40_HACK", ApplicationData_SubProductH40);

            string par = Path.Combine(ApplicationData_ProductH40, ApplicationData_SubProductH40);
            string folfer = Path.Combine(source, par);

            return folfer;
        }

        /// <summary>
        /// Appends folderName to the product\sub-product folder. Unlike the toolName overload
        /// below, this one creates the folder by default.
        /// </summary>
        public static string GetFolderInApplicationDataAndToolFolder(string folderName, bool createIfNotExist = true)
        {
            var toolFolder = ApplicationData.GetApplicationDataAndToolFolder();
            toolFolder = Path.Combine(toolFolder, folderName);

            if (createIfNotExist && !GarveDex.Utilities.InputOutputUtilities.DirectoryExists(toolFolder))
                GarveDex.Utilities.InputOutputUtilities.CreateDirectory(toolFolder);


            return toolFolder;
        }


        /// <summary>
        /// Uses toolName directly as the sub-product folder and ignores every sub-product slot; the
        /// folder is created only when asked.
        /// </summary>
        public static string GetApplicationDataAndToolFolder(string toolName, bool createIfNotExist = false)
        {
            string source = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

            string sourceProduct = Resources.ApplicationData_ProductH40;

            string ApplicationData_ProductH40 = ConfigAppDomain.GetValue("ApplicationData_ProductH40", sourceProduct);
            string ApplicationData_SubProductH40 = toolName;

            string par = Path.Combine(ApplicationData_ProductH40, ApplicationData_SubProductH40);
            string toolFolder = Path.Combine(source, par);

            if (createIfNotExist && !GarveDex.Utilities.InputOutputUtilities.DirectoryExists(toolFolder))
                GarveDex.Utilities.InputOutputUtilities.CreateDirectory(toolFolder);


            return toolFolder;
        }

        /// <summary>
        /// A plain path join with no AppDomain lookup and no directory creation.
        /// </summary>
        public static string GetApplicationDataAndToolFolder(string t4rName, string toolWithVersionName)
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), t4rName, toolWithVersionName);
        }

        /// <summary>
        /// Returns the roaming folder plus the product folder only, without creating it.
        /// </summary>
        public static string GetApplicationData()
        {
            string source = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

            string sourceProduct = Resources.ApplicationData_ProductH40;

            string ApplicationData_ProductH40 = ConfigAppDomain.GetValue("ApplicationData_ProductH40", sourceProduct);

            // Path.Combine with a single argument returns it as is, so par is just the product
            // folder name.
            string par = Path.Combine(ApplicationData_ProductH40);
            string folfer = Path.Combine(source, par);

            return folfer;
        }

        /// <summary>
        /// Main resolver behind the XML and file helpers. It prepares the name, builds
        /// product\sub-product\name, creates the missing folders, then applies fileExistsAction.
        /// Even with None it creates directories, so a read-only lookup still leaves folders
        /// behind.
        /// </summary>
        public static string GetFileName(string FileName, FileExistsAction fileExistsAction = FileExistsAction.None)
        {
            // The prepared name is used for both the path and the numbered-name search below.
            FileName = StringUtils.PrepareFileName(FileName);

            string source = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

            string sourceProduct = Resources.ApplicationData_ProductH40;
            string sourceSubProduct = Resources.ApplicationData_SubProductH40;

            string ApplicationData_ProductH40 = ConfigAppDomain.GetValue("ApplicationData_ProductH40", sourceProduct);
            string ApplicationData_SubProductH40 = ConfigAppDomain.GetValue("ApplicationData_SubProductH40", sourceSubProduct);
            // For these product modes the sub-product comes from the StaticFolder slot instead.
            // Its default is the resource sub-product, not the value found just above.
            if (ConfigAppDomain.IsWoodFramingCltOrSmartDocumentation())
            {
                ApplicationData_SubProductH40 = ConfigAppDomain.GetValue("ApplicationData_SubProductH40StaticFolder", sourceSubProduct);
            }
            // The _HACK slot is applied last, so it overrides whichever sub-product was chosen.
            ApplicationData_SubProductH40 = ConfigAppDomain.GetValue("ApplicationData_SubProductH40_HACK", ApplicationData_SubProductH40);

            string par = Path.Combine(ApplicationData_ProductH40, ApplicationData_SubProductH40);
            par = Path.Combine(par, FileName);


            // Splitting the combined path again moves any folder part left in the prepared name
            // into folfer. For example, a name logs\a.xml gives fileName a.xml and folfer
            // product\sub\logs.
            string fileName = Path.GetFileName(par);
            string folfer = Path.GetDirectoryName(par);

            string folderName = Path.Combine(source, folfer);

            string fileNamePath;

            if (!Directory.Exists(folderName))
            {
                // Walks the relative folder one segment at a time from the roaming root, creating
                // each level that is missing.
                string[] folderNodes = folfer.Split(new char[] { '\\' });
                string allFoldersPath = source;

                foreach (var subFolder in folderNodes)
                {
                    allFoldersPath = Path.Combine(allFoldersPath, subFolder);
                    if (!Directory.Exists(allFoldersPath))
                        Directory.CreateDirectory(allFoldersPath);
                }

            }

            // Joined with a literal backslash, so the returned path always uses the Windows
            // separator.
            fileNamePath = folderName + "\\" + fileName;

            if (File.Exists(fileNamePath))
            {
                switch (fileExistsAction)
                {
                    case FileExistsAction.Delete:
                        InputOutputUtilities.DeleteFile(fileNamePath);
                        break;
                    case FileExistsAction.DeleteOrAddIndex:
                        // A delete that throws (for instance on a file held open elsewhere) is not
                        // reported. The method falls back to a numbered name and leaves the old
                        // file.
                        try
                        {
                            File.Delete(fileNamePath);
                        }
                        catch (Exception)
                        {
                            int index = 1;
                            do
                            {
                                // GetFileNameWithoutExtension drops any folder part of FileName,
                                // so the numbered file sits in folderName beside the original. For
                                // example, data.xml gives data1.xml, data2.xml and so on.
                                string indexedFileName = Path.GetFileNameWithoutExtension(FileName) + index.ToString() + Path.GetExtension(FileName);
                                fileNamePath = Path.Combine(folderName, indexedFileName);
                                index++;
                            }
                            while (File.Exists(fileNamePath));
                        }
                        break;
                    case FileExistsAction.AddIndex:
                        {
                            // Same numbered search as the fallback above, but reached without
                            // trying to delete the existing file.
                            int index = 1;
                            do
                            {
                                string indexedFileName = Path.GetFileNameWithoutExtension(FileName) + index.ToString() + Path.GetExtension(FileName);
                                fileNamePath = Path.Combine(folderName, indexedFileName);
                                index++;
                            }
                            while (File.Exists(fileNamePath));
                        }
                        break;
                }
            }


            return fileNamePath;
        }


        /// <summary>
        /// Resolves Folder\FileName under the local (non-roaming) application-data folder, creating
        /// missing folder levels. Of the actions only Delete has an effect here; any other value
        /// returns the existing path untouched.
        /// </summary>
        public static string GetFileNameInUserLocal(string Folder, string FileName, FileExistsAction fileExistsAction)
        {
            string source = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);

            string folderName = Path.Combine(source, Folder);

            if (!Directory.Exists(folderName))
            {
                string[] folderNodes = Folder.Split(new char[] { '\\' });
                string allFoldersPath = source;

                for (int i = 0; i <= folderNodes.Length - 1; i++)
                {
                    // Segments are joined with a literal backslash rather than Path.Combine,
                    // matching the split character used above.
                    allFoldersPath = allFoldersPath + "\\" + folderNodes[i];
                    if (!Directory.Exists(allFoldersPath))
                        Directory.CreateDirectory(allFoldersPath);
                }

            }

            string fileNamePath = Path.Combine(folderName, FileName);

            if (File.Exists(fileNamePath))
            {
                if (fileExistsAction == FileExistsAction.Delete)
                    InputOutputUtilities.DeleteFile(fileNamePath);
            }


            return fileNamePath;
        }


        /// <summary>
        /// Uses Folder as given, with no AppDomain lookup, and creates it only when it is
        /// non-empty. The action handling matches GetFileName.
        /// </summary>
        public static string GetFileNameInFolder(string FileName, string Folder, FileExistsAction fileExistsAction)
        {
            string folderName = Folder;

            if (!string.IsNullOrEmpty(folderName) && !Directory.Exists(folderName))
            {
                Directory.CreateDirectory(folderName);
            }

            string fileNamePath = folderName + "\\" + FileName;

            if (File.Exists(fileNamePath))
            {
                switch (fileExistsAction)
                {
                    case FileExistsAction.Delete:
                        InputOutputUtilities.DeleteFile(fileNamePath);
                        break;
                    case FileExistsAction.DeleteOrAddIndex:
                        try
                        {
                            File.Delete(fileNamePath);
                        }
                        catch (Exception)
                        {
                            int index = 1;
                            do
                            {
                                string indexedFileName = Path.GetFileNameWithoutExtension(FileName) + index.ToString() + Path.GetExtension(FileName);
                                fileNamePath = Path.Combine(folderName, indexedFileName);
                                index++;
                            }
                            while (File.Exists(fileNamePath));
                        }
                        break;
                    case FileExistsAction.AddIndex:
                        {
                            int index = 1;
                            do
                            {
                                string indexedFileName = Path.GetFileNameWithoutExtension(FileName) + index.ToString() + Path.GetExtension(FileName);
                                fileNamePath = Path.Combine(folderName, indexedFileName);
                                index++;
                            }
                            while (File.Exists(fileNamePath));
                        }
                        break;
                }
            }


            return fileNamePath;
        }


        /// <summary>
        /// Returns only the product folder name, from the AppDomain slot or the resource default.
        /// </summary>
        public static string GetToolNameFolderName()
        {
            return ConfigAppDomain.GetValue("ApplicationData_ProductH40", Resources.ApplicationData_ProductH40);
        }


        /// <summary>
        /// Returns Folder\FolderName, creating each missing level of FolderName beneath Folder; it
        /// never looks for files.
        /// </summary>
        public static string GetFolderNameInFolder(string FolderName, string Folder, FileExistsAction fileExistsAction)
        {
            string folderName = Path.Combine(Folder, FolderName);

            if (!Directory.Exists(folderName))
            {
                string[] folderNodes = FolderName.Split(new char[] { '\\' });
                string allFoldersPath = Folder;

                for (int i = 0; i <= folderNodes.Length - 1; i++)
                {
                    allFoldersPath = allFoldersPath + "\\" + folderNodes[i];
                    if (!Directory.Exists(allFoldersPath))
                        Directory.CreateDirectory(allFoldersPath);
                }

            }


            return folderName;
        }

        /// <summary>
        /// Places the file directly in the product folder, skipping the sub-product level. The
        /// product name is split on backslashes because it may itself span several folders.
        /// </summary>
        public static string GetFileNameInToolsFolder(string FileName, FileExistsAction fileExistsAction)
        {
            string source = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

            string ApplicationData_ProductH40 = ConfigAppDomain.GetValue("ApplicationData_ProductH40", Resources.ApplicationData_ProductH40);

            string folderName = Path.Combine(source, ApplicationData_ProductH40);

            if (!Directory.Exists(folderName))
            {
                string[] folderNodes = ApplicationData_ProductH40.Split(new char[] { '\\' });
                string allFoldersPath = source;

                for (int i = 0; i <= folderNodes.Length - 1; i++)
                {
                    allFoldersPath = allFoldersPath + "\\" + folderNodes[i];
                    if (!Directory.Exists(allFoldersPath))
                        Directory.CreateDirectory(allFoldersPath);
                }

            }

            string fileNamePath = folderName + "\\" + FileName;

            if (File.Exists(fileNamePath))
            {
                switch (fileExistsAction)
                {
                    case FileExistsAction.Delete:
                        InputOutputUtilities.DeleteFile(fileNamePath);
                        break;
                    case FileExistsAction.DeleteOrAddIndex:
                        try
                        {
                            File.Delete(fileNamePath);
                        }
                        catch (Exception)
                        {
                            int index = 1;
                            do
                            {
                                string indexedFileName = Path.GetFileNameWithoutExtension(FileName) + index.ToString() + Path.GetExtension(FileName);
                                fileNamePath = Path.Combine(folderName, indexedFileName);
                                index++;
                            }
                            while (File.Exists(fileNamePath));
                        }
                        break;
                    case FileExistsAction.AddIndex:
                        {
                            int index = 1;
                            do
                            {
                                string indexedFileName = Path.GetFileNameWithoutExtension(FileName) + index.ToString() + Path.GetExtension(FileName);
                                fileNamePath = Path.Combine(folderName, indexedFileName);
                                index++;
                            }
                            while (File.Exists(fileNamePath));
                        }
                        break;
                }
            }


            return fileNamePath;
        }

        /// <summary>
        /// Resolving with Delete removes any earlier file before the serializer writes, and creates
        /// the folder chain if needed.
        /// </summary>
        public static void SerializeXml(Object oSerializationObject, string sFileName)
        {
            String fileName = GetFileName(sFileName, true);
            Serializer.SerializeXml(oSerializationObject, fileName);
        }

        /// <summary>
        /// Bypasses the AppDomain slots and uses the caller's product and sub-product names,
        /// creating their folders under the roaming root before writing.
        /// </summary>
        public static void SerializeXml(Object oSerializationObject, string sFileName, string productFolder, string subProductFolder)
        {
            var relativeFolder = Path.Combine(productFolder, subProductFolder);
            var source = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            var folderName = Path.Combine(source, relativeFolder);
            if (!Directory.Exists(folderName))
            {
                string[] folderNodes = relativeFolder.Split(new char[] { '\\' });
                string allFoldersPath = source;

                for (int i = 0; i <= folderNodes.Length - 1; i++)
                {
                    allFoldersPath = allFoldersPath + "\\" + folderNodes[i];
                    if (!Directory.Exists(allFoldersPath))
                        Directory.CreateDirectory(allFoldersPath);
                }

            }

            // GetFullPath with Delete removes an existing file of that name first; it creates no
            // folders itself, which is why the loop above runs first.
            var fileName = GetFullPath(folderName, sFileName, FileExistsAction.Delete);
            Serializer.SerializeXml(oSerializationObject, fileName);
        }

        public static void DeleteFile(string sFileName)
        {
            // Resolution with Delete also creates any missing folders as a side effect.
            InputOutputUtilities.DeleteFile(GetFileName(sFileName, true));
        }

        //
        // Summary:
        //     Deserializes data from xml file, using public properties.
        //
        // Parameters:
        //   oSerializationClass:
        //     Serialization class, typeof().
        //
        //
        //   sFileName:
        //     File name from input data (xml) is read.
        // 
        //  If file do not exists method return null, 
        public static object DeserializeXml(Type oSerializationClass, string sFileName)
        {
            // Resolving with false (None) keeps the file but still creates the folder chain.
            string fileName = GetFileName(sFileName, false);
            if (File.Exists(fileName))
            {
                // The fourth argument is the same flag DeserializeXmlFromPath exposes as
                // useCanDeserializeToCheck; both flags are off here.
                return Serializer.DeserializeXml(oSerializationClass, fileName, false,false);
            }

            return null;
        }
        /// <summary>
        /// Unlike the single-name overload, this path goes through GetFullPath, which creates no
        /// folders. A missing file yields null.
        /// </summary>
        public static object DeserializeXml(Type oSerializationClass, string sFileName, string productFolder, string subProductFolder)
        {
            var relativeFolder = Path.Combine(productFolder, subProductFolder);
            var fileName = GetFullPath(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), relativeFolder), sFileName, FileExistsAction.None);


            if (File.Exists(fileName))
            {
                return Serializer.DeserializeXml(oSerializationClass, fileName, false, false);
            }

            return null;
        }
        /// <summary>
        /// Same path as the overload above, returned whether or not the file exists.
        /// </summary>
        public static string GetFilePath(string sFileName, string productFolder, string subProductFolder)
        {
            var relativeFolder = Path.Combine(productFolder, subProductFolder);
            return GetFullPath(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), relativeFolder), sFileName, FileExistsAction.None);
        }
        /// <summary>
        /// Joins folder and FileName and applies fileExistsAction exactly as GetFileName does. It
        /// creates no directories, so the folder must already exist for Delete or the numbered
        /// search to find anything.
        /// </summary>
        public static string GetFullPath(string folder, string FileName, FileExistsAction fileExistsAction)
        {

            string fileNamePath = folder + "\\" + FileName;

            if (File.Exists(fileNamePath))
            {
                switch (fileExistsAction)
                {
                    case FileExistsAction.Delete:
                        InputOutputUtilities.DeleteFile(fileNamePath);
                        break;
                    case FileExistsAction.DeleteOrAddIndex:
                        try
                        {
                            File.Delete(fileNamePath);
                        }
                        catch (Exception)
                        {
                            int index = 1;
                            do
                            {
                                string indexedFileName = Path.GetFileNameWithoutExtension(FileName) + index.ToString() + Path.GetExtension(FileName);
                                fileNamePath = Path.Combine(folder, indexedFileName);
                                index++;
                            }
                            while (File.Exists(fileNamePath));
                        }
                        break;
                    case FileExistsAction.AddIndex:
                        {
                            int index = 1;
                            do
                            {
                                string indexedFileName = Path.GetFileNameWithoutExtension(FileName) + index.ToString() + Path.GetExtension(FileName);
                                fileNamePath = Path.Combine(folder, indexedFileName);
                                index++;
                            }
                            while (File.Exists(fileNamePath));
                        }
                        break;
                }
            }
            return fileNamePath;
        }

        /// <summary>
        /// Probes write access by creating and deleting test_Permissions.txt. It uses the resource
        /// product and sub-product names only, ignoring AppDomain overrides. If that folder is
        /// missing, it probes the roaming root instead. Any exception, not only an access denial,
        /// yields false.
        /// </summary>
        public static bool CheckWritePermissionsInApplicationDataFolder()
        {
            string source = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

            string ApplicationData_ProductH40 = Resources.ApplicationData_ProductH40;
            string ApplicationData_SubProductH40 = Resources.ApplicationData_SubProductH40;

            string par = Path.Combine(ApplicationData_ProductH40, ApplicationData_SubProductH40);
            string folfer = Path.Combine(source, par);
            string fileNamePath = folfer + "\\test_Permissions.txt";

            if (Directory.Exists(folfer))
            {


                try
                {
                    using (FileStream fs = new FileStream(fileNamePath, FileMode.Create))
                    {
                        using (TextWriter tex = new StreamWriter(fs))
                        {
                            tex.WriteLine("some text");
                        }
                    }
                    File.Delete(fileNamePath);
                }
                catch (UnauthorizedAccessException)
                {
                    return false;
                }
                catch (Exception)
                {
                    return false;
                }
            }
            else
            {
                // Fallback probe in the roaming root when the product folder has not been created
                // yet.
                fileNamePath = source + "\\test_Permissions.txt";
                try
                {
                    using (FileStream fs = new FileStream(fileNamePath, FileMode.Create))
                    {
                        using (TextWriter tex = new StreamWriter(fs))
                        {
                            tex.WriteLine("sometext");
                        }
                    }
                    File.Delete(fileNamePath);
                }
                catch (UnauthorizedAccessException)
                {
                    return false;
                }
                catch (Exception)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Same probe in a caller-chosen folder. A folder that does not exist is reported as
        /// writable without any probe.
        /// </summary>
        public static bool CheckWritePermissionsInApplicationDataFolder(string folder)
        {
            string fileNamePath = folder + "\\test_Permissions.txt";

            if (Directory.Exists(folder))
            {
                try
                {
                    using (FileStream fs = new FileStream(fileNamePath, FileMode.Create))
                    {
                        using (TextWriter tex = new StreamWriter(fs))
                        {
                            tex.WriteLine("some text");
                        }
                    }
                    File.Delete(fileNamePath);
                }
                catch (UnauthorizedAccessException)
                {
                    return false;
                }
                catch (Exception)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Path resolution sits inside the try, so with catchExceptions true, folder-creation
        /// failures also become null. With false, the bare throw rethrows the original exception.
        /// </summary>
        public static object DeserializeXml(Type oSerializationClass, string sFileName, bool catchExceptions)
        {
            try
            {
                string fileName = GetFileName(sFileName, false);
                if (File.Exists(fileName))
                {
                    return Serializer.DeserializeXml(oSerializationClass, fileName, false, false);
                }
                else
                {
                    return null;
                }
            }
            catch (Exception)
            {
                if (!catchExceptions)
                    throw;
                return null;
            }
        }

        /// <summary>
        /// The caller supplies the full path, so nothing is created. A missing file yields null.
        /// </summary>
        public static object DeserializeXmlFromPath(Type oSerializationClass, string fullPath, bool useCanDeserializeToCheck = false)
        {
            if (File.Exists(fullPath))
            {
                return Serializer.DeserializeXml(oSerializationClass, fullPath, false, useCanDeserializeToCheck);
            }

            return null;
        }

        /// <summary>
        /// Resolves with None: an existing file is kept, but the folder chain is still created.
        /// </summary>
        public static string GetFilePath(string sFileName)
        {
            return GetFileName(sFileName, false);
        }

        /// <summary>
        /// Both names are resolved through GetFileName. The file is copied with overwrite, then the
        /// old one is deleted. Any exception at any step is swallowed, so the caller gets no sign
        /// of failure.
        /// </summary>
        public static void RenameFile(string pathOld, string pathNew)
        {
            try
            {
                var fileNamePathOld = GetFileName(pathOld, false);
                var fileNamePathNew = GetFileName(pathNew, false);
                File.Copy(fileNamePathOld, fileNamePathNew, true);
                File.Delete(fileNamePathOld);
            }
            catch (Exception)
            {

            }
        }

        public static void SerializeXmlWithPath(Object oSerializationObject, string fullPath)
        {
            Serializer.SerializeXml(oSerializationObject, fullPath);
        }

        /// <summary>
        /// Keeps an existing file's creation and last-write times. Both times are captured before
        /// the serializer touches anything. The object is then written to a temp name, the times
        /// are set on that temp file, and it is copied over the original. If any step throws, the
        /// object is written straight into fullPath instead.
        /// </summary>
        public static void SerializeXmlWithPreservedDates(Object oSerializationObject, string fullPath)
        {
            if (System.IO.File.Exists(fullPath))
            {
                try
                {
                    var tempFileName = FileNameUtils.GetFileTempName(fullPath);

                    var myFileLastWriteTime = FileInfoUtils.GetLastWriteTime(fullPath);
                    var myFileCreationTime = FileInfoUtils.GetCreationTime(fullPath);

                    Serializer.SerializeXml(oSerializationObject, tempFileName);

                    FileInfoUtils.SetCreationTime(tempFileName, myFileCreationTime);
                    FileInfoUtils.SetLastWriteTime(tempFileName, myFileLastWriteTime);

                    InputOutputUtilities.CopyFile(tempFileName, fullPath);
                    InputOutputUtilities.DeleteFile(tempFileName);
                }
                catch
                {
                    Serializer.SerializeXml(oSerializationObject, fullPath);
                }
            }
            else
            {
                // No earlier file means no times to keep, so the object is written directly.
                Serializer.SerializeXml(oSerializationObject, fullPath);
            }


        }

        /// <summary>
        /// Builds the roaming product\sub-product path without creating it.
        /// </summary>
        public static string GetFolderPath(string productFolder, string subProductFolder)
        {
            var relativeFolder = Path.Combine(productFolder, subProductFolder);
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), relativeFolder);
        }

        /// <summary>
        /// Every exception from File.Delete is swallowed.
        /// </summary>
        public static void DeleteFileByFullPath(string fullPath)
        {
            try
            {
                File.Delete(fullPath);
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Resolving with true deletes an earlier destination file first, so File.Copy, which does
        /// not overwrite, can succeed. On any failure the method returns string.Empty instead of a
        /// path.
        /// </summary>
        public static string CopyFile2IsolatedStorage(string sourceFullFileName, string destinationFileName)
        {
            string fileName = GetFileName(destinationFileName, true);
            try
            {
                File.Copy(sourceFullFileName, fileName);
                return fileName;
            }
            catch
            {
            }
            return string.Empty;
        }

        /// <summary>
        /// First clears old entries for displayName through RemoveFromLibraryPath. It then stores
        /// libraryPath under the prefixed key and writes the whole dictionary back to the host.
        /// </summary>
        public static void SetLibraryPaths(UIControlledApplication application, string displayName, string libraryPath)
        {
            RemoveFromLibraryPath(application, displayName);

            IDictionary<String, String> toolLib = application.ControlledApplication.GetLibraryPaths();

            // Entries are stored under the prefixed name; RemoveFromLibraryPath also clears this
            // prefix and the bare name.
            displayName = "T4B " + displayName;

            foreach (KeyValuePair<String, String> pair in toolLib)
            {
                if (pair.Key.Equals(displayName))
                {
                    // A key with the same path already stored is left as is and nothing is written
                    // back.
                    if (!pair.Value.Equals(libraryPath))
                    {
                        toolLib.Remove(pair);

                        toolLib.Add(displayName, libraryPath);
                        application.ControlledApplication.SetLibraryPaths(toolLib);
                    }

                    // Returning straight after changing the dictionary ends the foreach before it
                    // enumerates the modified collection.
                    return;
                }
            }

            toolLib.Add(displayName, libraryPath);
            application.ControlledApplication.SetLibraryPaths(toolLib);

        }

        public static void RemoveLibraryPath(UIControlledApplication application, string displayName, string libraryPath)
        {
        }

        /// <summary>
        /// Removes the bare name and both prefixed forms. It writes back only if one of them was
        /// present, and swallows any exception from the host calls.
        /// </summary>
        public static void RemoveFromLibraryPath(UIControlledApplication application, string displayName)
        {
            try
            {
                IDictionary<String, String> toolLib = application.ControlledApplication.GetLibraryPaths();
                var defKey = "T4B " + displayName;
                var needSave = false;

                if (toolLib.ContainsKey(displayName))
                {
                    toolLib.Remove(displayName);
                    needSave = true;
                }
                if (toolLib.ContainsKey(defKey))
                {
                    toolLib.Remove(defKey);
                    needSave = true;
                }
                defKey = "T4R " + displayName;
                if (toolLib.ContainsKey(defKey))
                {
                    toolLib.Remove(defKey);
                    needSave = true;
                }

                if (needSave)
                {
                    application.ControlledApplication.SetLibraryPaths(toolLib);
                }
            }
            catch
            {

            }
        }
    }
}

/*
 * Loads an optional developer settings object of type T from a DevConfig.xml two folders above the
 * folder of the calling assembly. It returns null whenever that folder, the file or its contents
 * cannot be used.
 */
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;

namespace GarveDex.Utilities.GenericUtils
{
    public static class DevConfigUtils
    {
        /// <summary>
        /// NoInlining keeps this method's own stack frame, so GetCallingAssembly reports the real
        /// caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        // https://stackoverflow.com/questions/283456/what-is-the-difference-between-assemblygetexecutingassembly-and-assemblygetcal
        public static T GetDevConfig<T>() where T : class
        {
            try
            {
                // For ...\Proj\bin\Debug\App.dll this yields ...\Proj.
                var path = Directory.GetParent(Assembly.GetCallingAssembly().Location)?.Parent?.Parent?.FullName;

                if (path is not null)
                {
                    var configFilePath = Path.Combine(path, "DevConfig.xml");

                    if (File.Exists(configFilePath))
                    {
                        var xmlSerializer = new XmlSerializer(typeof(T));

                        using FileStream reader = new FileStream(configFilePath, FileMode.Open, FileAccess.Read);

                        return xmlSerializer.Deserialize(reader) as T;
                    }
                }
            }
            catch
            {
                // Ignore
            }

            return null;
        }
    }
}

using System.Reflection;

namespace DSS.Utilities
{
    /// <summary>
    /// Facts about how DSS is running.
    /// </summary>
    public static class DSSUtilities
    {
        /// <summary>
        /// True when DSS runs in its own standalone program rather than as a tool loaded by the
        /// host program.
        /// </summary>
        public static bool IsStandaloneVertion
        {
            get
            {
                Assembly entry = Assembly.GetEntryAssembly();
                return entry != null && entry.GetName().Name == "DiskSpaceSaverApp";
            }
        }

        /// <summary>
        /// The full path of the running program's module.
        /// </summary>
        public static string GetModulePath()
        {
            Assembly entry = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
            return entry.Location;
        }
    }
}

// Stand-in for XUtils.DirsAndFiles.SpecialDirs, the maker's own utility library, which no
// registry serves. Only the location Form1 asks for: the folder of the running exe.
using System;

namespace XUtils.DirsAndFiles
{
    public static class SpecialDirs
    {
        public enum EnumLocationType
        {
            LocationExe,
        }

        public static string GetDirectory(EnumLocationType location)
        {
            return AppDomain.CurrentDomain.BaseDirectory;
        }
    }
}

/*
 * Returns the folder that holds this library's own file, taken from the executing assembly's first
 * module, whichever program loaded it.
 */
using System.Reflection;
using System.IO;

namespace CommImportLibrary
{
    public static class CommGetFilePathClass
    {
        public static string SetFilePath()
        {
            Assembly asm = Assembly.GetExecutingAssembly();
            System.Reflection.Module[] mods = asm.GetModules();
            return Path.GetDirectoryName(mods[0].FullyQualifiedName);
        }
    }
}

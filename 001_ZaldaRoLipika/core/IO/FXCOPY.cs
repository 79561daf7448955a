/*
 * Mirrors a folder tree: it first creates every subfolder under target, so empty folders come
 * across too, and then copies each file to the same relative path.
 */
using System.IO;

namespace ZaldaRo.Word.IO
{
    public static class FXCOPY
    {
        /// <summary>
        /// Copies the folder tree under source into target; files already there are overwritten.
        /// </summary>
        public static void COPY(string source, string target)
        {
            // Creating target first means an empty source still leaves target in place.
            Directory.CreateDirectory(target);
            foreach (string folder in Directory.EnumerateDirectories(source, "*", SearchOption.AllDirectories))
            {
                Directory.CreateDirectory(Path.Combine(target, Path.GetRelativePath(source, folder)));
            }
            foreach (string file in Directory.EnumerateFiles(source, "*", SearchOption.AllDirectories))
            {
                File.Copy(file, Path.Combine(target, Path.GetRelativePath(source, file)), true);
            }
        }
    }
}

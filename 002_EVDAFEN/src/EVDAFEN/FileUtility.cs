/*
 * Creates every directory that does not yet exist along a path, after turning alternate separators
 * into the platform separator.
 */
using System.IO;

namespace EVDAFEN
{
    public static class FileUtility
    {
        public static void EnsureDirectoryExists(string path)
        {
            // We're going to split apart the directories in the path and ensure each segment exists
            string[] segments = path.Replace(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar)
                                    .Split(Path.DirectorySeparatorChar);

            EnsureDirectoryExists(segments, segments.Length);
        }

        /// <summary>
        /// Checks the longest prefix first and recurses to shorter ones only when it is absent, so
        /// parents are created before children: for a/b/c with only a present it checks a/b/c, a/b,
        /// a, then creates a/b and a/b/c.
        /// </summary>
        private static void EnsureDirectoryExists(string[] pathComponents, int count)
        {
            if (count == 0)
            {
                return;
            }

            string pathSoFar = string.Join(Path.DirectorySeparatorChar.ToString(), pathComponents, 0, count);
            if (!Directory.Exists(pathSoFar))
            {
                EnsureDirectoryExists(pathComponents, count - 1);
                Directory.CreateDirectory(pathSoFar);
            }
        }
    }
}

/*
 * File helpers for this build: live-tile file creation returns an empty string, and byte writing
 * does nothing.
 */
namespace BradaVik
{
    public class FileIO
    {
        public static string CreateFileForLiveTile(string fileName, byte[] data)
        {
            return string.Empty;
        }

        public static void WriteAllBytes(string path, byte[] data)
        {
        }
    }
}

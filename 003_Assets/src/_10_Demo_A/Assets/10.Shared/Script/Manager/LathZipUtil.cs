using System.IO.Compression;

namespace LathGames.FileCompression.Net35.ZipUtil
{
    /// <summary>
    /// Unpacks the patch's zip files.
    /// </summary>
    public static class LathZipUtil
    {
        /// <summary>
        /// Extracts every entry of the zip file into the folder, over the files already there
        /// </summary>
        public static void Unzip(string targetPath, string zipFileName)
        {
            ZipFile.ExtractToDirectory(zipFileName, targetPath, true);
        }
    }
}

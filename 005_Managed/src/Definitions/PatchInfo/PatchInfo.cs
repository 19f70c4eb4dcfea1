/*
 * Describes one patch file and converts it to and from a single text line whose fields are
 * separated by double bars. CreatePatchInfoString writes path, extension, CRC, server file name,
 * size and build target, and CreatePatchInfoFromString reads them back by position, so both must
 * keep the same field order. NeedDownload is not part of the line and comes back false after a
 * round trip.
 */
using System;

namespace Inn.Network.API.Definitions.PatchInfo
{
    //============================================================
    //
    // 패치 데이터 
    //
    //============================================================
    public class PatchInfo
    {
        //------------------------------------------------------------
        // 필드
        //------------------------------------------------------------
        private string path;
        private string extension;
        private uint crc;
        private string fileNameInServer;
        private long fileSize;
        private string buildTarget;
        private bool needDownload;

        //------------------------------------------------------------
        // 생성자
        //------------------------------------------------------------
        public PatchInfo() { /* NONE */ }

        //------------------------------------------------------------
        // 프로퍼티
        //------------------------------------------------------------
        public string Path { get { return path; } set { path = value; } }
        public string Extension { get { return extension; } set { extension = value; } }
        public uint Crc { get { return crc; } set { crc = value; } }
        public string FileNameInServer { get { return fileNameInServer; } set { fileNameInServer = value; } }
        public long FileSize { get { return fileSize; } set { fileSize = value; } }
        public string BuildTarget { get { return buildTarget; } set { buildTarget = value; } }
        public bool NeedDownload { get { return needDownload; } set { needDownload = value; } }


        //------------------------------------------------------------
        // Static Method
        //------------------------------------------------------------
        public static PatchInfo CreatePatchInfoFromString( string data )
        {
            // Because a written line starts with the separator, element 0 is the empty text before
            // it and the fields start at index 1. A line written by CreatePatchInfoString splits
            // into eight pieces.
            string[] aStr = data.Split(new string[] { "||" }, System.StringSplitOptions.None );
            // Fewer than seven pieces means a field is missing, so the line gives null. Pieces
            // beyond index 6 are ignored.
            if (aStr.Length < 7)
                return null;

            PatchInfo info  = new PatchInfo();
            info.Path       = aStr[1];
            info.Extension  = aStr[2];
            // uint.Parse and long.Parse throw FormatException or OverflowException on bad numbers
            // rather than returning null.
            info.Crc        = uint.Parse(aStr[3]);
            info.FileNameInServer = aStr[4];
            info.FileSize   = long.Parse(aStr[5]);
            info.BuildTarget= aStr[6];

            return info;
        }

        public static string CreatePatchInfoString(PatchInfo info)
        {
            // Example: path a, extension b, CRC 5, name c, size 9 and target d give
            // ||a||b||5||c||9||d|| plus a newline.
            const string format = "||{0}||{1}||{2}||{3}||{4}||{5}||\n";
            return string.Format(format, info.Path, info.Extension, info.Crc, info.FileNameInServer, info.FileSize, info.BuildTarget);
        }
    }
}

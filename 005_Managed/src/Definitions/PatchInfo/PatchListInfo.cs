/*
 * Reads and writes a patch list as text. The first line is a revision number, the second is either
 * a root path or already a patch entry, and each later line is one patch entry. Parse builds
 * entries with PatchInfo.CreatePatchInfoFromString and Serialize writes them with
 * PatchInfo.CreatePatchInfoString, so both classes share one line format.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Linq;

namespace Inn.Network.API.Definitions.PatchInfo
{
    //============================================================
    //
    // 패치 리스트 
    //
    //============================================================
    public class PatchListInfo
    {
        //------------------------------------------------------------
        // 필드
        //------------------------------------------------------------
        private int revision;           // 버젼  
        private string patchRootPath;   // path root directory
        private PatchInfo[] patchInfoList; // patch data list

        //------------------------------------------------------------
        // 프로퍼티
        //------------------------------------------------------------
        public int Revision { get { return revision; } set { revision = value; } }
        public string PatchRootPath { get { return patchRootPath; } set { patchRootPath = value; } }
        public PatchInfo[] PatchInfoList { get { return patchInfoList; } set { patchInfoList = value; } }


        //------------------------------------------------------------
        // Static Method
        //------------------------------------------------------------
        public static PatchListInfo Parse( string data )
        {
            // Any exception becomes a null result, for example a missing second line, a
            // non-numeric revision or a bad number inside an entry.
            try
            {
                // AppendLine writes Environment.NewLine, which can be a carriage return plus a
                // newline. Splitting on the newline alone leaves the return, and the Trim calls
                // below strip it.
                string[] aLine = data.Split('\n');

                List<PatchInfo> lotPatchInfo = new List<PatchInfo>();

                int revision = Convert.ToInt32(aLine[0].Trim());
                string path = @"\";

                string line = aLine[1].Trim();
                // If the second line parses as an entry, the list has no root path and the
                // backslash default is kept. Otherwise the whole trimmed line becomes the root
                // path.
                if (PatchInfo.CreatePatchInfoFromString(line) != null)
                {
                    PatchInfo info = PatchInfo.CreatePatchInfoFromString(line);
                    lotPatchInfo.Add(info);
                }
                else
                {
                    path = aLine[1].Trim();
                }

                for (int i = 2; i < aLine.Length; ++i)
                {
                    line = aLine[i].Trim();
                    // Blank lines are skipped. Serialize produces one after every entry, because
                    // each entry already ends in a newline before AppendLine adds another.
                    if (!string.IsNullOrEmpty(line))
                    {
                        PatchInfo info = PatchInfo.CreatePatchInfoFromString(line);
                        lotPatchInfo.Add(info);
                    }
                }

                PatchListInfo patchListInfo = new PatchListInfo();
                patchListInfo.Revision = revision;
                patchListInfo.PatchRootPath = path;
                patchListInfo.PatchInfoList = lotPatchInfo.ToArray();

                return patchListInfo;
            }
            catch
            {
                return null;
            }
        }

        public string Serialize()
        {
            StringBuilder strb = new StringBuilder();
            strb.AppendLine(Revision.ToString());
            strb.AppendLine(PatchRootPath);

            // PatchInfoList must be set before serializing, since foreach over a null array
            // throws.
            foreach (var info in PatchInfoList)
            {
                strb.AppendLine(PatchInfo.CreatePatchInfoString(info));
            }

            return strb.ToString();
        }
    }
}

/*
 * Appends lines to a log file in the user's personal folder, named from a prefix. The static Log
 * writes through the logger held by GameInstance and reopens the file in append mode for each
 * message.
 */
using System;
using System.IO;
using System.Text;


public class CommonLocalLogger
{
    const string fileNameSuffix = "_Log.txt";

    public CommonLocalLogger(string fileNamePrefix)
    {
        string fileName = fileNamePrefix + fileNameSuffix;
        var folderPath = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        path = folderPath + @"/" + fileName;
    }
    
    public static void Log(string msg)
    {
        var logger = GameInstance.Instance.LocalLogger;
        using (var writer = new StreamWriter(logger.path, true, Encoding.UTF8))
        {
            writer.WriteLine(msg);
        }
    }

    string path;
}

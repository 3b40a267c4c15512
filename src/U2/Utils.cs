/*
 * Creates each missing folder of a backslash-separated file path, starting below the first
 * segment. It does nothing when the file itself exists.
 */
using System.IO;

namespace U2
{
    public class Utils
    {
        public Utils()
        {
        }

        public static void CreateDir(string filefullpath)
        {
            if (File.Exists(filefullpath))
            {
                return;
            }

            // With no backslash, LastIndexOf returns -1 and Substring throws. For C:\a\b\f.txt,
            // the folders C:\a and then C:\a\b are created.
            string path = filefullpath.Substring(0, filefullpath.LastIndexOf('\\'));

            string[] dirs = path.Split('\\');

            if (dirs.Length > 1)
            {
                string allPath = dirs[0];
                for (int i = 1; i < dirs.Length; i++)
                {
                    allPath += "\\" + dirs[i];
                    if (!Directory.Exists(allPath))
                    {
                        Directory.CreateDirectory(allPath);
                    }
                }
            }
            return;
        }
    }
}

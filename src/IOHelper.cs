/// <summary>
/// IO帮助类
/// </summary>

using System.IO;
using UnityEngine;

public class IOHelper
{
    /// <summary>
    /// 文件是否存在
    /// </summary>
    public static bool IsFileExists(string fileName)
    {
        // Both checks return false for a path of the other kind; a directory is not a file for
        // File.Exists.
        return File.Exists(fileName);
    }

    /// <summary>
    /// 目录是否存在
    /// </summary>
    public static bool IsDirectoryExists(string fileName)
    {
        return Directory.Exists(fileName);
    }

    /// <summary>
    /// 创建文件
    /// </summary>
    public static void CreateFile(string fileName, string content)
    {
        // An existing file's text is appended after the new content: a file holding "abc" becomes
        // "xabc" after CreateFile with "x".
        if (File.Exists(fileName))
        {
            using (StreamReader sReader = new StreamReader(fileName))
            {
                content += sReader.ReadToEnd();
            }
        }
        StreamWriter sWriter = File.CreateText(fileName);
        sWriter.Write(content);
        sWriter.Close();
    }

    /// <summary>
    /// 创建目录
    /// </summary>
    public static void CreateDirectory(string fileName)
    {
        // Returns early for an existing directory; otherwise Directory.CreateDirectory also
        // creates any missing parent folders.
        if (IsDirectoryExists(fileName))
            return;
        Directory.CreateDirectory(fileName);
    }
}

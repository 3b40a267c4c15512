/*
 * Saves and loads JSON text as "<fileName>.json" inside a subfolder of
 * Application.persistentDataPath, creating the subfolder whenever it is missing.
 */
using UnityEngine;
using System.IO;

public class DataSaveHelper
{
    //json数据存储上限
    //Application.datapath            //只读
    //Application.streamingAssetsPath //只读
    //Application.persistentDataPath  //读写


    public static void WriteDataToFile(string folderName,string fileName, string jsonString)
    {
        try
        {
            string folderPath = Path.Combine(Application.persistentDataPath, folderName);
            var dir = new DirectoryInfo(folderPath);
            if (!dir.Exists) { dir.Create(); }

            // For folder "save" and file "player" the path is persistentDataPath/save/player.json,
            // so fileName is given without an extension.
            string filePath = Path.Combine(folderPath, fileName + ".json");

            //写入json数据
            File.WriteAllText(filePath, jsonString);
        }
        catch(System.Exception ex)
        {
            // Errors are only logged, so the caller gets no sign that the write failed.
            Logger.E("write error",ex);
        }
    }

    public static string ReadDataFromFile(string folderName, string fileName)
    {
        string folderPath = Path.Combine(Application.persistentDataPath, folderName);
        var dir = new DirectoryInfo(folderPath);
            if (!dir.Exists) { dir.Create(); }

            string filePath = Path.Combine(folderPath, fileName + ".json");

        // A missing file returns null; other IO errors in this method are not caught.
        if (!File.Exists(filePath))
        {
            return null;
        }

        //读取json数据
        return File.ReadAllText(filePath);
    }
}

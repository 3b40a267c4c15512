/*
 * Instance helpers that replace a text file's contents with a string and read a whole text file
 * back.
 */
using System;
using UnityEngine;
using System.IO;

public class FileReadWriteManager
{
    // 输入string格式   
    public void WriteTextFile(string pathAndName, string stringData)
    {
        FileInfo fileInfo = new FileInfo(pathAndName);
        if (fileInfo.Exists)//如果文件存在，则删除文件
        {
            // The old file is deleted and recreated, so none of its earlier contents remain; write
            // errors are not caught.
            fileInfo.Delete();
        }

        using (StreamWriter sw = fileInfo.CreateText())
        {
            sw.Write(stringData);
            sw.Close();
        }

    }

    // 读取txt格式
    public   string ReadTextFile(string pathAndName)
    {
        string dataFromFile = string.Empty;
        try
        {
            //使用流的形式读取
            using (StreamReader sr = File.OpenText(pathAndName))
            {
                dataFromFile = sr.ReadToEnd();
                //关闭流
                sr.Close();
            }
        }
        catch(Exception err)
        {
            // Read errors are logged and an empty string is returned, so a missing file and an
            // empty file look alike.
            Logger.E("ReadTextFile",err);
        }
        return dataFromFile;
    }
}

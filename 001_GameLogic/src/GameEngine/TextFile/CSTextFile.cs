/*
 * Static helpers that treat the file at path + "/" + filename as a list of text lines. CreateFile
 * appends one line, creating the file first when it is absent. LoadFile returns every line, and
 * DeleteFile removes the file.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;

namespace GameEngine.TextFile
{
    public class CSTextFile
    {
        /// <summary>
        /// 创建文件。  
        /// </summary>
        /// <param name="path">文件路径。</param>
        /// <param name="filename">文件名称。</param>
        /// <param name="info">写入的内容。</param>
        public static void CreateFile(string path, string filename, string info)
        {
            StreamWriter sw;
            // Each call adds info plus a line terminator at the end, so repeated calls build the
            // file up line by line.
            FileInfo t = new FileInfo(path + "/" + filename);
            if (!t.Exists)
            {
                sw = t.CreateText();
            }
            else
            {
                sw = t.AppendText();
            }
            sw.WriteLine(info);
            sw.Close();
            sw.Dispose();
        }



        /// <summary>
        /// 读取文件。  
        /// </summary>
        /// <param name="path">文件路径。</param>
        /// <param name="filename">文件名称。</param>
        /// <returns></returns>
        public static ArrayList LoadFile(string path, string filename)
        {
            // Returns null when the file is missing or cannot be opened, and an empty ArrayList
            // for an empty file.
            if (!File.Exists(path + "/" + filename))
            {
                return null;
            }

            StreamReader sr;

            try
            {
                sr = File.OpenText(path + "/" + filename);
            }
            catch (Exception e)
            {
                Debug.LogError(e.Message);
                return null;
            }
            string line;
            ArrayList arrlist = new ArrayList();
            // ReadLine strips the line terminators, so each item is the line's text as a string.
            while ((line = sr.ReadLine()) != null)
            {
                arrlist.Add(line);
            }
            sr.Close();
            sr.Dispose();
            return arrlist;
        }

        /// <summary>
        /// 删除文件。【不进行错误检查】
        /// </summary>
        /// <param name="path"></param>
        /// <param name="filename"></param>
        public static void DeleteFile(string path, string filename)
        {
            // File.Delete does not throw for a missing file, but it does throw when the directory
            // is missing.
            File.Delete(path + "/" + filename);
        }
    }
}

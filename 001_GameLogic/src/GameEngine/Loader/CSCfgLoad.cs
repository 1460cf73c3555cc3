/*
 * Loads tab-separated config tables as lists of rows, each row a dictionary from column name to
 * cell text, and caches each result by its request path for the life of the process. A static
 * constructor reads a directory prefix from a Resources text asset. LoadTxtData first tries that
 * prefix on disk, then the project's Cfg/Tgt folder. Failing both, it reads a TextAsset, either
 * straight from Resources or from text registered earlier through SetCfgRes. Disk files are parsed
 * line by line through ReadText, and text assets through GetResStringDiy.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using UnityEngine;
using Object = UnityEngine.Object;


namespace GameEngine.Loader
{
    public class CSCfgLoad
    {
        //load Cfg/act下文件
        static Dictionary<String, List<Dictionary<String, string>>> m_dictTextData = new Dictionary<string, List<Dictionary<string, string>>>();
        static Dictionary<string, string> m_cfg = new Dictionary<string, string>();
        /// <summary>
        /// Prefix that GetFilePath puts in front of a requested name; it holds the whole text of
        /// the Directory asset.
        /// </summary>
        static string m_ResPath;
        /// <summary>
        /// The etc_out copy is used only when its file exists under Application.dataPath on disk;
        /// otherwise the etc copy is loaded.
        /// </summary>
        static CSCfgLoad()
        {
            var dataDirectorPath = Application.dataPath + "/Resources/etc_out/Directory.txt";
            if (File.Exists(dataDirectorPath))
            {
                Object obj = Resources.Load("etc_out/Directory", typeof(TextAsset));
                m_ResPath = (obj as TextAsset).text;
            }
            else
            {
                Object obj = Resources.Load("etc/Directory", typeof(TextAsset));
                m_ResPath = (obj as TextAsset).text;
            }
        }

        public static List<Dictionary<string, string>> LoadTxtData(string url)
        {
            Dictionary<String, string> dictData = new Dictionary<String, string>();
            // A cached list is returned as is, so later changes to the file are not seen and every
            // caller shares the same row dictionaries.
            if (m_dictTextData.ContainsKey(url))
            {
                return m_dictTextData[url];
            }

            // GetFilePath tests for the name without the .txt suffix, while the check below adds
            // the suffix.
            var TxtPath = GetFilePath(url);
            string fileFullName = TxtPath + ".txt";
            if (File.Exists(fileFullName))
            {
                List<Dictionary<string, string>> list = new List<Dictionary<string, string>>();
                StreamReader m_StreamReader = new StreamReader(fileFullName, System.Text.Encoding.Default);
                // The first line is read with an empty header map, so it comes back keyed by
                // column index ("0", "1", ...) with the column names as values and becomes
                // list[0]; each later row looks its keys up in it.
                dictData = ReadText(m_StreamReader, dictData);
                list.Add(dictData);

                while (!m_StreamReader.EndOfStream)
                {
                    Dictionary<string, string> dict = ReadText(m_StreamReader, dictData);
                    // Lines whose first field is empty or a single space give an empty row and are
                    // skipped.
                    if (dict.Count == 0)
                    {
                        continue;
                    }
                    else
                    {
                        list.Add(dict);
                    }
                }
                m_dictTextData[url] = list;

                return list;
            }
            else
            {
                Object obj1 = Resources.Load("etc/VersionsType", typeof(TextAsset));
                string textAsset;
                // 本地开发不从md5目录里加载真实文件
                if ((obj1 as TextAsset).text == "Develop")
                {
                    Object obj = Resources.Load("Cfg/Tgt/" + url, typeof(TextAsset));
                    textAsset = (obj as TextAsset).text;
                }
                else
                {
                    // Only the file-name part of url is the key into text registered by SetCfgRes;
                    // when nothing is registered under it, the Resources copy is used.
                    var fileName = Path.GetFileName(url);
                    textAsset = GetRes(fileName);
                    if(textAsset == null)
                    {
                        Object obj = Resources.Load("Cfg/Tgt/" + url, typeof(TextAsset));
                        textAsset = (obj as TextAsset).text;
                    }
                }

                List<Dictionary<string, string>> data = GetResStringDiy(textAsset);
                m_dictTextData[url] = data;
                return data;
            }
        }

        /// <summary>
        /// The first text registered for a name wins; later calls with the same name are ignored.
        /// </summary>
        public static void SetCfgRes(string name, string txt)
        {
            if (m_cfg.ContainsKey(name))
                return;
            m_cfg[name] = txt;
        }

        public static string GetRes(string name)
        {
            if (m_cfg.ContainsKey(name))
            {
                return m_cfg[name];
            }    
            
            return null;
        }

        static Dictionary<string, string> ReadText(StreamReader m_StreamReader, Dictionary<string, string> retRowfirstList)
        {
            Dictionary<string, string> dict = new Dictionary<string, string>();
            string lineStr = m_StreamReader.ReadLine();
            string[] lineData = lineStr.Split('\t');
            for (int i = 0; i < lineData.Length; ++i)
            {
                // A blank first field ends the row at once, which is how blank lines become empty
                // dictionaries.
                if (lineData[0] == " " || lineData[0] == "")
                {
                    break;
                }
                else
                {
                    // With a header map, column i is named by header["i"], so a row must not have
                    // more tab fields than the header. Example: header {"0":"id","1":"hp"} and the
                    // line "7\t30" give {id:7, hp:30}.
                    if(retRowfirstList.Count != 0)
                        dict[retRowfirstList[i.ToString()]] = lineData[i];
                    else
                        dict[i.ToString()] = lineData[i];
                }
            }
            return dict;
        }

        //diy目录使用
        public static List<Dictionary<string, string>> GetResStringDiy(string name)
        {
            List<Dictionary<string, string>> returnValue = new List<Dictionary<string, string>>();

            // Splits on CRLF only and drops empty lines; the first remaining line supplies the
            // column names.
            var splitString = name.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            for (int j = 0; j < splitString.Length; ++j)
            {
                Dictionary<string, string> dict = new Dictionary<string, string>();
                for (int i = 0; i < splitString[j].Split('\t').Length; ++i)
                {
                    if (splitString[j].Split('\t')[0] == "" || splitString[j].Split('\t')[0] == " ")
                    {
                        break;
                    }
                    else
                    {
                        // Row 0 is included as well, mapped onto itself, so "id\thp\r\n7\t30"
                        // gives [{id:id,hp:hp},{id:7,hp:30}]; on the disk path, row 0 is keyed by
                        // index instead.
                        dict[splitString[0].Split('\t')[i].ToString()] = splitString[j].Split('\t')[i].ToString();
                    }
                }

                if (dict.Count != 0)
                {
                    returnValue.Add(dict);
                }
            }
            return returnValue;
        }

        static string GetFilePath(string filename)
        {
            var fullFile = m_ResPath + filename;
            if (File.Exists(fullFile))
            {
                return fullFile;
            }

            // Falls back to the Cfg/Tgt folder without checking that the file exists; the
            // existence check in LoadTxtData decides which branch is taken.
            return Application.dataPath + "/Resources/Cfg/Tgt/" + filename;
        }
    }
}

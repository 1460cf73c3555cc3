/*
 * Holds a static list that ReadUnCompressList fills from UnCompressList.txt in the Assets folder,
 * one entry per non-empty line with duplicates dropped. If the file is missing, the list is left
 * unchanged.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;

public class SCR_FindUnCompressTexture : MonoBehaviour{
	/// <summary>
	/// The list is static, so its entries persist across instances and a repeated read adds only
	/// new lines.
	/// </summary>
	private static List<string> lstUnCompress = new List<string>();

	void Awake()
	{
		
	}
	
	private static void FindUnCompressTexture()
	{
		
	}
	
	private static bool bIsFileExists(string sPath)
	{
		FileInfo fi = new FileInfo (sPath);
		if (!fi.Exists) {
			return false;
		}
		
		return true;
	}
	
	private static void ReadUnCompressList()
	{
		if (!bIsFileExists (Application.dataPath + "/UnCompressList.txt")) {
			return;
		}
		
		StreamReader swr = new StreamReader(Application.dataPath + "/UnCompressList.txt", System.Text.Encoding.UTF8);
		
		while (!swr.EndOfStream) {
			string sCurLine = swr.ReadLine();
			if (sCurLine != null && sCurLine != "") {
				sCurLine = sCurLine.Split(new string[]{"\r\n"}, System.StringSplitOptions.RemoveEmptyEntries)[0];
				if (!lstUnCompress.Contains(sCurLine)) {
					lstUnCompress.Add(sCurLine);
				}
			}
		}
		
		swr.Close ();
		swr.Dispose ();
	}
	
}

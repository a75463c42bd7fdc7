/*
 * Reads and writes small text save files chosen by FileId, one record per line. WriteFile writes
 * key#value records and ReadFile parses them back into KeyValuePair objects, while
 * WriteTutorialFile writes Vector3 constructor text instead. The single instance comes from
 * Instance().
 */
using UnityEngine;
using System.Collections;
using System;

public class CM_FileManager
{
	//###### ENUMERATIONS ######
	public class KeyValuePair
	{
		public string	m_strKey;
		public float 	m_fValue;
	}
	
	public enum FileId
	{
		FILEID_NONE	= -1,
		
		FILEID_TRAIL,
		FILEID_TUTORIAL_TRAIL
	}
	
	//###### MEMBERS ######
	private System.Collections.Generic.Dictionary <FileId, string> m_filenameMap;
	/// <summary>
	/// Separator between key and value; ReadFile splits on every character of this string.
	/// </summary>
	private string m_strSeparator = "#";
	
	//###### SINGLETON ######
	private static CM_FileManager m_rSingleton = null;
	
	//###### INIT ######
	private CM_FileManager () 
	{
		m_filenameMap = new System.Collections.Generic.Dictionary <FileId, string>();
		m_filenameMap.Add(FileId.FILEID_TRAIL, "trail_savedata.bin");
		m_filenameMap.Add(FileId.FILEID_TUTORIAL_TRAIL, "tutorial_trail_savedata.bin");
	}
	
	//###### INTERFACE ######
	public void WriteFile (FileId eFileID, string strKey, float fValue, bool bAppend)
	{
		// With bAppend false the file is overwritten; e.g. key "a" and value 1.5 write the line
		// a#1.5, with the number formatted in the current culture.
		System.IO.StreamWriter outFile = new System.IO.StreamWriter(m_filenameMap [eFileID], bAppend);
		outFile.Write(strKey + m_strSeparator + fValue +"\n");
		outFile.Close(); //chiude il file per liberare memoria
	}
	
	public void WriteTutorialFile (float fXValue, float fYValue, float fZValue, bool bAppend)
	{
		System.IO.StreamWriter outFile = new System.IO.StreamWriter(m_filenameMap [FileId.FILEID_TUTORIAL_TRAIL], bAppend);
		// Lines look like a C# array element, e.g. a tab, comma, tab, then new Vector3(1f, 2f,
		// 3f), and carry no # separator.
		outFile.Write("\t,\t" + "new Vector3(" + fXValue + "f, " + fYValue + "f, " + fZValue + "f)\n");
		outFile.Close(); //chiude il file per liberare memoria
	}
	
	public System.Collections.ArrayList ReadFile (FileId eFileID)
	{
		System.Collections.ArrayList arrRetVal = new System.Collections.ArrayList();
		
		string strLine = "-";
		System.IO.StreamReader inFile = null;
		
		try
		{
			inFile = new System.IO.StreamReader(m_filenameMap [eFileID]);
			
			strLine = inFile.ReadLine();
			while (strLine != null)
			{
				string[] strSeparated = strLine.Split (m_strSeparator.ToCharArray());
				KeyValuePair pInfo = new KeyValuePair();
				pInfo.m_strKey = strSeparated[0];
				// Only the first two fields are used; a line without # makes index 1 throw, and
				// that exception is not caught here.
				pInfo.m_fValue = float.Parse(strSeparated[1]);
				
				arrRetVal.Add(pInfo);
				strLine = inFile.ReadLine();
			}
		}
		catch (System.IO.FileNotFoundException e)
		{
			// A missing file yields an empty list instead of an exception; the error is logged
			// only in debug builds.
			if (Debug.isDebugBuild) //display this critical error message only in debug mode
				Debug.LogError("CM_FileManager.ReadFile: File " + m_filenameMap[eFileID] + " non trovato! - " + e.StackTrace);
		}
		finally
		{
			if (inFile != null)
				inFile.Close();
		}
		
		return arrRetVal;
	}
	
	public static CM_FileManager Instance()
	{
		if (m_rSingleton == null)
			m_rSingleton = new CM_FileManager();
		
		return m_rSingleton;
	}
	
}

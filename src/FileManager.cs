/*
 * Loads and saves the list of UserInfoRegister records in a device file whose path comes from
 * Untils.GetFilePathFromDevice with the key "userInfo". A lazily created shared instance is
 * exposed through Current. Both methods log any exception and swallow it instead of throwing.
 */
using UnityEngine;
using System.Collections.Generic;
using KGFUtils.Settings;
using System.IO;
using System;

public class FileManager
{

	private static FileManager instance;

	public FileManager ()
	{
		
	}

	public static FileManager Current {
		get {
			return instance ?? (instance = new FileManager ());
		}
	}

	public List<UserInfoRegister> ReadFile()
	{
		try
		{
			string path = Untils.GetFilePathFromDevice("userInfo");
			string filecontent = File.ReadAllText(path);
			// An empty file returns null, the same result as a read error, so callers cannot tell
			// the two apart.
			if(string.IsNullOrEmpty(filecontent))
			{
				return null;
			}
			else
			{
				List<UserInfoRegister> userInfos =  GenericSerializer<List<UserInfoRegister>>.DeserializeFromFile(path);
				Debug.Log("========user data========="+userInfos.Count);
				return userInfos;
			}
			  
		} 
		catch(Exception e) 
		{
			Debug.Log("======Error==Read file========"+e.Message);
		}
		
		return null;
	}
		

		
	
	public void WriteFile(List<UserInfoRegister> userInfos)
	{
		try
		{
			string datareport = GenericSerializer<List<UserInfoRegister>>.SerializeToString(userInfos);
            Debug.Log("UserInfos Serialize datareport:" +datareport);
            string path = Untils.GetFilePathFromDevice("userInfo");

            Debug.Log("UserInfos File Path:" +path);
            // Replaces any existing file content with the whole serialized list.
            File.WriteAllText (path, datareport);
		}
		catch(Exception e)
		{
			Debug.Log("========ERROR Write Data========"+e.Message);
		}
	}
		
		
}

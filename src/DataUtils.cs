/*
 * Saves strings as files named fileName.json under Application.persistentDataPath, encrypting each
 * write with StringCipher. Retrieve also accepts plain-text files: it rewrites them encrypted and
 * returns the text unchanged, leaving its result in ObjectTray. ShuffleList is a separate helper
 * that returns a list in random order.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public static class DataUtils
{

    static string currentFilePath = Application.persistentDataPath + "/";
    /// <summary>
    /// Holds the last Retrieve result, decrypted, or null when the file was missing.
    /// </summary>
    public static string ObjectTray { get; private set; }

    public static void Store(string objectToStore, string fileName)
    {
		string path = GetPath(fileName);
		// Create file and write encrypted JSON string to it
		using (TextWriter textWriter = File.CreateText(path))
			textWriter.Write(StringCipher.Encrypt(objectToStore));
	}

    public static string Retrieve(string _fileName)
    {
		DebugTools.Debugger.LogDebug(".... " + _fileName);
		string path = GetPath(_fileName);

		FileInfo fileInfo = new FileInfo(path);

		
		

		if (fileInfo.Exists)
		{
			using (TextReader textReader = new StreamReader(path))
				ObjectTray = textReader.ReadToEnd();
		}
		else
		{
			ObjectTray = null;
			DebugTools.Debugger.LogDebug(path + " not found");
		}

		if (ObjectTray != null)
		{
			// Decrypt the object (if object is not encrypted, stores it again as encrypted)
			if (!StringCipher.IsEncrypted(ObjectTray))
				Store(ObjectTray, _fileName);
			else
				ObjectTray = StringCipher.Decrypt(ObjectTray);
		}

		return ObjectTray;
    }

    // Store and overwrite if needed
    public static void Update(string objectToUpdate, string fileName)
    {
        // Deleting only a file that exists keeps Delete from logging its not-found error on a
        // first save.
        string path = GetPath(fileName);
        FileInfo fileInfo = new FileInfo(path);

        if (fileInfo.Exists)
        {
            Delete(fileName);
        }

        // Store file overwriting old one
        Store(objectToUpdate, fileName);
    }


    /// <summary>
    /// A missing file is logged as an error rather than thrown.
    /// </summary>
    public static void Delete(string fileName)
    {
        string path = GetPath(fileName);

        FileInfo fileInfo = new FileInfo(path);

        if (fileInfo.Exists)
        {
            fileInfo.Delete();
        }
        else
            DebugTools.Debugger.LogError("You can not delete " + path + " because it does not exist.");
    }

    /// <summary>
    /// Builds the path and creates the folder when it is absent. For example, "save" maps to
    /// persistentDataPath/save.json.
    /// </summary>
    static string GetPath(string objectId)
    {
        string saveFilePath = currentFilePath + objectId + ".json";

        DirectoryInfo dir = new DirectoryInfo(currentFilePath);

        if (!dir.Exists)
            dir.Create();

        return saveFilePath;
    }

    public static List<T> ShuffleList<T>(List<T> input)
    {
        List<T> aux = new List<T>(input);
        List<T> result = new List<T>();

        while (aux.Count > 0)
        {
            // Range with int arguments excludes the maximum, so picks run from 0 to Count-1.
            // Removing each pick puts every element in the result exactly once, and input itself
            // is left unchanged.
            int random = UnityEngine.Random.Range(0, aux.Count);

            result.Add(aux[random]);
            aux.RemoveAt(random);
        }

        return result;
    }
}

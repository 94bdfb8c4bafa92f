/*
 * Reads and writes text files named fileName.fileExtension under Application.persistentDataPath,
 * optionally encrypted with StringCipher. Load returns plain text and rewrites the file so its
 * stored form matches the encrypt argument.
 */
using UnityEngine;
    using System;
    using System.IO;

    public class FileUtils
    {
	public static bool Exists(string fileName, string fileExtension)
	{

		var fileInfo = new FileInfo(GetPath(fileName, fileExtension));

		return fileInfo.Exists;
	}


	public static void CopyToPersistentDataPath(string fileName, string fileExtension)
	{
		// The Resources asset is found by fileName alone and is always saved encrypted with the
		// given extension.
		TextAsset file = Resources.Load<TextAsset>(fileName);

		Save(file.text, fileName, fileExtension, true);
	}

	public static string Load(string fileName, string fileExtension, bool encrypt)
	{
		string path = GetPath(fileName, fileExtension);
		string text = null;
		
		// StreamReader throws if the file is missing. An out-of-memory read is logged and leaves
		// text null.
		using (TextReader textReader = new StreamReader(path))
		{
			try
			{
				text = textReader.ReadToEnd();
			}
			catch (OutOfMemoryException e)
			{
				DebugTools.Debugger.LogError("Out of memory detected loading " + fileName + "." + fileExtension + "." + Environment.NewLine + e.Message);
			}
            textReader.Close();
        }

		// A file encrypted on disk while encrypt is false is rewritten plain. A plain file with
		// encrypt true is rewritten encrypted.
		if (StringCipher.IsEncrypted(text))
		{
			text = StringCipher.Decrypt(text);
			if(!encrypt)
				Save(text, fileName, fileExtension, false);
		}else if (encrypt)
			Save(text, fileName, fileExtension, true);
        
        

		return text;
	}

	public static void Save(string textToStore, string fileName, string fileExtension, bool encrypt)
	{
			// CreateText overwrites an existing file. Unlike DataUtils, the folder is not created
			// here.
			using (TextWriter textWriter = File.CreateText(GetPath(fileName, fileExtension)))
            {
				textWriter.Write(encrypt ? StringCipher.Encrypt(textToStore) : textToStore);
                textWriter.Flush();
				textWriter.Close();
            }
	}

	public static void Delete(string fileName, string fileExtension)
	{
		// A missing file is silently ignored.
		if (Exists(fileName, fileExtension))
			File.Delete(GetPath(fileName, fileExtension));
	}

	public static string GetPath(string fileName, string fileExtension)
	{
		return Application.persistentDataPath + "/" + fileName + "." + fileExtension;
	}
	}

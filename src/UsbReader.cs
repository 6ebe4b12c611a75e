/*
 * Reads or writes a whole text file, logging any exception instead of throwing it.
 */
using System;
using UnityEngine;
using System.IO;

public static class UsbReader {

	public static string Read (string filePath) {

	    // This value is returned unchanged if the file can't be read, so callers get an empty
	    // string on failure.
	    string json = string.Empty;

        try
        {
            using (StreamReader sr = new StreamReader(filePath))
            {
                json = sr.ReadToEnd();
                sr.Close();
            }
        }
        catch (Exception ex)
        {
            Debug.LogError(ex.Message);
        }
	    return json;

	}

    /// <summary>
    /// Overwrites the file unless append is set, and returns false only when an exception was
    /// caught.
    /// </summary>
    public static bool Write (string filePath, string data, bool append = false)
    {
        try
        {
            using (StreamWriter sw = new StreamWriter(filePath, append))
            {
                sw.Write(data);
                sw.Close();
            }
        }
        catch (Exception ex)
        {
            Debug.LogError(ex.Message);
            return false;
        }
        return true;
    }

}

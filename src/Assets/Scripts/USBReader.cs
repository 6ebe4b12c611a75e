/*
 * Reads and writes whole text files by path, logging any exception through Unity's console instead
 * of throwing it.
 */
using System;
using System.IO;
using UnityEngine;

namespace Assets.Scripts
{
    public static class USBReader
    {
        /// <summary>
        /// Returns the full file text, or an empty string when opening or reading fails, so a
        /// caller cannot tell a failed read from an empty file.
        /// </summary>
        public static string Read(string filePath)
        {
            string content = string.Empty;
            try
            {
                using (StreamReader reader = new StreamReader(filePath))
                {
                    content = reader.ReadToEnd();
                    reader.Close();
                }
            }
            catch (Exception e)
            {
                Debug.LogError(e.Message);
            }
            return content;
        }

        /// <summary>
        /// Overwrites any existing file because append is false, and reports a failure as false
        /// after logging it.
        /// </summary>
        public static bool Write(string filePath, string data)
        {
            try
            {
                using (StreamWriter writer = new StreamWriter(filePath, false))
                {
                    writer.Write(data);
                    writer.Close();
                }
            }
            catch (Exception e)
            {
                Debug.LogError(e.Message);
                return false;
            }
            return true;
        }
    }
}

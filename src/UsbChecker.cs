/*
 * Finds the first drive, in the order Directory.GetLogicalDrives returns them, whose root holds
 * the marker file. It stores that file's full path for AttackScene to write to. When no drive
 * matches, path keeps its last value.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class UsbChecker : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
    private IEnumerator coroutine;
    public string path;
    IEnumerator WaitForCheck(float waitTime)
    {
        while (true)
        {
            yield return new WaitForSeconds(waitTime);
            CheckForUSB();
        }
    }

    /// <summary>
    /// Returns true if a usb drive is found
    /// </summary>
    /// <returns></returns>
    public bool CheckForUSB() {
        string[] driveLetters = Directory.GetLogicalDrives();

        foreach (string d in driveLetters)
        {
            Debug.Log(d);
            // Drive names end in a separator on Windows, such as E:\, so this gives the file at
            // the drive root.
            string filePath = d + "_ggj2018data.txt";
            if (File.Exists(filePath))
            {
                path = filePath;
                print("The file exists and the game must do something now.");
                return true;
            }
        }
        print("No USB found with this file");
        return false;
    }
}

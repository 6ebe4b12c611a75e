/*
 * Polls the root of every logical drive on a timer for a marker file and passes its path to
 * usbHandler. shouldReadUsb latches after a read and resets only on a scan that finds the file on
 * no drive. So a drive left plugged in triggers Execute once, and it can trigger again only after
 * being removed and reinserted.
 */
using System.Collections;
using System.IO;
using UnityEngine;

namespace Assets.Scripts
{
    internal class UsbController : MonoBehaviour
    {
        public Assets.Scripts.Globby.UsbHandler usbHandler;
        public float checkTimer;

        private IEnumerator coroutine;
        private bool shouldReadUsb = true;

        void Start()
        {
            // checkTimer is read once here, so changing it later does not alter the polling
            // interval.
            coroutine = WaitForCheck(checkTimer);
            StartCoroutine(coroutine);
        }

        private IEnumerator WaitForCheck(float waitTime)
        {
            while (true)
            {
                yield return new WaitForSeconds(waitTime);
                CheckForUSB();
            }
        }

        public void CheckForUSB()
        {
            string[] drives = Directory.GetLogicalDrives();
            foreach (string drive in drives)
            {
                // The file name is appended to each root string exactly as GetLogicalDrives
                // returns it. The first drive holding the file ends the scan.
                string filePath = drive + "_ggj2018data.txt";
                if (File.Exists(filePath))
                {
                    if (shouldReadUsb)
                    {
                        print("The file exists and the game must do something now.");
                        usbHandler.Execute(filePath);
                        shouldReadUsb = false;
                    }
                    return;
                }
            }
            print("No USB filefound with this file");
            shouldReadUsb = true;
        }
    }
}

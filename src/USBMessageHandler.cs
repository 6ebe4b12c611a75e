/*
 * Polls every second for the marker file on any drive and drives the overlay from the result. It
 * shows an insert prompt while the file is absent and a remove prompt after a send, until the
 * drive is taken out. The image, the background and one text are switched together.
 * removeMessageActivated, set by AttackScene, keeps the remove prompt up across polls.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class USBMessageHandler : MonoBehaviour {

    public Text insertMessage;
    public Text removeMessage;
    public GameObject background;
    private IEnumerator coroutine;
    public bool removeMessageActivated;

    private void Start()
    {
        coroutine = WaitForCheck(1f);
        StartCoroutine(coroutine);
    }

    IEnumerator WaitForCheck(float waitTime)
    {
        while (true)
        {
            yield return new WaitForSeconds(waitTime);
            CheckForUSB();
        }
    }

    public void CheckForUSB()
    {
        string[] driveLetters = Directory.GetLogicalDrives();

        foreach (string d in driveLetters)
        {
            string filePath = d + "_ggj2018data.txt";
            if (File.Exists(filePath))
            {
                // Hides the insert prompt once the file appears, but not while the remove prompt
                // is up.
                if (gameObject.GetComponent<Image>().IsActive() && removeMessageActivated == false)
                {
                    ActivateInsertMessage(false);
                }
                return;
            }
            
        }
        print("No USB found with this file");
        // Disabling the image makes IsActive false, and the flag was just cleared. So the insert
        // prompt is shown on every poll that finds no file.
        removeMessageActivated = false;
        ActivateRemoveMessage(false);
        if (gameObject.GetComponent<Image>().IsActive() == false && removeMessageActivated == false) {
            ActivateInsertMessage(true);
        }

        return;
    }

    public void ActivateInsertMessage(bool activate)
    {
        gameObject.GetComponent<Image>().enabled = activate;
        insertMessage.enabled = activate;
        background.SetActive(activate);
    }

    public void ActivateRemoveMessage(bool activate)
    {
        gameObject.GetComponent<Image>().enabled = activate;
        removeMessage.enabled = activate;
        background.SetActive(activate);
    }

    public void ActivateMessage(bool activate)
    {
        // Unlike the two methods above, this switches the whole object, which also stops the
        // polling coroutine.
        gameObject.SetActive(activate);
    }
}

/*
 * Collects the attacks placed on the grid and writes them to the marker file as one JSON object
 * when a drive with that file is found. It then clears the list and resets the board for the next
 * round. AttackObjectData copies each value into public fields because JsonUtility writes public
 * fields and not properties. SlotHandler adds entries to the list, and SendingAttack empties it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class AttackObjectData
{

    private Vector2 targetPosition;
    private AttackType attackType;

    /// <summary>
    /// These fields are set only through the property setters below, and they are the ones that
    /// appear in JsonConverter's output.
    /// </summary>
    public float TargetPositionJsonX;
    public float TargetPositionJsonY;
    public int AttackTypeJson;

    public Vector2 TargetPosition
    {
        get { return targetPosition; }
        set
        {
            targetPosition = value;
            TargetPositionJsonX = targetPosition.x;
            TargetPositionJsonY = targetPosition.y;
        }
    }

    public AttackType AttackType
    {
        get { return attackType; }
        set
        {
            attackType = value;
            AttackTypeJson = (int)attackType;
        }
    }

}

public class AttackScene : MonoBehaviour
{
    public USBMessageHandler usbm;
    public Text roundsLeft;

    public List<AttackObjectData> attacks = new List<AttackObjectData>();
    /// <summary>
    /// The field is static, so the count is kept across scene loads. It starts at 5 and falls by
    /// one per send, so 5 becomes "Rounds left: 4".
    /// </summary>
    public static int roundsLeftCounter = 5;

    public void SendingAttack()
    {
        if (GetComponent<UsbChecker>().CheckForUSB())
        {
            string json = "{ \"Items\" : [ ";
            foreach (AttackObjectData item in attacks)
            {
                json += JsonConverter.ConvertToJson(item) + ",";
            }
            // This drops the trailing comma. With an empty list it drops the space after the
            // bracket instead, which gives { "Items" : [] }.
            json = json.Substring(0, json.Length - 1);
            json += "] }";
            UsbReader.Write(GetComponent<UsbChecker>().path, json);

            usbm.ActivateRemoveMessage(true);
            // The flag keeps USBMessageHandler's polling from hiding the remove prompt while the
            // file's drive is still present.
            usbm.removeMessageActivated = true;

            ClearList();
            GameObject grid = GameObject.FindGameObjectWithTag("ResetGridTag");
            grid.GetComponent<TurtleGridHandler>().ResetGrid();
            roundsLeftCounter--;
            roundsLeft.text = "Rounds left: " + roundsLeftCounter;

        }
        else
        {
            print("else usb is not ready...");
        }
    }

    public void ClearList()
    {
        attacks = new List<AttackObjectData>();
    }
}

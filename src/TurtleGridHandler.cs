/*
 * Tracks how many attacks are still to place and shows that number on the counter text. The send
 * button is enabled once at least one attack is placed. A warning replaces the counter text in red
 * for three seconds before the count comes back.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TurtleGridHandler : MonoBehaviour {

    public int TotalAttacks;
    public Text counter;
    public Button sendAttack;

    private int tentaclesLeft;
    public int TentaclesLeft
    {
        get { return tentaclesLeft; }
        set
        {
            tentaclesLeft = value;
            StartCoroutine(SetCounter(0));
            // The button is enabled once one or more attacks are placed. With TotalAttacks at 3, a
            // value of 2 enables it and a value of 3 disables it.
            if (tentaclesLeft <= TotalAttacks - 1)
            {
                sendAttack.interactable = true;
            }
            else
            {
                sendAttack.interactable = false;
            }

        }
    }

    void Start () {
        TentaclesLeft = TotalAttacks;
        
	}

    public void ResetGrid()
    {
        // Walks each slot under this object and destroys its icons. The count is reset once per
        // destroyed icon, so an empty grid leaves the count unchanged.
        foreach (Transform slot in GetComponent<Transform>())
        {
            foreach (Transform icon in slot)
            {
                Destroy(icon.gameObject);
                TentaclesLeft = TotalAttacks;
            }
        }
    }

    IEnumerator SetCounter(int delay)
    {
        // Even a zero delay waits at least one frame. The count is read when the text is set, so a
        // warning's delayed reset shows the current count.
        yield return new WaitForSeconds(delay);
        counter.color = new Color32(98, 37, 25, 255);
        counter.text = string.Format("Tentacles Left: {0}", tentaclesLeft);
    }

    internal void ShowWarning(string message)
    {
        counter.text = message;
        counter.color = Color.red;
        StartCoroutine(SetCounter(3));
    }
}

/*
 * Counts down rounds after each attack wave. HandleRounds waits roundCheckInterval, decrements
 * roundsLeft and shows it, then declares a win when the count reaches exactly zero.
 * GlobbyController starts it on this object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    public Text roundsCounter;

    public Text state;

    public MapGrid mapGrid;

    public int roundsLeft;

    public float roundCheckInterval;

    public IEnumerator HandleRounds()
    {
        yield return new WaitForSeconds(roundCheckInterval);
        roundsLeft--;
        roundsCounter.text = roundsLeft.ToString();

        if(roundsLeft == 0)
        {
            Win();
        }
    }

    public void Win()
    {
        state.text = "You Win!";
    }

    public void Lose()
    {
        state.text = "You Lose!";
    }
}

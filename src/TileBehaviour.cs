/*
 * Mirrors its tile's hp every frame by switching the three children of its first child on and off
 * as health markers.
 */
using UnityEngine;

public class TileBehaviour : MonoBehaviour
{
    public GridTile tile;

    /// <summary>
    /// At hp 3 all three markers show, and each lost point hides one more, starting at child 0, so
    /// hp 1 leaves only child 2 visible. Values outside 0 to 3 leave the markers unchanged, and
    /// DamageTile can push hp below zero.
    /// </summary>
    void Update()
    {
        if (tile.hp == 3)
        {
            transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
            transform.GetChild(0).GetChild(1).gameObject.SetActive(true);
            transform.GetChild(0).GetChild(2).gameObject.SetActive(true);
        }
        else if (tile.hp == 2)
        {
            transform.GetChild(0).GetChild(0).gameObject.SetActive(false);
            transform.GetChild(0).GetChild(1).gameObject.SetActive(true);
            transform.GetChild(0).GetChild(2).gameObject.SetActive(true);
        }
        else if (tile.hp == 1)
        {
            transform.GetChild(0).GetChild(0).gameObject.SetActive(false);
            transform.GetChild(0).GetChild(1).gameObject.SetActive(false);
            transform.GetChild(0).GetChild(2).gameObject.SetActive(true);
        }
        else if (tile.hp == 0)
        {
            transform.GetChild(0).GetChild(0).gameObject.SetActive(false);
            transform.GetChild(0).GetChild(1).gameObject.SetActive(false);
            transform.GetChild(0).GetChild(2).gameObject.SetActive(false);
        }
    }
}

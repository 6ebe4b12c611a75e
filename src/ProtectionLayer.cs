/*
 * On start, spawns one protection visual just above this object, chosen from protectionLayers by
 * attackType.
 */
using System.Collections.Generic;
using UnityEngine;

public class ProtectionLayer : MonoBehaviour
{
    public List<GameObject> protectionLayers;
    public AttackType attackType;
	// Use this for initialization
	void Start ()
    {
        GetProtectionLayer();
	}

    /// <summary>
    /// Index order is Fire 0, Water 1 and Nature 2, so the list needs at least three entries when
    /// attackType is Nature.
    /// </summary>
    void GetProtectionLayer()
    {
        switch (attackType)
        {
            case AttackType.Fire:
                Place(protectionLayers[0]);
                break;
            case AttackType.Water:
                Place(protectionLayers[1]);
                break;
            case AttackType.Nature:
                Place(protectionLayers[2]);
                break;
        }
    }

    private void Place(GameObject protectionLayer)
    {
        GameObject protection = Instantiate(protectionLayer);
        // The copy is raised 0.05 units and turned 90 degrees about x. It has no parent, so it
        // stays where it is if this object moves.
        protection.transform.position = transform.position + Vector3.up * 0.05f;
        protection.transform.localEulerAngles = new Vector3(90, 0, 0);
    }
}

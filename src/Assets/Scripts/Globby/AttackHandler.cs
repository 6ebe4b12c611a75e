/*
 * Maps an attack type to its prefab by fixed list position: Fire 0, Water 1, Nature 2. The
 * inspector list must keep that order and hold at least three entries; any other type yields null.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Globby
{
    public class AttackHandler : MonoBehaviour
    {
        public List<GameObject> attackObjectPrefabs;

        public GameObject GetAttackObject(AttackType attackType)
        {
            switch (attackType)
            {
                case AttackType.Fire:
                    return attackObjectPrefabs[0];
                case AttackType.Water:
                    return attackObjectPrefabs[1];
                case AttackType.Nature:
                    return attackObjectPrefabs[2];
            }
            return null;
        }
    }
}

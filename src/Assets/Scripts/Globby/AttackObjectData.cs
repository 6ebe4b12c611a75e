/*
 * Holds one attack's target cell and type, with setters copying each value into public fields that
 * Unity's JsonUtility can serialize.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Globby
{
    [Serializable]
    public class AttackObjectData
    {
        /// <summary>
        /// JsonUtility does not read or write these private fields, so after parsing only the Json
        /// fields hold values until the setters run.
        /// </summary>
        private Vector2 targetPosition;
        private AttackType attackType;

        //JSON data
        public float TargetPositionJsonX;
        public float TargetPositionJsonY;
        public int AttackTypeJson;

        public Vector2 TargetPosition
        {
            get => targetPosition;
            set
            {
                targetPosition = value;
                TargetPositionJsonX = targetPosition.x;
                TargetPositionJsonY = targetPosition.y;
            }
        }

        public AttackType AttackType
        {
            get => attackType;
            set
            {
                attackType = value;
                AttackTypeJson = (int)attackType;
            }
        }
    }

    /// <summary>
    /// Groups four attacks in fixed named fields.
    /// </summary>
    [Serializable]
    class AttackObjectDataCollection
    {
        public AttackObjectData Attack1;
        public AttackObjectData Attack2;
        public AttackObjectData Attack3;
        public AttackObjectData Attack4;
    }
}

/*
 * Parses attack JSON of the form {"Items":[...]} into a list of AttackObjectData.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts
{
    using Assets.Scripts.Globby;
    public static class JsonConverter
    {
        public static List<AttackObjectData> RevertFromJson(string json)
        {
            var attackList = FromJson<AttackObjectData>(json);

            foreach (var attackObjectData in attackList)
            {
                // JsonUtility fills only the public Json fields; assigning through the properties
                // copies them into the private fields the game reads.
                attackObjectData.AttackType = (AttackType)attackObjectData.AttackTypeJson;
                attackObjectData.TargetPosition = new Vector2(attackObjectData.TargetPositionJsonX, attackObjectData.TargetPositionJsonY);
            }

            return attackList.ToList();
        }

        private static T[] FromJson<T>(string json)
        {
            // JsonUtility cannot parse a top-level array, so the array is read through Wrapper's
            // Items field.
            Wrapper<T> wrapper = JsonUtility.FromJson<Wrapper<T>>(json);
            return wrapper.Items;
        }
    }

    class Wrapper<T>
    {
        public T[] Items;
    }
}

/*
 * Turns a list of parsed attacks into a timed wave of projectiles. Execute looks up each attack's
 * prefab, queues it with its target, and starts the Attack coroutine unless a wave is already
 * running. The coroutine spawns each queued entry at a random tentacle, waiting launchInterval
 * between launches. It then empties the queues, starts the next round check and clears the flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Globby
{
    public class GlobbyController : MonoBehaviour
    {
        public AttackHandler attackHandler;
        public GameManager gameManager;
        private List<GameObject> attackObjectsList = new List<GameObject>();
        private List<Vector2> targetPositions2DList = new List<Vector2>();
        public List<Transform> tentacles;
        public float launchInterval;
        /// <summary>
        /// Static, so the one-wave-at-a-time check covers every controller instance.
        /// </summary>
        public static bool isAttacking = false;

        /// <summary>
        /// The lists are cleared only when the wave ends, so a second Execute before then appends
        /// to the running wave, which launches the new attacks too.
        /// </summary>
        public void Execute(List<AttackObjectData> attackObjectDataList)
        {
            foreach (var attackObjectData in attackObjectDataList)
            {
                attackObjectsList.Add(attackHandler.GetAttackObject(attackObjectData.AttackType));
                targetPositions2DList.Add(attackObjectData.TargetPosition);
            }

            if (!isAttacking)
            {
                StartCoroutine(Attack(attackObjectsList, targetPositions2DList));
            }
        }

        private IEnumerator Attack(List<GameObject> attackObjects, List<Vector2> targetPositions2D)
        {
            isAttacking = true;
            // An empty queue costs only one frame; the loop is then skipped, and the wave still
            // ends and starts the round check.
            if (attackObjects.Count == 0)
            {
                yield return null;
            }

            for (int i = 0; i < attackObjects.Count; i++)
            {
                var startPosition = RandomStartPosition();
                var newAttackObject = Instantiate(attackObjects[i], startPosition, Quaternion.identity);
                // Called right after spawning, so the target is set before the projectile's first
                // Update.
                newAttackObject.GetComponent<Attack>().Execute(targetPositions2D[i]);

                yield return new WaitForSeconds(launchInterval);
            }
            attackObjectsList.Clear();
            targetPositions2DList.Clear();
            // Started on GameManager, so that object hosts the round countdown.
            gameManager.StartCoroutine(gameManager.HandleRounds());
            isAttacking = false;
        }

        private  Vector3 RandomStartPosition()
        {
            // The integer Random.Range excludes its upper bound, giving 0 to 7, so tentacles needs
            // at least eight entries.
            int rand = Random.Range(0, 8);

            return tentacles[rand].position;
        }
    }
}

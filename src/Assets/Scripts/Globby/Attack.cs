/*
 * Flies one projectile from its spawn point to the centre of a grid cell along an arc, then
 * applies the hit. Execute turns the 2D cell into a world target and stores the start distance.
 * Update then advances a flat position, lifts it by a sine of the fraction travelled and faces
 * along the last step. Within 0.1 units of the target it damages and retextures the tile, plays a
 * sound and destroys itself.
 */
using UnityEngine;

namespace Assets.Scripts.Globby
{
    public class Attack : MonoBehaviour
    {
        public float speed;
        public AttackType type;
        private Vector3 targetPosition3D;
        private bool doMove;
        private float distance;
        public float heightModifier;
        /// <summary>
        /// Position without the arc height; the height is added only when writing
        /// transform.position.
        /// </summary>
        private Vector3 horPosition;
        private Vector3 lastPos;

        public Texture fireTile;
        public Texture waterTile;
        public Texture natureTile;

        public void Execute(Vector2 targetPosition2D)
        {
            targetPosition3D = GetTargetPosition3D(targetPosition2D);
            GetStartValues();
        }

        private void Update()
        {
            var magnitudeLeft = Vector3.Distance(horPosition, targetPosition3D);
            // Fraction of the trip done, so the sine is 0 at launch, peaks at heightModifier
            // halfway and falls back to 0 at the target; for example, distance 10 with 5 left
            // gives sin(0.5 × 3.141) ≈ 1.
            var magnitudePassed = (distance - magnitudeLeft) / distance;
            var heightModStep = Mathf.Sin(magnitudePassed * 3.141f) * heightModifier;

            horPosition = Vector3.MoveTowards(horPosition, targetPosition3D, speed * Time.deltaTime);
            transform.position = new Vector3(horPosition.x, heightModStep, horPosition.z);

            var dir = transform.position - lastPos;
            transform.rotation = Quaternion.LookRotation(dir);
            lastPos = transform.position;

            if (Vector3.Distance(transform.position, targetPosition3D) < 0.1f)
            {
                MapGrid.Instance.DamageTile(targetPosition3D, type);
                MapGrid.Instance.SpawnParticles(targetPosition3D, type);
                // The target sits at cell + 0.5, so truncating recovers the cell: 2D target (3, 4)
                // becomes (3.5, 0, 4.5) and reads grid[3, 4].
                var tileBehaviour = MapGrid.Instance.grid[(int)targetPosition3D.x, (int)targetPosition3D.z].behaviour;
                switch(type)
                {
                    case AttackType.Fire:
                        AudioManager.Instance.PlayAudio(AudioManager.Instance.fireHit);
                        tileBehaviour.GetComponent<Renderer>().materials[0].mainTexture = fireTile;
                        break;
                    case AttackType.Water:
                        AudioManager.Instance.PlayAudio(AudioManager.Instance.waterHit);
                        tileBehaviour.GetComponent<Renderer>().materials[0].mainTexture = waterTile;
                        break;
                    case AttackType.Nature:
                        AudioManager.Instance.PlayAudio(AudioManager.Instance.natureHit);
                        tileBehaviour.GetComponent<Renderer>().materials[0].mainTexture = natureTile;
                        break;
                }
                Destroy(gameObject);
            }
        }
        private Vector3 GetTargetPosition3D(Vector2 targetPosition2D)
        {
            return new Vector3(targetPosition2D.x + .5f, 0, targetPosition2D.y + .5f);
        }
        private void GetStartValues()
        {
            // Update divides by this, so Execute must run before the first Update.
            distance = Vector3.Distance(transform.position, targetPosition3D);

            horPosition = transform.position;
        }
    }
}

/*
 * At Start, spawns Quantity copies of EmittedObject in a ring around this object, seeded so the
 * layout repeats on every run. Each copy is placed on a horizontal circle of BigRadius and turned
 * to face the emitter. It is then shifted by a small offset in its own space, given a random
 * uniform scale and parented under the emitter.
 */
using UnityEngine;

public class GameObjectEmitter : MonoBehaviour
{
    public int Seed = 1337;
    public int Quantity = 50;
    public int BigRadius = 10;
    public float SmallRadius = 0.5f;
    public float Offset = 2;
    public GameObject EmittedObject;
    public float StartScale = 1f;
    public float ScaleOffset;

    private void Start()
    {
        // Setting the global seed makes every Random call below repeat the same sequence; it also
        // affects any other code that uses UnityEngine.Random.
        Random.seed = Seed;

        for (var i = 0; i < Quantity; i++)
        {
            // Per random point on circle:
            var insideUnitCircle = Random.insideUnitCircle;
            // Normalizing moves the point onto the circle's edge instead of leaving it inside.
            insideUnitCircle.Normalize();
            insideUnitCircle *= BigRadius;

            var spawnPointXPosition = transform.position.x + insideUnitCircle.x;
            var spawnPointYPosition = transform.position.y;
            var spawnPointZPosition = transform.position.z + insideUnitCircle.y;

            var randomSpawnPoint = new Vector3(spawnPointXPosition, spawnPointYPosition, spawnPointZPosition);

            var pointOnSmallCircle = Random.insideUnitCircle;
            pointOnSmallCircle.Normalize();
            pointOnSmallCircle *= SmallRadius;

            // Random.Range with int arguments excludes the maximum, so the factor is -1, 0 or 1,
            // which flips or zeroes the third component.
            var assetDisplacement = new Vector3(0, pointOnSmallCircle.x * Offset, pointOnSmallCircle.y * (Random.Range(-1, 2) * Offset));

            var asteroid = Instantiate(EmittedObject, randomSpawnPoint, Random.rotation);
            asteroid.transform.LookAt(transform);
            // The offset is multiplied by 10 and converted to world space using the facing set by
            // LookAt. It is assigned before parenting, while local and world position are still
            // the same.
            asteroid.transform.localPosition = asteroid.transform.TransformPoint(assetDisplacement * 10);
            var scaleRandom = Random.Range(0f, ScaleOffset);
            var scaleValue = StartScale + scaleRandom;
            asteroid.transform.localScale = new Vector3(scaleValue, scaleValue, scaleValue);
            asteroid.transform.parent = transform;
            asteroid.name = "Asteroid: " + i;
        }
    }

}

using UnityEngine;

public class AsteriodEmitter : MonoBehaviour
{
    public float ScaleOffset;
    public GameObject[] EmittedObject;
    
    public int Seed = 1337;
    public int Quantity = 50;
    public int BigRadius = 10;
    public float SmallRadius = 0.5f;
    public float Offset = 2.0f;
    public float StartScale = 1.0f;

    // Use this for initialization
    void Start()
    {
        Random.seed = Seed;
      
        int assetIndex = 0;

        for (int i = 0; i < Quantity; ++i)
        {
            // Randomize the position on the diameter of the asteroid ring to avoid
            // randomization errors, normalize it and multiply by the radius of ring.
            var BigRadiusCircle = Random.insideUnitCircle;
            BigRadiusCircle.Normalize();
            BigRadiusCircle *= BigRadius;

            // Set the final Big variables for position.
            var BigPositionX = transform.position.x + BigRadiusCircle.x;
            var BigPositionY = transform.position.y;
            var BigPositionZ = transform.position.z + BigRadiusCircle.y;

            var BigPosition = new Vector3(BigPositionX, BigPositionY, BigPositionZ);
                
            // Randomize the asteriod small radius, to distribute the local position for the asteroids.
            var SmallRadiusCircle = Random.insideUnitCircle;
            SmallRadiusCircle.Normalize();
            SmallRadiusCircle *= SmallRadius;
            
            var LocalOffsetX = 0;
            var LocalPositionX = SmallRadiusCircle.x;
            var LocalPositionY = SmallRadiusCircle.y;
            var randomLocalOffset = Random.Range(-1, 2) * Offset;
            
            // Set the final local position of the small radius.
            var LocalPosition = new Vector3(LocalOffsetX, LocalPositionX * Offset, LocalPositionY * randomLocalOffset);

            var position = BigPosition;
            var rotation = Random.rotation;

            // Instantiate the object.
            GameObject obj = Instantiate(EmittedObject[assetIndex],
                position,
                rotation);
            obj.transform.localPosition = obj.transform.TransformPoint(LocalPosition * 10);
            // Random scale offset for each asteroid.
            var scaleRandom = Random.Range(0.0f, ScaleOffset);
            var scale = StartScale + scaleRandom;
            obj.transform.localScale = new Vector3(scale, scale, scale);
            
            obj.transform.parent = this.transform;
			obj.name = "Asteroid: " + i;

            // Add one to "counter", set assetIndex to zero if it exceeds asset, prefab list.
            ++assetIndex;
            if (assetIndex == EmittedObject.Length)
            {
                assetIndex = 0;
            }
        }
        // Destroy the emitter when the code has been executed
        Destroy(this);
    }
}

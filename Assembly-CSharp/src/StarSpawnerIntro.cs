using UnityEngine;

public class StarSpawnerIntro : MonoBehaviour
{
    public GameObject StarPrefab;
    public Color StartColor = new Color(236.0f / 255.0f, 0.0f, 137.0f / 255.0f);

    public float Radius = 50.0f;
    public int Amount = 1000;

    void Awake()
    {
        Random.seed = 1336;
        for (var i = 0; i < Amount; ++i)
        {
            var position = Random.insideUnitSphere * Radius + transform.position;

            var star =
                Instantiate(StarPrefab, position, StarPrefab.transform.rotation);

            var lineRenderer = star.GetComponent<LineRenderer>();
            if (Random.Range(0, 100) > 90)
            {
                Material mat = lineRenderer.material;
                mat.color = StartColor;
            }

            // Sets the star as child under StarEmitter -> Star GameObject
            star.transform.parent = transform;

            // Sets the name to be easily accessible for debugging purposes.
            star.name = "Star: " + i;
        }
    }
}

/*
 * Scatters Amount star prefabs in a shell around this object, once, in Awake. Each star sits at
 * Radius times a random factor between 1 and MaxRadiusOffset, faces the main camera and is
 * parented here. The fixed seed gives the same layout every run, and on average 9 stars in 100 get
 * StarColor.
 */
using UnityEngine;

public class StarSpawner : MonoBehaviour
{
    public GameObject StarPrefab;
    public Color StarColor = new Color(236.0f / 255.0f, 0, 137.0f / 255.0f);
    public float Radius = 50.0f;

    [Range(1, 10)]
    public float MaxRadiusOffset = 1.0f;

    public int Amount = 1000;

    void Awake ()
    {
        // Seeding here also fixes the global Random sequence for any later caller.
        UnityEngine.Random.seed = 1336;

        for (int i = 0; i < Amount; i++)
        {
            // This is the float overload: with MaxRadiusOffset 1 every star sits exactly at
            // Radius, and at 3 the distance ranges from 50 to 150 with the default radius.
            float distance = UnityEngine.Random.Range(1, MaxRadiusOffset);
            Vector3 spawnPosition = UnityEngine.Random.onUnitSphere * Radius * distance + transform.position;

            GameObject starInstance = Instantiate(StarPrefab, spawnPosition, StarPrefab.transform.rotation);

            LineRenderer lr = starInstance.GetComponent<LineRenderer>();

            // The integer Range excludes 100, so only 91 to 99 pass, which is 9 values in 100.
            if (UnityEngine.Random.Range(0, 100) > 90)
            {
                // Reading .material gives this renderer its own material instance, so only this
                // star is recoloured.
                Material neonMaterial = lr.material;
                neonMaterial.color = StarColor;
            }

            lr.SetWidth(1, 1);
            starInstance.transform.LookAt(Camera.main.transform.position);
            starInstance.transform.Rotate(new Vector3(90.0f, 0.0f, 0.0f));
            starInstance.transform.parent = transform;
            starInstance.name = "Star: " + i.ToString();
        }
    }
}

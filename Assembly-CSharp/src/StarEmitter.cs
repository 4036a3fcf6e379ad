/*
 * Scatters Amount star prefabs in a shell around this object in Awake and parents them here. A
 * shared clone of AlternativeMaterial, tinted by BrandingColor when set, goes on some of the
 * stars. BrandingColor is read only in Awake, so setting it later changes nothing.
 */
using UnityEngine;

public class StarEmitter : MonoBehaviour {
    public GameObject StarPrefab;
    public Material AlternativeMaterial;

    public Color? BrandingColor { get; set; }

    public float Radius = 50.0f;
    [Range(1.0f, 10.0f)]
    public float MaxRadiusOffset = 1.0f;
    public int Amount = 1000;

    void Awake()
    {
	    var materialClone = Instantiate(AlternativeMaterial);
        if (BrandingColor != null) {
			materialClone.color = BrandingColor.Value;
	    }

        // The fixed seed repeats the same star layout on every run.
        Random.seed = 1336;
        for (var i = 0; i < Amount; ++i)
	    {
		    var outerRadius = Random.Range(1.0f, MaxRadiusOffset);
            var position = Random.onUnitSphere * Radius * outerRadius + transform.position;

		    var obj = Instantiate(StarPrefab);
		    obj.transform.position = position;
		    // 10% star with alternative material
        if (Random.Range(0,100) > 90) {
            var meshRenderer = obj.GetComponent<MeshRenderer>();
            var lineRenderer = obj.GetComponent<LineRenderer>();
            lineRenderer.material = materialClone;
            meshRenderer.material = materialClone;
        }

		    // Sets the star as child under StarEmitter -> Star GameObject
		    obj.transform.parent = transform;
		
		    // Sets the name to be easily accessible for debugging purposes.
			obj.name = "Star: " + i;
	    }
    }
}

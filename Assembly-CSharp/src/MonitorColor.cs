/*
 * Drives a monitor material's _MonitorOn value and a Light from the TextMesh's alpha each frame;
 * alpha 0.5 with LightIntensity 2 gives an intensity of 1. Start zeroes both, and Awake caches the
 * per-object material instance and the property ID.
 */
using UnityEngine;

public class MonitorColor : MonoBehaviour
{
    public TextMesh textMesh;
    public GameObject Monitor;
    public Light Light;
    public float LightIntensity = 2;
    private int onOffID;
    private Material _monitorMaterial;

    // Use this for initialization
    void Awake()
    {
        onOffID = Shader.PropertyToID("_MonitorOn");
        var monitorRenderer = Monitor.GetComponent<Renderer>();
        _monitorMaterial = monitorRenderer.material;
    }

    void Start()
    {
        _monitorMaterial.SetFloat(onOffID, 0);
        Light.intensity = 0;
    }

    // Update is called once per frame
    void Update()
    {
        _monitorMaterial.SetFloat(onOffID, textMesh.color.a);
        Light.intensity = textMesh.color.a * LightIntensity;
    }
}

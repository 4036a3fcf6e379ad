/*
 * Fades one emissive part of the scene's PanelEmission between InactiveColor and ActiveColor as
 * gaze comes and goes. lerper rises or falls by AnimSpeed per second and is clamped to 0..1. With
 * AnimSpeed 5 a full fade takes 0.2 seconds, and updates stop once lerper rests at either end.
 */
using UnityEngine;

[RequireComponent(typeof(GazeAwareComponent))]
public class PanelFader : MonoBehaviour {
    public PanelEmission.EmissivePart Part;
    public Color ActiveColor;
    public Color InactiveColor;
    public float AnimSpeed = 5.0f;

    private PanelEmission panelEmission;
    private GazeAwareComponent gazeAwareComponent;
    private float lerper;


    // Use this for initialization
    void Awake() {
        // Looked up in Awake so that Start can set the initial colour; only the first
        // PanelEmission found is used.
        panelEmission = FindObjectOfType<PanelEmission>();
        gazeAwareComponent = GetComponent<GazeAwareComponent>();
    }

    void Start() {
        panelEmission.SetEmission(Part, InactiveColor);
    }

	// Update is called once per frame
	void Update () {
	    if (gazeAwareComponent.HasGaze)
	    {
            if (lerper < 1.0f)
            {
                lerper += Time.deltaTime * AnimSpeed;
                panelEmission.SetEmission(Part, Color.Lerp(InactiveColor, ActiveColor, lerper));
                if (lerper >= 1.0f) {
                    lerper = 1.0f;
                }
            }
	    }
	    else
	    {
	        if (lerper > 0.0f)
	        {
	            lerper -= Time.deltaTime * AnimSpeed;
	            panelEmission.SetEmission(Part, Color.Lerp(InactiveColor, ActiveColor, lerper));
                if (lerper <= 0.0f) {
                    lerper = 0.0f;
                }
            }
	    }
	}
}

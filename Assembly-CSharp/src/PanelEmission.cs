using UnityEngine;

public class PanelEmission : MonoBehaviour {
	// The different panel parts whose emission can change: exit, lightbar, planet info and logo.

	public enum EmissivePart { Exit, Lightbar, PlanetInfo, Logo }


	public int ExitID;
	public int LightBarID;
	public int PlanetInfoID;
	public int LogoID;

    private int emissionID;
    private Renderer rend;

	// Use this for initialization
	void Awake () {
		// cache this
        emissionID = Shader.PropertyToID("_EmissionColor");
		rend = this.GetComponent<Renderer>();
	}
	
	public void SetEmission(EmissivePart panel, Color color) {
		int index = -1;
		switch(panel) {
			case EmissivePart.Exit:
				index = ExitID;
				break;
			case EmissivePart.Lightbar:
				index = LightBarID;
				break;
			case EmissivePart.PlanetInfo:
				index = PlanetInfoID;
				break;
			case EmissivePart.Logo:
				index = LogoID;
				break;
		}

		if( index != -1 )
			rend.materials[index].SetColor(emissionID, color);
	}

	void Update() {
	}
}

using UnityEngine;

public class LightDirToShader : MonoBehaviour
{
    public Renderer[] TargetRenderers;

    // Use this for initialization
    void Start()
    {
        var lightDir = (GameObject.Find("Sun").transform.position - this.transform.position).normalized;

        for (var i = 0; i < TargetRenderers.Length; i++)
        {
            TargetRenderers[i].material.SetVector("_LightDir", new Vector4(lightDir.x, lightDir.y,lightDir.z, 0.0f));
        }
   }


    // Update is called once per frame
    void Update()
    {
    }
}

using UnityEngine;

public class CreateExplosionOnDestroyed2 : MonoBehaviour {
    public GameObject ExplosionParicleEffect;
    public float ExplosionLife = 7;
    void OnApplicationQuit() {
    }

    void OnDestroy()
    {
        GameObject particle = (GameObject)Instantiate(ExplosionParicleEffect, this.transform.position, Random.rotation);
        Destroy(particle, ExplosionLife);
    }
}

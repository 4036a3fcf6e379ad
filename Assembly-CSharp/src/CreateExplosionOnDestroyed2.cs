/*
 * Outside application shutdown, destroying this object leaves an explosion prefab at its position,
 * randomly rotated, which is itself destroyed ExplosionLife seconds later.
 */
using UnityEngine;

public class CreateExplosionOnDestroyed2 : MonoBehaviour {
    public GameObject ExplosionParicleEffect;
    public float ExplosionLife = 7;
    private bool _isQuitting = false;
    void OnApplicationQuit() {
        _isQuitting = true;
    }

    void OnDestroy()
    {
        if (_isQuitting) return;
        GameObject particle = Instantiate(ExplosionParicleEffect, this.transform.position, Random.rotation);
        Destroy(particle, ExplosionLife);
    }
}

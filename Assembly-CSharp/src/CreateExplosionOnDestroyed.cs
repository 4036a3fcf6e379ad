/*
 * When this object is destroyed, spawns the explosion prefab at its position with a random
 * rotation and destroys it after ExplosionLife seconds, except while the application is quitting.
 */
using UnityEngine;

public class CreateExplosionOnDestroyed : MonoBehaviour {
    public GameObject ExplosionParicleEffect;
    public float ExplosionLife = 7;
    private bool _isQuitting = false;

    void OnDestroy() {
        if (_isQuitting) return;
        var particle = Instantiate(ExplosionParicleEffect, transform.position, Random.rotation);
        Destroy(particle, ExplosionLife);
    }

    void OnApplicationQuit() {
        _isQuitting = true;
    }
}

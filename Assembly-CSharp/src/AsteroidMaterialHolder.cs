/*
 * Exposes a single assignable material field and has no behaviour of its own.
 */
using UnityEngine;

public class AsteroidMaterialHolder : MonoBehaviour {
    public Material CloseMaterial;
}

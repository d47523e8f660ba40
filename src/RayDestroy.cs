/*
 * Destroys its GameObject Timer seconds after Start, which removes spawned objects after a delay.
 */
using System;
using UnityEngine;

[Serializable]
public class RayDestroy : MonoBehaviour
{
    public float Timer = 1f;
    public virtual void  Start ()
    {
        Destroy (gameObject, Timer);
    }
    // Required by UnityScript to let this be a base class for derived classes.
    public virtual void Main() {}
}

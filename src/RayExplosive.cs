/*
 * Drives a thrown or placed explosive whose trigger depends on Mode. Timed types explode after
 * timer seconds, and Impact explodes on hitting anything but the player or after timeCap seconds.
 * Proximity mines explode on touching an Enemy, and remote mines explode while Fire3 is held.
 * Every type also goes off on touching an Explosion-tagged trigger. Explode spawns the blast or
 * smoke prefab and then destroys the object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class RayExplosive : MonoBehaviour
{
    public nadeType Mode = nadeType.frag;
    public bool Gravity = true;
    public bool sticky = default(bool);
    public bool Force = default(bool);
    public int Speed = 50;
    public int timeCap = 10;
    public float timer = 3f;
    public AudioClip hitSound = default(AudioClip);
    public GameObject Explosion = default(GameObject);
    public GameObject Smoke = default(GameObject);
    /// <summary>
    /// Start runs as a coroutine, and mines and Impact skip the timer.
    /// </summary>
    public virtual IEnumerator  Start ()
    {
        if(Mode!=nadeType.proxMine && Mode!=nadeType.remoteMine && Mode!=nadeType.Impact)
        {
            yield return new WaitForSeconds(timer);
            Explode();
        }
        if(Mode==nadeType.Impact) StartCoroutine(TimeCap());
    }
    
    public virtual void  Update ()
    {
        if(Input.GetButton("Fire3") && Mode==nadeType.remoteMine) Explode();
        if(Force)
        {
            rigidbody.freezeRotation = true;
            // Thrust is added every frame with rotation locked, so the object keeps pushing
            // forward along its own axis.
            rigidbody.AddRelativeForce(Vector3.forward * Speed);
        }
        if(!Gravity) transform.rigidbody.useGravity=false;
    }
    
    public virtual void  Explode ()
    {
        if(Mode!=nadeType.smoke)
        {
            Instantiate(this.Explosion, transform.position, transform.rotation);
        }
        if(Mode==nadeType.smoke && Smoke)
        {
            // The offset is chosen once, so all ten smoke objects spawn at the same point.
            var Pos = transform.position + new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(-1f, 1f));
            for(int i=0; i<10; ++i)
            {
                Instantiate(Smoke, Pos, transform.rotation);
            }
        }
        Kill();
    }
    
    public virtual void  OnTriggerEnter (Collider collision)
    {
        if(collision.gameObject.tag=="Explosion") Explode();
        // Every mode except the proximity mine plays hitSound on entering any trigger.
        if(Mode==nadeType.proxMine)
        {
            if(collision.gameObject.tag=="Enemy") Explode();
        }
        else audio.PlayOneShot(hitSound);
    }
    
    public virtual void  OnCollisionStay (Collision colide)
    {
        if(colide.gameObject.tag!="Explosion" && colide.gameObject.tag!="Player" && sticky && colide.transform.tag!="Level")
        {
            // Sticking snaps the object to the other object's position, stops and freezes its
            // body, and ignores collisions with that object from then on; objects tagged Player,
            // Explosion or Level are never stuck to.
            transform.position = colide.transform.position;
            transform.rigidbody.velocity = Vector3.zero;
            transform.rigidbody.freezeRotation = true;
            transform.rigidbody.useGravity=false;
            Physics.IgnoreCollision(transform.collider, colide.transform.collider);
        }
    }
    
    public virtual void  OnCollisionEnter (Collision colide)
    {
        if(colide.gameObject.tag!="Player" && Mode==nadeType.Impact) Explode();
    }
    
    public virtual void  Kill ()
    {
        Destroy (gameObject);
    }
    
    public virtual IEnumerator  TimeCap ()
    {
        yield return new WaitForSeconds(timeCap);
        Explode();
    }
    // Required by UnityScript to let this be a base class for derived classes.
    public virtual void Main() {}
}

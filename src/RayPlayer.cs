/*
 * Tracks the player's health, regenerates it after a delay, applies fall damage on landing, draws
 * a blood overlay and a health bar, and plays pain, idle and footstep sounds. Hitpoints is the
 * maximum and CHitpoints the current value. ApplyDamage and ApplyHealth change the current value,
 * and Update clamps it and starts the Regen coroutine. A fall is measured from the height where
 * the controller left the ground to the height where it lands.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class RayPlayer : MonoBehaviour
{
    public int Hitpoints = 100;
    int CHitpoints = default(int);
    int RegenPoints = default(int);
    bool Dead = default(bool);
    /// <summary>
    /// Y is the last grounded height, and YY is the height where the current fall began.
    /// </summary>
    float Y = default(float);
    float YY = default(float);
    bool falling = default(bool);
    public bool Regenerate = default(bool);
    public float RegenTime = 3f;
    public float RegenSpeed = 0.5f;
    /// <summary>
    /// Keeps Update from starting a second Regen while one is already running.
    /// </summary>
    bool Regenerating = default(bool);
    public AudioClip[] PainSound = default(AudioClip[]);
    public Texture2D[] BloodSplats = default(Texture2D[]);
    public AudioClip[] CharSounds = default(AudioClip[]);
    public AudioClip[] FootSteps = default(AudioClip[]);
    public float StepTime = 0.5f;
    bool stepping = default(bool);
    CharacterController controller = default(CharacterController);
    public virtual void  Start ()
    {
        CHitpoints=Hitpoints;
        controller = (CharacterController)GetComponent(typeof(CharacterController));
    }
    
    public virtual void  FixedUpdate ()
    {
        if(Input.GetAxis("Horizontal")==0 && Input.GetAxis("Vertical")==0 && !stepping) stepping=false;
    }
    
    public virtual void  Update ()
    {
        RegenPoints = CHitpoints;
        if(CHitpoints!=Hitpoints)
        {
            // Clamping happens on the next Update after a change, so a value outside the range can
            // last for one frame.
            if(CHitpoints<=0) CHitpoints=0;
            else if(CHitpoints>Hitpoints) CHitpoints=Hitpoints;
            else if(CHitpoints<Hitpoints && Regenerate && !Regenerating) StartCoroutine(Regen());
        }
        
        if(CHitpoints==Hitpoints)
        {
            // Range(0, 300) returns 0 to 299, so C is 0 only when it returns 1: about one chance
            // in 300 per frame at full health.
            var C = 1 - UnityEngine.Random.Range(0, 300);
            if(!Input.GetButton("Fire2") && C==0) CharaSound();
        }
        
        float StepVar= default(float);
        if (controller.isGrounded)
        {
            Y=transform.position.y;
            if(Input.GetAxis("Horizontal")!=0 || Input.GetAxis("Vertical")!=0)
            {
                // stepping stays true for StepVar seconds after each footstep, which sets the step
                // rate: 0.2 s running, 0.8 s aiming, and StepTime otherwise.
                if(!stepping && controller.isGrounded)
                {
                    if(!Input.GetButton("Run") && !Input.GetButton("Sights")) StepVar=StepTime;
                    if(Input.GetButton("Run")) StepVar=0.2f;
                    if(Input.GetButton("Sights")) StepVar=0.8f;
                StartCoroutine(WalkSound(StepVar));
                }
            }
            if(falling)
            {
                falling=false;
                // Only drops of more than 10 units hurt, and the damage is half the drop,
                // truncated, so a 15-unit fall costs 7.
                if(Y<YY-10)
                {
                    ApplyDamage((int)Mathf.Abs((YY-Y)/2));
                    YY=0;
                }
            }
        }
        if(!controller.isGrounded && !falling)
        {
            falling=true;
            YY=transform.position.y;
        }
    }
    
    public virtual void  OnGUI ()
    {
        Rect FullScreen = new Rect(0, 0, Screen.width, Screen.height);
        // There is no overlay at 100 or more, and lower health picks a heavier splat, so
        // BloodSplats needs at least four entries.
        if(CHitpoints<30) GUI.DrawTexture(FullScreen, BloodSplats[0], ScaleMode.ScaleAndCrop);
        if(CHitpoints<60 && CHitpoints>=30) GUI.DrawTexture(FullScreen, BloodSplats[1], ScaleMode.ScaleAndCrop);
        if(CHitpoints<80 && CHitpoints>=60) GUI.DrawTexture(FullScreen, BloodSplats[2], ScaleMode.ScaleAndCrop);
        if(CHitpoints<100 && CHitpoints>=80) GUI.DrawTexture(FullScreen, BloodSplats[3], ScaleMode.ScaleAndCrop);

        GUI.color=Color.red;
        // The bar's width in pixels equals the current health.
        GUI.Box(new Rect(50, Screen.height-60, CHitpoints, 20), new GUIContent(string.Empty));
        GUI.Label(new Rect(50, Screen.height-60, 100, 20), new GUIContent(" Health"));
    }
    
    public virtual void  ApplyDamage (int Damage)
    {
        CHitpoints = CHitpoints - Damage;
        // Both branches pick a random pain clip; the second one first stops whatever sound is
        // playing.
        if(!audio.isPlaying)
        {
            audio.clip=PainSound[UnityEngine.Random.Range(0, PainSound.Length)];
            audio.Play();
        }
        else
        {
        audio.Stop();
        audio.clip=PainSound[UnityEngine.Random.Range(0, PainSound.Length)];
        audio.Play();
        }
    }
    
    public virtual void  ApplyHealth (int Health)
    {
        // Healing can push the value past the maximum, and Update clamps it back.
        if(CHitpoints<Hitpoints) CHitpoints = CHitpoints + Health;
    }
    
    public virtual void  CharaSound ()
    {
        if(!audio.isPlaying)
        {
            audio.clip=CharSounds[UnityEngine.Random.Range(0, CharSounds.Length)];
            audio.Play();
        }
    }
    
    public virtual IEnumerator  Regen ()
    {
        Regenerating=true;
        yield return new WaitForSeconds(RegenTime);
        // Counting starts from the health at the end of the delay and adds one point per
        // RegenSpeed: from 70 with the defaults that is 30 steps, taking 15 seconds after the
        // 3-second wait.
        var i = CHitpoints;
        while(i<Hitpoints)
        {
            yield return new WaitForSeconds(RegenSpeed);
            if(CHitpoints<=0) break;
            CHitpoints++;
            i++;
        }
        Regenerating=false;
    }
    
    public virtual IEnumerator  WalkSound (float S)
    {
        stepping=true;
        audio.PlayOneShot(FootSteps[UnityEngine.Random.Range(0, FootSteps.Length)]);
        yield return new WaitForSeconds(S);
        stepping=false;
    }
    // Required by UnityScript to let this be a base class for derived classes.
    public virtual void Main() {}
}

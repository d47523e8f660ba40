/*
 * Makes the object sway back and forth between two points on either side of its starting local
 * position while the player moves. Update sets the sway width and speed from the Sights and Run
 * buttons and the movement axes. It then eases the object toward the current target point and
 * switches targets once it is within 0.01. FixedUpdate rebuilds both points from the current
 * widths.
 */
using System;
using UnityEngine;

[Serializable]
public class RayGunBobber : MonoBehaviour
{
    Vector3 OriginalPos = default(Vector3);
    float OriginalSpeed = default(float);
    float OriginalswayRate = default(float);
    float OriginalYPos = default(float);
    float OriginalXPos = default(float);
    public float Speed = 3;
    public bool FreezeY = true;
    float maxSpeed = default(float);
    float currentSpeed = default(float);
    public float YPos = 0.02f;
    public float XPos = 0.02f;
    Vector3 curVect = default(Vector3);
    Vector3 swayFactor = default(Vector3);
    Vector3 walkSway1 = default(Vector3);
    Vector3 walkSway2 = default(Vector3);
    int swayTarget = 1;
    public float swayRate = 0.4f;
    bool move = default(bool);
    bool aiming = default(bool);
    bool running = default(bool);
    /// <summary>
    /// The resting pose and base settings saved here are the reference for every later change of
    /// speed and width.
    /// </summary>
    public virtual void  Start ()
    {
        OriginalPos = transform.localPosition;
        OriginalSpeed = Speed;
        // Running caps currentSpeed at twice the base speed, e.g. 6 for the default 3.
        maxSpeed = OriginalSpeed*2;
        OriginalswayRate = swayRate;
        OriginalYPos = YPos;
        OriginalXPos = XPos;
        SwayPoints(OriginalXPos,OriginalYPos);
    }
    
    public virtual void  Update ()
    {
        // If both buttons are held, none of the three blocks runs, so the previous mode's values
        // stay.
        if(Input.GetButton("Sights") && !Input.GetButton("Run"))
        {
            aiming=true;
            running=false;
            YPos=OriginalYPos/2;
            XPos=0.015f;
            Speed=OriginalSpeed/5;
        }
        
        if(Input.GetButton("Run") && !Input.GetButton("Sights"))
        {
            aiming=false;
            running=true;
            YPos=OriginalYPos;
            XPos=OriginalXPos;
            // This reads move from the previous frame, so the faster speed starts one frame after
            // movement begins.
            if(move) Speed=OriginalSpeed*2;
        }
        
        if(!Input.GetButton("Sights") && !Input.GetButton("Run"))
        {
            aiming=false;
            running=false;
            YPos=OriginalYPos;
            Speed=OriginalSpeed;
            if(move) XPos=OriginalXPos;
        }
        
        
        float z = Input.GetAxis("Horizontal");
        float x = Input.GetAxis("Vertical");
        // With no input the horizontal width drops to zero, and with FreezeY the vertical one does
        // too, so both points collapse onto the rest position and the object settles back.
        if (Mathf.Abs(z) == 0 && Mathf.Abs(x) == 0)
        {
            XPos=0;
            if (FreezeY) YPos = 0;
            move=false;
            currentSpeed=Speed/2;
        }
        else
        {
            move=true;
            if(running)
            {
                // currentSpeed ramps up by Speed/2 per second: running at 6 from the idle value of
                // 3 takes about a second to reach the cap.
                if(currentSpeed<maxSpeed) currentSpeed += ((Speed/2)*Time.deltaTime);
            }
            else currentSpeed = Speed;
        }
        if(swayTarget==1)
        {
            if (Vector3.Distance(transform.localPosition, walkSway1) >= 0.01f)
            {
                curVect = walkSway1 - transform.localPosition;
                // Each frame the object moves a fixed fraction of the remaining gap, so it slows
                // near the target; with swayRate 0.4 and currentSpeed 3 at 60 fps that fraction is
                // 2%.
                transform.Translate(curVect * Time.deltaTime * swayRate * currentSpeed, Space.Self);
            }
            else swayTarget = 2;
        }
        else if(swayTarget==2)
        {
            if (Vector3.Distance(transform.localPosition, walkSway2) >= 0.01f)
            {
                curVect = walkSway2 - transform.localPosition;
                transform.Translate(curVect * Time.deltaTime * swayRate * currentSpeed, Space.Self);
            }
            else swayTarget = 1;
        }
    }
    
    public virtual void  FixedUpdate ()
    {
        SwayPoints(XPos,YPos);
    }
    
    public virtual void SwayPoints (float x, float y)
    {
        walkSway1 = OriginalPos + new Vector3(x, y);
        walkSway2 = OriginalPos - new Vector3(x, y);
    }
    // Required by UnityScript to let this be a base class for derived classes.
    public virtual void Main() {}
}

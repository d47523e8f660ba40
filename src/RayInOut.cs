/*
 * Lets the tagged player enter and leave the vehicle this is attached to by pressing Action while
 * standing in its trigger. Entering hides the player, switches from the main camera to the vehicle
 * camera and sends VehicleOn to the Control component. Leaving reverses this and puts the player
 * beside the vehicle. Update reapplies the tag, look and control state every frame from inVehicle.
 */
using System;
using UnityEngine;

[Serializable]
public class RayInOut : MonoBehaviour
{
    public enter Mode;
    bool inVehicle = default(bool);
    bool nextToVehicle = default(bool);
    GameObject Vehicle = default(GameObject);
    GameObject Player = default(GameObject);
    public MonoBehaviour Control = default(MonoBehaviour);
    public MonoBehaviour Look = default(MonoBehaviour);
    Camera MnCam = default(Camera);
    public Camera VehicleCam = default(Camera);
    public AudioListener CamListener = default(AudioListener);
    public virtual void  Start ()
    {
        MnCam = Camera.main;
        Player = GameObject.FindWithTag("Player");
        Vehicle = transform.gameObject;
        MnCam.camera.enabled = true;
        VehicleCam.camera.enabled = false;
        Control.SendMessage("VehicleOff");
    }
    
    public virtual void  Update ()
    {
        if(nextToVehicle && Input.GetButtonDown("Action"))
        {
            GetINOut();
        }
        if(inVehicle)
        {
            // While it is being driven, the vehicle carries the Player tag and the player object
            // stays inactive.
            Vehicle.tag="Player";
            if(Look) Look.enabled=true;
            Player.SetActiveRecursively(false);
        }
        
        if(!inVehicle)
        {
                if(Mode==enter.Vehicle) 
                {
                // An empty vehicle in Vehicle mode loses 1% of its z speed per frame and all of
                // its x speed, so it coasts to a stop while its y speed is left alone.
                var V = Mathf.Lerp(Vehicle.rigidbody.velocity.z, 0, 0.01f);
                    Vehicle.rigidbody.velocity = new Vector3(0, Vehicle.rigidbody.velocity.y, V);
                }
            if(Look) Look.enabled=false;
            Vehicle.tag="Vehicle";
            Control.SendMessage("VehicleOff");
        }
    }
    
    public virtual void  OnTriggerStay (Collider collide)
    {
        // Only the player's own collider counts, and it is cached in Start, so later tag changes
        // do not affect this check.
        if ( collide==Player.collider)
        {
            nextToVehicle=true;
        }
    }
    
    public virtual void  OnTriggerExit (Collider collide)
    {
        if ( collide==Player.collider)
        {
            nextToVehicle=false;
        }
    }
    
    public virtual void  GetINOut ()
    {
        if(!inVehicle)
        {
            inVehicle=true;
            Player.SetActiveRecursively(false);
            Control.SendMessage("VehicleOn");
            MnCam.camera.enabled = false;
            VehicleCam.camera.enabled = true;
            ((AudioListener)VehicleCam.GetComponent(typeof(AudioListener))).enabled = true;
        }
        else
        {
            inVehicle=false;
            // This is cleared on exit, so the next Action press waits until the trigger reports
            // the player again.
            nextToVehicle=false;
            MnCam.camera.enabled = true;
            VehicleCam.camera.enabled = false;
            ((AudioListener)VehicleCam.GetComponent(typeof(AudioListener))).enabled = false;
            Control.SendMessage("VehicleOff");
            // Places the player 2 units along x and 1 unit up from the vehicle before reactivating
            // it.
            Player.transform.localPosition = Vehicle.transform.position + new Vector3(2, 1, 0);
            Player.SetActiveRecursively(true);
        }
    }
    // Required by UnityScript to let this be a base class for derived classes.
    public virtual void Main() {}
}

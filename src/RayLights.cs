using UnityEngine;

//Makes a gun light pulse
public enum lightMode
{ // to add or subtract more modes
    pulse,			//A pulse effect
    flash,
    flashlight,
    laser
};

[System.Serializable]
public class RayLights : MonoBehaviour
{

    //Public function vars
    public lightMode Mode = lightMode.pulse;
    public float Speed = 5;
    // private var for flashlight
    private bool On;

    // Casts the object that we attached the script to to light
    private Light lights;
    // lights color
    private Color lightsColor;

    //Attaches to the object that has the script then saves it in the "lights" variable
    public virtual void Awake()
    {
        lights = (Light)gameObject.GetComponent("Light");

        if (lights.enabled)
        {
            On = true;
        }
        else
        {
            On = false;
        }
    }//end of awake

    public virtual void Update()
    {

        if (Mode == lightMode.pulse)
        {                              //The light
            lights.intensity = Mathf.Sin(Time.time * Speed);          //Calculate the light pulse
        }

        if (Mode == lightMode.flash)
        {
            lightsColor = this.light.color;

            float lerp = Mathf.PingPong(Time.time, 1.0f) * Speed;

            lightsColor = Color.Lerp(Color.white, Color.black, lerp);
            lights.color = lightsColor;
        }

        if (Mode == lightMode.flashlight)
        {                              //The light
            if (Input.GetButtonDown("Flashlight") && !On)
            {      //Turn the flashlight on
                lights.enabled = true;
                On = true;
            }
            else if (Input.GetButtonDown("Flashlight") && On)
            {      //Turn the flashlight off
                lights.enabled = false;
                On = false;
            }
        }//end flashlight

    }//end of update

    // needed for this version and def needed for later versions
    public virtual void Main()
    {
    }
}//end of RayLight class

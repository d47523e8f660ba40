using System;
using UnityEngine;
using System.Collections;

[System.Serializable]
public class RayGunShoot : MonoBehaviour
{

    //CanSwitch is if you want the gun to acccept weapon switches or not
    public bool CanSwitch = false;
    //Modes is for adding and removing gun modes
    public gunTypes[] Modes;
    //I is the first value for mode selecting
    private int i = 0;
    //Mode is the current type of gun being used
    private gunTypes Mode;
    //modeIn is the string representation of the gun shooting mode
    private string modeIn;
    //Name is set in the inspector for the OnGUI script
    public string Name;
    //autoReload toggles auto reload when gun is empty
    public bool autoReload = false;
    //NeverEmpty is to set for an infinite amount of clips
    public bool NeverEmpty = true;
    //srate is shot rate
    public float srate = 0.2f;
    //rrate is reload rate
    public float rrate = 3.8f;
    //count is ammount in a clip
    public int count = 20;
    //clipset is the total amount of clips - amount left after first reload
    public int clipset = 2;
    //force the amount of force done to a object when hit
    public int force = 200;
    //range is distance of bullet travel
    public int range = 250;
    //Damage is how much damage is dealt to an enemy when hit
    public int Damage = 5;

    private float actualSpread = 0;
    private float spreadRate = 0.05f;
    //Maximum spread
    public float maxSpread;

    public Quaternion recoilRot;
    private Quaternion originalRot;
    public float recoilRate;
    private float recoilMod;
    private float setRecoil;
    private bool coildown = false;
    // stored the orignial gun position
    private Vector3 OriginalPos;
    // amount of gunback
    public float KickAmount = 0.5f;
    // enables Buckshot
    public bool BuckShot = false;
    // amount of Buckshots fired when shooting
    public int Bucks = 5;
    // Audio clip that is played when shooting occurs
    public AudioClip Ssound;
    // Audio clip that is played when reloading occurs
    public AudioClip Rsound;
    // Audio clip that is played when clip is empty
    public AudioClip Dsound;
    // muzzleFlash object reference here
    public Renderer Muzzle;
    // Casing object reference here
    public Rigidbody Casing;
    // CasingSpawn object reference here this object must be placed outside of the player it shoots out of and is active per gun
    public GameObject CasingSpawn;
    // Spark object reference here
    public GameObject Spark;
    // Smoke object reference here
    public GameObject Smoke;
    // bulletHole object reference here
    public GameObject BulletHole;
    // private value for clip count
    private int clipcount;
    // private value for when guns are allowed to fire
    private float nextfire = 0;
    // private value for amount of clips left
    private int clips = 0;
    // is gun reloading
    private bool reloading = false;
    // int value for frame shot
    private int m_FrameShot = -1;
    // is gun shooting
    private bool shooting = false;
    // is gun bursting
    private bool bursting = false;
    // is gun on
    private bool gunActive = false;
    // private value for if the player is running
    private bool Running = false;
    // private value for if the player is aiming
    private bool Aiming = false;
    // mcra is main camera on player
    private GameObject mcra;
    // is for gun poser script execution
    private MonoBehaviour Poser;

    // Use this for initialization
    public virtual void Start()
    {
        // set gun to deactive
        gunActive = false;
        // disable muzzle flash renderer
        Muzzle.enabled = false;
        // Set mode to first value
        Mode = Modes[i];
        // set clipcount to count value
        clipcount = count;
        // set clips to clipset originally later will use list for this
        clips = clipset;
        // find the main camera the belongs to the player
        mcra = GameObject.FindWithTag("MainCamera");
        // stores the original position of this gun
        OriginalPos = this.transform.localPosition;
        // get the gun poser script will be getting for all gun scripts that is on the guns
        Poser = (MonoBehaviour)gameObject.transform.GetComponent(typeof(RayGunPoser));
        // add AudioSource to the gun transforms root object
        this.gameObject.AddComponent("AudioSource");
        // gun recoil rate
        setRecoil = recoilRate;
        // modifies recoil rate
        recoilMod = recoilRate / 2;
        // set actual spread which is used for projectile accuracy
        actualSpread = 0;
        // incase user does not set this pos we have our own
        if (CasingSpawn.gameObject.transform.localPosition == Vector3.zero)
            CasingSpawn.transform.localPosition = new Vector3(0.4F, -0.05F, -0.4F);
    }

    // Update is called once per frame
    public virtual void Update()
    {
        // if its not active
        if (!gunActive)
        {
            // we want to reset gun settings
            shooting = false;
            // we want to reset gun settings
            nextfire = 0;
            if (clipcount == 0 && !reloading)
            {
                // start the reload corutine
                StartCoroutine(Reload());
            }
        }
        else if (gunActive == true) //happens when gun is active
        {
            //this toggles the autoReload if gun is empty
            if (autoReload)
            {
                // if we need to reload
                if (clipcount == 0 && !reloading && clips > 0)
                {
                    // start the reload corutine
                    StartCoroutine(Reload());
                }
            }
            // if we are not running allow things
            if (!Input.GetButton("Run"))
            {
                // switch all gun modes
                switch (Mode)
                {
                    // if single fire mode
                    case gunTypes.single:
                        // is player clicking to fire
                        if (Input.GetButtonDown("Fire1") && nextfire == 0)
                        {
                            // set fired to yes
                            shooting = true;
                            // is buckshot enabled and we have ammo to proceed
                            if (BuckShot && clipcount > 0)
                            {
                                // how many buckshot pellets to make 
                                for (int s = 0; s < Bucks; s++)
                                {
                                    // call buckshot
                                    BuckFire();
                                }
                                // call shooting function
                                Fire();
                            }
                            else
                            { // if buckshot isnt enabled fire normally
                                // call shooting function
                                Fire();
                            }
                            // set shot time so player cycles gun
                            nextfire = 1;
                        }
                        // set modeIn to single so we can use it in OnGui for visual confirmation
                        modeIn = "Single";
                        // end single switch
                        break;
                    // if auto mode
                    case gunTypes.auto:
                        // if player is holding fire down and we have wait for the next shot window
                        if (Input.GetButton("Fire1") && Time.time > nextfire)
                        {
                            // if we have ammo and buckshot is enabled
                            if (BuckShot && clipcount > 0)
                            {
                                // buckshot amount to produce
                                for (int s = 0; s < Bucks; s++)
                                {
                                    // call buckshot
                                    BuckFire();
                                }
                                // call shooting function
                                Fire();
                                // set we are shooting
                                shooting = true;
                                // reset gun shot timer
                                nextfire = Time.time + srate;
                            }
                            else
                            {
                                //fire normally
                                Fire();
                                // set we are shooting
                                shooting = true;
                                // reset gun shot timer
                                nextfire = Time.time + srate;
                            }
                        }
                        // set modeIn to auto so we can use it in OnGui for visual confirmation
                        modeIn = "Auto";
                        // end auto switch
                        break;
                    // if burst mode
                    case gunTypes.burst:
                        // if fire is pressed and we arent bursting and we have waited for gun shot timer to reach 0
                        if (Input.GetButtonDown("Fire1") && !bursting && nextfire == 0)
                        {
                            // were shooting
                            shooting = true;
                            // start burst corutine
                            StartCoroutine(Burst());
                        }
                        // set modeIn to burst so we can use it in OnGui for visual confirmation
                        modeIn = "Burst";
                        // end burst switch
                        break;
                }
                // if player wants to reload
                if (Input.GetButtonUp("Reload") && !reloading)
                {
                    // start reload corutine
                    StartCoroutine(Reload());
                }
            } // end of player is running
            // if player isnt shooting
            if (!shooting)
            {
                // if actualSpread is above 0
                if (actualSpread > 0)
                {
                    // remove from actualSpread for projectile accuracy
                    actualSpread = actualSpread - (spreadRate * Time.deltaTime * 50);
                }
                // if actualSpread is below 0
                if (actualSpread < 0)
                {
                    // set actualSpread to o
                    actualSpread = 0;
                }
                // if coildown is true
                if (coildown == true)
                {
                    //local var to reset recoil when not shooting this is to smooth recoil reset if needed
                    float slowRecoilMod = recoilRate;
                    if (recoilRate > 0.5f)
                    {
                        slowRecoilMod = recoilRate / 2;
                    }
                    ((MouseLook)mcra.GetComponent("MouseLook")).rotationY -= slowRecoilMod * Time.deltaTime * 5;
                }
                // if we can switch guns
                if (CanSwitch && Input.GetKeyDown("x"))
                {
                    // switch gun mode
                    ModeSwitch();
                }
            } // if we are not shooting end
            // if we are shooting and not reloading
            if (shooting && !reloading)
            {
                // if our actualSpread is less than our max spread
                if (actualSpread < maxSpread)
                {
                    // increase actualSpread
                    actualSpread = actualSpread + (spreadRate * Time.deltaTime * 5);
                }
                // if our actualSpread is greater than max spread
                if (actualSpread > maxSpread)
                {
                    // set actualSpread to our maxSpread
                    actualSpread = maxSpread;
                }
                // if player wants to sight
                if (Input.GetButton("Sights"))
                {
                    // decrease spread for projectile accuracy
                    actualSpread = actualSpread / 2;
                    // if player is sighting decrease recoil
                    recoilRate = recoilMod;
                }
                // if player wants to crouch
                if (Input.GetButton("Crouch"))
                {
                    //increase actualSpread 
                    actualSpread += 0.001f;
                    // if player is crouching decrease recoil
                    recoilRate = recoilMod;
                }
                // increase camera rotation on the y axis for recoil
                ((MouseLook)mcra.GetComponent("MouseLook")).rotationY += recoilRate * Time.deltaTime * 20;
                // set modified recoil back to normal
                recoilRate = setRecoil;
            } // shooting and reloading end
        } // gun active end
    } // update end

    // Update is called once per frame AFTER update
    public virtual void LateUpdate()
    {
        // if we have a muzzle attached to this
        if (Muzzle)
        {
            // if the frame shot locals are equal
            if (m_FrameShot == Time.frameCount)
            {
                // enable the muzzle render
                Muzzle.enabled = true;
                Muzzle.light.enabled = true; // for presentation purposes
            }
            else
            {
                // stop gun effect
                Muzzle.enabled = false;
                Muzzle.light.enabled = false; // for presentation purposes
            }
        }
        // if gun is set to auto and fire is up
        if (Mode == gunTypes.auto && Input.GetButtonUp("Fire1"))
        {
            // start cooling off corutine
            StartCoroutine(CoolDown());
        }
    } // update fire end

    //MODE SWITCHER 
    public virtual void ModeSwitch()
    {
        // if amount of modes is less then or equal to 
        if (i + 1 <= Modes.Length - 1)
        {
            // sets i to a new value
            i = i + 1;
        }
        else if (i + 1 > Modes.Length - 1)
        {
            // resets i to 0
            i = 0;
        }
        // preparess gun mode for use later
        Mode = Modes[i];
    } //end mode switch 

    //Corutine for burst fire
    public virtual IEnumerator Burst()
    {
        // sets bursting to yes
        bursting = true;
        // sets local variable to count
        int bur = 0;
        // loops for the need of a burst, this sets the amount of bullets in a burst
        while (bur < 3)
        {
            // calls the shooting function
            Fire();
            // wait for the time spesificed
            yield return new WaitForSeconds(srate);
            // incremetn bur var
            bur++;
        }
        // wait for the time before reseting bursting
        yield return new WaitForSeconds(0.1f);
        // resets the burst function
        bursting = false;
    } // end burst corutine

    // shooting function
    public virtual void Fire()
    {
        // calls the spread function for accuracy
        Vector3 direct = Spread();

        // maybe move this to spread function if need be
        RaycastHit hit = new RaycastHit();
        // set hit to nothing for now

        // if clipcount is greater then 0
        if (clipcount > 0)
        {
            // if we hit something
            if (Physics.Raycast(transform.position, direct, out hit, range))
            {
                // only for debugging purposes shows where the gun raycast is
                Debug.DrawLine(transform.position, hit.point, Color.blue);

                hit.collider.SendMessageUpwards("ApplyDamage", Damage, SendMessageOptions.DontRequireReceiver);
                // if we hit a object
                if (hit.rigidbody)
                {
                    // if it has a rigidbody apply force at impact
                    hit.rigidbody.AddForceAtPosition((force * direct), hit.point);
                }

                if (hit.collider.transform.CompareTag("Level"))//Tagged for ground
                {////rotates with what is hit
                    Quaternion rotateTowards = Quaternion.FromToRotation(Vector3.up, hit.normal);
                    if (BulletHole)
                    {
                        // make a bullet hole if it set to be used
                        GameObject bulletH = (GameObject)Instantiate(BulletHole, hit.point, rotateTowards);
                        bulletH.transform.parent = hit.collider.transform;
                    }
                    if (Smoke)
                    {
                        // Instantiate the smoke at hit
                        Instantiate(Smoke, hit.point, rotateTowards);

                    }
                }
                if (!hit.collider.transform.CompareTag("Enemy"))//Or change it for everywhere else
                {////Sparks
                    Instantiate(Spark, hit.point, transform.rotation);
                }
            }
            // if we have a casing to eject and make
            if (Casing)
            {
                // we will hold this when declared
                Rigidbody BC = null;
                // get the instantiation so we can do stuffs
                BC = (Rigidbody)Instantiate(Casing, CasingSpawn.transform.position, CasingSpawn.transform.rotation);
                // set the velocity to 5
                BC.velocity = transform.TransformDirection(Vector3.right * 5);
                // add some force to let it drop
                BC.AddForce(new Vector3(UnityEngine.Random.Range(0.4F, 0.6F), UnityEngine.Random.Range(-0.6F, 0.4F), UnityEngine.Random.Range(-0.4F, -0.6F)));
            }
            // call the kickback function
            StartCoroutine(KickBack());
            // set frame shot var
            m_FrameShot = Time.frameCount;
            // play shooting audio clip
            GetComponent<AudioSource>().PlayOneShot(Ssound);
            // decrement clipcount for ammo reasons
            clipcount--;
            // if we are using these modes start a cooling down corutine otherwise continue
            if (Mode == gunTypes.single || Mode == gunTypes.burst)
            {
                // enable muzzle flash again if needed
                Muzzle.enabled = true;
                // start cooldown corutine
                StartCoroutine(CoolDown());
            }

        }
        else
        { // if clipcount is not greater then 0
            // set shooting to no
            shooting = false;
            // if we are not reloading
            if (!reloading)
            {
                // play out of ammo in clip audio
                GetComponent<AudioSource>().PlayOneShot(Dsound);
                // set audio to no loop
                if (GetComponent<AudioSource>())
                    GetComponent<AudioSource>().loop = false;
                // reload
                StartCoroutine(Reload());
            }
        }
    }// end Fire function

    //BUCKSHOT FUNCTION

    public virtual void BuckFire()
    {
        // run function to proceed with spread for Buckshot
        Vector3 direct = BuckSpread();

        // hold our hit precedure stuffs so that we can do things after
        RaycastHit hit = new RaycastHit();
        // if something is hit
        if (Physics.Raycast(transform.position, direct, out hit, range))
        {
            // only for debuging purposes shows the raycast from weapon to what it hits
            Debug.DrawLine(transform.position, hit.point, Color.blue);
            hit.collider.SendMessageUpwards("ApplyDamage", Damage/2, SendMessageOptions.DontRequireReceiver);
            // if we hit a object that has a rigidbody
            if (hit.rigidbody)
            {
                // add force to the rigidbody hit
                hit.rigidbody.AddForceAtPosition((force * direct), hit.point);
            }
            ////Where its tagged a ground level it will add a bullethole and a smoke tag
            if (hit.collider.transform.CompareTag("Level"))//Tagged for ground
            {
                // roatate to desired position
                Quaternion rotateTowards = Quaternion.FromToRotation(Vector3.up, hit.normal);
                // if we have a bullethole declared
                if (BulletHole)
                {
                    // instantiate the bullet hole then parent it to the hit object
                    GameObject bulletH = (GameObject)Instantiate(BulletHole, hit.point, rotateTowards);
                    bulletH.transform.parent = hit.collider.transform;
                }
                //if we have a smoke tag declared
                if (Smoke)
                {
                    // instantiate the smoke
                    Instantiate(Smoke, hit.point, rotateTowards);
                }
            }
            // if we hit a non enemy
            if (!hit.collider.transform.CompareTag("Enemy"))//Or change it for everywhere else
            {
                // shows we hit something by creating a spark
                Instantiate(Spark, hit.point, transform.rotation);
            }

        }
    }// end buck fire

    public virtual IEnumerator CoolDown()
    {
        // switch gun modes
        switch (Mode)
        {
            // if the mode is auto
            case gunTypes.auto:
                // if we are not holding fire and we are not reloading
                if (!Input.GetButton("Fire1") && !reloading)
                {
                    // wait for the spesified amount
                    yield return new WaitForSeconds(0.05f);
                    //turns off shooting
                    shooting = false;
                    // this is an begin effect for camera controls
                    coildown = true;
                }
                goto case gunTypes.single;
            // if mode is single
            case gunTypes.single:
                // wait the spesified amount
                yield return new WaitForSeconds(0.1f);
                coildown = true;
                shooting = false;
                // if nextfire variable is not set to 0
                if (nextfire != 0)
                {
                    // wait the spesified amount for original gun time
                    yield return new WaitForSeconds(srate);
                    // set next fire time to 0 so we can fire again
                    nextfire = 0;
                }
                goto case gunTypes.burst;
            // if mode is burst
            case gunTypes.burst:
                // wait the spesified amount
                yield return new WaitForSeconds(0.1f);
                coildown = true;
                shooting = false;
                // if next fire does not equal 0
                if (nextfire != 0)
                {
                    // wait the spesified amount for original gun time
                    yield return new WaitForSeconds(srate);
                    // set next fire time to 0 so we can fire again
                    nextfire = 0;
                }
                break;
        }
        // wait the spesified amount 
        yield return new WaitForSeconds(0.2f);
        // set coildown var to false so that it stops resetting camera view
        coildown = false;
    } //end of cooldown function

    //RELOAD FUNCTION
    public virtual IEnumerator Reload()
    {
        if (clips > 0 && !reloading)
        {
            // set to 0 so we can imediately start actual reload to be most accurate
            clipcount = 0;
            // set to yes so that we can use vars
            reloading = true;
            // set to no for previous purpose
            shooting = false;
            // if gun is turned on
            if (gunActive)
            {
                //then play reload audio clip
                GetComponent<AudioSource>().PlayOneShot(Rsound);
                // set audio loop to no
                if (GetComponent<AudioSource>())
                    GetComponent<AudioSource>().loop = false;
            }
            // wait for the spesified time
            yield return new WaitForSeconds(rrate);
            // remove a clip from clips available
            if (!NeverEmpty) clips--;
            // reset clipcount ammo to the amount we chose
            clipcount = count;
            // set reloading back to no
            reloading = false;
            // if mode is equal to single
            if (Mode == gunTypes.single)
            {
                // set next fire time to 0 so that we can fire again normally
                nextfire = 0;
            }
        }
        else
        {
            // if there is no clips left
            if (gunActive)
            {
                // play empty audio clip
                GetComponent<AudioSource>().PlayOneShot(Dsound);
                // set audio loop to false
                if (GetComponent<AudioSource>())
                    GetComponent<AudioSource>().loop = false;
            }
            // set reloading to no
            reloading = false;
            // if mode is single
            if (Mode == gunTypes.single)
            {
                // set next fire time to 0 so that we can fire again
                nextfire = 0;
            }
        }
    } // end reload function

    // function to edit the transform for recoil based animation 
    public virtual IEnumerator KickBack()
    {
        float NewPosZ = transform.localPosition.z - KickAmount * Time.deltaTime;
        Vector3 v = transform.localPosition;
        v.z = NewPosZ;
        transform.localPosition = v;

        originalRot = transform.rotation;
        transform.rotation = Quaternion.Slerp(transform.rotation, recoilRot, Time.deltaTime);
        yield return new WaitForSeconds(0.1f);
        KickTO();
    }
    // function to edit the transform for recoil based animation 
    public virtual void KickTO()
    {
        if (Mode == gunTypes.single)
        {
            transform.Translate(0, 0, KickAmount * Time.deltaTime, Space.Self);
        }
        else
        {
            float NewPosZ = transform.localPosition.z + KickAmount * Time.deltaTime;
            Vector3 v = transform.localPosition;
            v.z = NewPosZ;
            transform.localPosition = v;
        }
        transform.rotation = Quaternion.Slerp(transform.rotation, originalRot, Time.deltaTime);
    }

    // main bulk of gun based spread function 
    public virtual Vector3 Spread()
    // used for adding accuracy when shot and movement
    {
        // x spread in a varaible
        float spreadX = (1 - 2 * UnityEngine.Random.value) * actualSpread;
        // y spread in a variable
        float spreadY = (1 - 2 * UnityEngine.Random.value) * actualSpread;
        // dont touch z its used for adding spread to the rest of the projectile(Raycasta tm)
        int spreadZ = 1;
        // transform our camera with random amount spread
        Vector3 direct = mcra.camera.transform.TransformDirection(new Vector3(spreadX, spreadY, spreadZ));
        // return them all 
        return direct;
    }

    // main bulk of gun based buckspread function
    public virtual Vector3 BuckSpread()
    // used for adding accuracy when shot and movement
    {
        // x spread in a varaible
        float spreadX = (1 - 2 * UnityEngine.Random.value) * 0.1f;
        // y spread in a variable
        float spreadY = (1 - 2 * UnityEngine.Random.value) * 0.1f;
        // dont touch z its used for adding spread to the rest of the projectile(Raycasta tm)
        int spreadZ = 1;
        // transform our camera with random amount spread
        Vector3 direct = mcra.camera.transform.TransformDirection(new Vector3(spreadX, spreadY, spreadZ));
        return direct;
    }

    public virtual IEnumerator selectWeapon()
    {
        // close the gun
        gunActive = false;
        // set the gunpose scripts destination(eg5)
        Poser.enabled = true;
        // set a local dynamic called guns(can be any index) used to hold the ray guns renderers
        var Guns = gameObject.GetComponentsInChildren<Renderer>();
        // wait the spesified amount
        yield return new WaitForSeconds(0.2f);
        // for everything in the rayguns renderers that is not a muzzle flash
        foreach (Renderer Gun in Guns)
        {
            // if its not the muzzle flash
            if (Gun.name != "Muzzle")
            {
                // enable the rest of the renderers except muzzle flash
                Gun.enabled = true;
            }
        }
        // open gun back up
        gunActive = true;
    }//end select gun

    // function for deactivating the ray gun so it doesnt shoot wont run
    public virtual IEnumerator deselectWeapon()
    {
        // close the gun
        gunActive = false;
        // close the ray guns pose script so we can fix his arms
        Poser.enabled = false;
        // wait a little bit so that we have time to transition
        yield return new WaitForSeconds(0.15f);
        // set a local dynamic called guns
        var Guns = GetComponentsInChildren<Renderer>();
        // for every renderer call it Gun
        foreach (Renderer Gun in Guns)
        {
            // set the renderer off inactive
            Gun.enabled = false;
        }
    }//end deselect gun

    //Paused gun application when the game is paused
    public virtual void Paused()
    {
        gunActive = false;
    }
    //Un Paused gun application when the game is unpaused
    public virtual void UnPause()
    {
        gunActive = true;
    }


    // OnGUI is used for reticles, information on the gun, debugging, or anything just insert GUI.Box or what not
    public virtual void OnGUI()
    {
        // if gun is active
        if (gunActive)
        {
            // Draw boxes showing the gun information
            GUI.Box(new Rect(Screen.width - 190, Screen.height - 65, 100, 20), new GUIContent("Ammo: " + clipcount + "~" + clips));     // The rect taken is the position of the ammo area on the screen...
            GUI.Box(new Rect(50, Screen.height - 30, 100, 20), new GUIContent("Arm:  " + Name));         // The rect taken is the position of the arm name area on the screen...
            GUI.Box(new Rect(Screen.width - 190, Screen.height - 45, 100, 20), new GUIContent("Mode:  " + modeIn));     // This check the kind of gun used for output
        }
    }//end of onGui

    // said to be required because we need it !!inherited but not yet not used!!
    public virtual void Main()
    {
    }// main end
}//end of script

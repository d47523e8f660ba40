/*
 * Builds a small first-person test scene entirely in code and plays it from text lines. Build
 * first makes the prefabs, most of them objects with a RayDestroy timer that Host.Prefab marks. It
 * then builds the floor and wall, the player with its camera and weapons, lights, a crate, an
 * enemy, a jeep, a flamethrower turret with a barrel, and a helicopter gun. Prefabs and child
 * objects reach the scripts' fields through the setter lambdas of Add. Load gives Build to
 * Host.Load, which runs it with Awake held back and keeps it for Application.LoadLevel. Play turns
 * one line into held names, axes and a click, runs that many frames through Host.Frame, and
 * reports the frame, time, screen and grouped events.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// The engine's part for the scripts: the demo scene, built in code as level 0 with every script
/// joined as a player would set them up, and the input lines that drive it.
/// </summary>
public static class Demo
{
	/// <summary>
	/// Makes a named object, optionally tagged, and places it after parenting, so x, y and z are a
	/// local offset from the parent when one is given.
	/// </summary>
	static GameObject Obj(string name, float x, float y, float z, GameObject parent = null, string tag = null)
	{
		var g = new GameObject(name);
		if (tag != null) g.tag = tag;
		if (parent != null) g.transform.parent = parent.transform;
		g.transform.localPosition = new Vector3(x, y, z);
		return g;
	}

	/// <summary>
	/// Adds a component of type T and runs set on it before returning it; Host.Wake does nothing
	/// while Host.Load is building, so fields set here during Build are in place before any Awake
	/// runs.
	/// </summary>
	static T Add<T>(GameObject g, Action<T> set = null) where T : Component
	{
		var c = g.AddComponent<T>();
		set?.Invoke(c);
		return c;
	}

	/// <summary>
	/// x, y and z are the box's full size; the collider is returned so a caller can still move its
	/// center, as the turret does.
	/// </summary>
	static BoxCollider Box(GameObject g, float x, float y, float z, bool trigger = false) =>
		Add<BoxCollider>(g, b => { b.size = new Vector3(x, y, z); b.isTrigger = trigger; });

	/// <summary>
	/// Every clip lasts 0.5 s, so a non-looping AudioSource reports isPlaying for 0.5 s after Play.
	/// </summary>
	static AudioClip Clip(string name) => new AudioClip(name, 0.5f);
	static Texture2D Tex(string name, int width, int height) => new Texture2D(width, height) { name = name };

	/// <summary>
	/// build runs before Host.Prefab, which marks the object and only the children it has at that
	/// moment, so anything build adds is held out of play too; the result is the same object.
	/// </summary>
	static GameObject Prefab(string name, float timer, Action<GameObject> build = null)
	{
		var g = Obj(name, 0, 0, 0);
		Add<RayDestroy>(g, d => d.Timer = timer);
		build?.Invoke(g);
		return Host.Prefab(g);
	}

	/// <summary>
	/// Both emission bounds get the same rate, so the emitter runs at a fixed rate; with emit false
	/// it starts idle.
	/// </summary>
	static ParticleEmitter Emitter(GameObject g, float minEnergy, float maxEnergy, float rate, bool emit) =>
		Add<ParticleEmitter>(g, e => { e.minEnergy = minEnergy; e.maxEnergy = maxEnergy; e.minEmission = e.maxEmission = rate; e.emit = emit; });

	/// <summary>
	/// Puts a Renderer on a new child at the parent's origin and returns it; callers reach that
	/// child through .gameObject or .transform.
	/// </summary>
	static Renderer Model(GameObject parent, string name) => Add<Renderer>(Obj(name, 0, 0, 0, parent));

	/// <summary>
	/// An Explosion-tagged prefab with a 3 s timer; the caller's script goes on between the emitter
	/// and a trigger sphere of radius 3.
	/// </summary>
	static GameObject Blast(string name, Action<GameObject> script) => Prefab(name, 3, g =>
	{
		g.tag = "Explosion";
		Emitter(g, 1, 3, 30, true);
		script(g);
		Add<SphereCollider>(g, s => { s.radius = 3; s.isTrigger = true; });
		Add<AudioSource>(g);
	});

	/// <summary>
	/// Not made through Prefab, so it gets no RayDestroy; it is marked only after all its parts are
	/// on, and the proximity mine alone gets an extra trigger sphere of radius 2.
	/// </summary>
	static Rigidbody Explosive(string name, nadeType mode, GameObject explosion, GameObject smoke)
	{
		var g = Obj(name, 0, 0, 0);
		var rb = Add<Rigidbody>(g);
		Add<RayExplosive>(g, e => { e.Mode = mode; e.Explosion = explosion; e.Smoke = smoke; e.hitSound = Clip("Clink"); });
		Box(g, 0.3f, 0.3f, 0.3f);
		if (mode == nadeType.proxMine) Add<SphereCollider>(g, s => { s.radius = 2; s.isTrigger = true; });
		Add<AudioSource>(g);
		Host.Prefab(g);
		return rb;
	}

	// The hip, aim and sprint poses shared by every weapon under the holder.
	static RayGunPoser Poser(GameObject g) => Add<RayGunPoser>(g, p =>
	{
		// HipPos copies the local position the object already has, so Obj must place it before
		// Poser is called.
		p.HipPos = g.transform.localPosition;
		p.AimPos = new Vector3(0, -0.2f, 0.4f);
		p.SprintPos = new Vector3(0.4f, -0.4f, 0.2f);
		p.SprintRot = new Vector3(0, -40, 0);
	});

	// A gun under the weapon holder, with its poser, muzzle flash and casing spawn point.
	static RayGunShoot Gun(GameObject holder, string name, gunTypes[] modes, float x, Action<RayGunShoot> set,
		GameObject spark, GameObject smoke, GameObject hole, Rigidbody casing)
	{
		// All three guns sit at the same spot under the holder.
		var g = Obj(name, x, -0.3f, 0.4f, holder);
		// Every gun zooms 1.5 by default; the sniper raises its own poser to 4 further down.
		Poser(g).Zoom = 1.5f;
		var muzzle = Model(g, "Muzzle");
		muzzle.transform.localPosition = new Vector3(0, 0, 0.6f);
		Add<Light>(muzzle.gameObject, l => l.enabled = false);
		// set runs after the shared defaults in this lambda, so a gun's own setter can override
		// any of them, such as maxSpread.
		return Add<RayGunShoot>(g, s =>
		{
			s.Name = name;
			s.Modes = modes;
			s.Muzzle = muzzle;
			s.CasingSpawn = Obj("CasingSpawn", 0.6f, 0, 0, g);
			(s.Spark, s.Smoke, s.BulletHole, s.Casing) = (spark, smoke, hole, casing);
			(s.Ssound, s.Rsound, s.Dsound) = (Clip("Shot"), Clip("Reload"), Clip("Empty"));
			s.maxSpread = 0.02f;
			s.recoilRate = 0.5f;
			set(s);
		});
	}

	/// <summary>Builds the demo scene; Application.LoadLevel(0) builds it again.</summary>
	public static void Build()
	{
		// The prefabs come first because the scene objects below take them as fields.
		var spark = Prefab("Spark", 0.5f);
		var smoke = Prefab("Smoke", 1, g => Emitter(g, 0.5f, 1, 10, true));
		var hole = Prefab("BulletHole", 10);
		// Casing and Bullet are passed on as their Rigidbody, which the build callback adds before
		// Host.Prefab runs.
		var casing = Prefab("Casing", 2, g => { Add<Rigidbody>(g); Box(g, 0.05f, 0.05f, 0.1f); }).rigidbody;
		var impact = Prefab("Impact", 1);
		var slip = Prefab("Slip", 1);
		var bullet = Prefab("Bullet", 1, g => Add<Rigidbody>(g, r => r.useGravity = false)).rigidbody;
		var cloud = Prefab("SmokeCloud", 8, g => Emitter(g, 2, 4, 10, true));
		var explosion = Blast("Explosion", g => Add<ExplosionScript>(g));
		var barrelBlast = Blast("BarrelExplosion", g => Add<Explosion>(g));

		// The floor box is centred at y -0.5 and is 1 high, so its top is at y 0; the wall spans y
		// 0 to 10 and x -20 to 20 at z 20.
		Box(Obj("Floor", 0, -0.5f, 0, tag: "Level"), 100, 1, 100);
		Box(Obj("Wall", 0, 5, 20, tag: "Level"), 40, 10, 1);

		// The player, its camera and the weapons under the camera.
		var player = Obj("Player", 0, 1, 0, tag: "Player");
		Add<CharacterController>(player);
		Add<FPSWalker>(player);
		Add<RayPlayer>(player, p =>
		{
			p.Regenerate = true;
			p.PainSound = new[] { Clip("Pain") };
			p.BloodSplats = new[] { Tex("Blood1", 800, 600), Tex("Blood2", 800, 600), Tex("Blood3", 800, 600), Tex("Blood4", 800, 600) };
			p.CharSounds = new[] { Clip("Breath") };
			p.FootSteps = new[] { Clip("Step") };
		});
		// The player's MouseLook takes MouseX and the camera's takes MouseY, so the two look axes
		// are split between body and camera.
		Add<MouseLook>(player, m => m.axes = RotationAxes.MouseX);
		Add<AudioSource>(player);

		// Tagged MainCamera so that Camera.main, which looks for that tag among live objects,
		// finds this camera rather than the jeep's or the turret's.
		var cam = Obj("Main Camera", 0, 0.8f, 0, player, "MainCamera");
		Add<Camera>(cam);
		Add<AudioListener>(cam);
		Add<MouseLook>(cam, m => m.axes = RotationAxes.MouseY);
		// Not parented; each enabled GUITexture is written into the screen lines of every report.
		var crosshair = Add<GUITexture>(Obj("Crosshair", 0.5f, 0.5f, 0));
		Add<RayCrossHair>(cam, c => { c.crosshair = Tex("crosshair", 64, 64); c.guiCrosshair = crosshair; });
		Add<RayGui>(cam, g => { g.LGui = Tex("LGui", 256, 128); g.RGui = Tex("RGui", 256, 128); });
		var flashlight = Obj("Flashlight", 0.2f, 0, 0, cam);
		Add<Light>(flashlight, l => l.enabled = false);
		Add<RayLights>(flashlight, l => l.Mode = lightMode.flashlight);

		var holder = Obj("Weapons", 0, 0, 0.21f, cam);
		// Only the rifle has several fire modes and is allowed to switch between them.
		var rifle = Gun(holder, "Rifle", new[] { gunTypes.single, gunTypes.auto, gunTypes.burst }, 0.3f, s => s.CanSwitch = true, spark, smoke, hole, casing);
		Add<RayGunBobber>(Model(rifle.gameObject, "RifleBody").gameObject);
		var shotgun = Gun(holder, "Shotgun", new[] { gunTypes.single }, 0.3f, s => s.BuckShot = true, spark, smoke, hole, casing);
		Model(shotgun.gameObject, "ShotgunBody");
		var sniper = Gun(holder, "Sniper", new[] { gunTypes.single }, 0.3f, s => { }, spark, smoke, hole, casing);
		Model(sniper.gameObject, "SniperBody");
		var breath = Obj("ScopeSound", 0, 0, 0, sniper.gameObject);
		Add<AudioSource>(breath);
		// Gun has already added this poser, so these settings override its defaults.
		var sniperPoser = sniper.GetComponent<RayGunPoser>();
		sniperPoser.Scoped = true;
		sniperPoser.Zoom = 4;
		sniperPoser.scope = new Scope { SoundHolder = breath, BreatheSound = Clip("Breathe"), ScopeTxt = Tex("scope", 800, 600) };

		var launcher = Obj("Launcher", 0.3f, -0.3f, 0.4f, holder);
		Model(launcher, "LauncherBody");
		Poser(launcher);
		Add<RayExplosiveLuncher>(launcher, l =>
		{
			// Five explosives, each given a count of 3; all share the one explosion prefab, and
			// only the smoke grenade has a smoke prefab.
			l.explosive = new[]
			{
				Explosive("Frag", nadeType.frag, explosion, null),
				Explosive("SmokeGrenade", nadeType.smoke, explosion, cloud),
				Explosive("ProxMine", nadeType.proxMine, explosion, null),
				Explosive("RemoteMine", nadeType.remoteMine, explosion, null),
				Explosive("ImpactGrenade", nadeType.Impact, explosion, null),
			};
			l.counts = new[] { 3, 3, 3, 3, 3 };
			l.Speed = 20;
			l.ThrowPos = Obj("ThrowPos", 0, 0, 0.6f, launcher).transform;
		});
		var gravGun = Obj("GravityGun", 0.3f, -0.3f, 0.4f, holder);
		Model(gravGun, "GravityGunBody");
		Add<RayGravGun>(gravGun, g => g.forceChargePerSec = 50);

		// The keys Alpha1 to Alpha5 are pressed in an input line by those very names, since the
		// stub's Input.GetKeyDown(KeyCode) matches the key's enum name against the held tokens.
		Add<RayWeaponsSelect>(holder, w =>
		{
			w.Weapons = new[] { rifle.gameObject, shotgun.gameObject, sniper.gameObject, launcher, gravGun };
			w.GunKey = new[] { KeyCode.Alpha1, KeyCode.Alpha2, KeyCode.Alpha3, KeyCode.Alpha4, KeyCode.Alpha5 };
			w.Transition = 0.05f;
			w.sSounds = Clip("Switch");
		});
		Add<RayGamePause>(Obj("Pause", 0, 0, 0), p => p.weaponHolder = holder);

		var pulse = Obj("PulseLight", 0, 4, 10);
		Add<Light>(pulse);
		Add<RayLights>(pulse, l => l.Mode = lightMode.pulse);
		var flash = Obj("AlarmLight", 4, 4, 10);
		Add<Light>(flash);
		Add<RayLights>(flash, l => l.Mode = lightMode.flash);

		var crate = Obj("Crate", 0, 1, 8);
		Box(crate, 2, 2, 2);
		Add<Rigidbody>(crate);

		// The enemy, behind the player and out of its attack range.
		var enemy = Obj("Enemy", 0, 2, -40, tag: "Enemy");
		// Without gravity the enemy stays at y 2, 40 units behind the player.
		Add<Rigidbody>(enemy, r => r.useGravity = false);
		Box(enemy, 1, 1, 1);
		Add<AudioSource>(enemy);
		Add<AI_Shoot>(enemy, a =>
		{
			a.ShootPoint = Obj("ShootPoint", 0, 0, 0.8f, enemy);
			a.Bullet = bullet;
			a.Shot = Clip("EnemyShot");
			a.NoGravity = true;
		});

		// The jeep to the right of the player, with its mounted gun and wheels.
		var jeep = Obj("Jeep", 8, 0, 0, tag: "Vehicle");
		Add<Rigidbody>(jeep);
		// The solid body is 2 by 1 by 4; the second box is a trigger of 6 by 2 by 8 around it.
		Add<BoxCollider>(jeep, b => { b.center = new Vector3(0, 0.5f, 0); b.size = new Vector3(2, 1, 4); });
		Add<BoxCollider>(jeep, b => { b.center = new Vector3(0, 1, 0); b.size = new Vector3(6, 2, 8); b.isTrigger = true; });
		var jeepCam = Obj("JeepCamera", 0, 2, -1, jeep);
		Add<Camera>(jeepCam);
		// The jeep camera's look and listener start disabled; RayInOut below receives both.
		var jeepLook = Add<MouseLook>(jeepCam, m => m.enabled = false);
		var jeepEar = Add<AudioListener>(jeepCam, l => l.enabled = false);
		var mount = Obj("MountedGun", 0, 1.5f, 0.5f, jeep);
		var gunFlash = Model(mount, "GunMuzzle");
		Add<Light>(gunFlash.gameObject);
		var mounted = Add<RayMountedWeapon>(jeep, m =>
		{
			m.weapon = mount.transform;
			m.shootPos = Obj("ShootPos", 0, 0, 1, mount).transform;
			m.Mcam = jeepCam;
			m.Muzzle = gunFlash;
			m.Sound = Clip("MountedShot");
			m.BulletHole = hole;
			m.Smoke = smoke;
		});
		Add<RayInOut>(jeep, r => { r.Mode = enter.Vehicle; r.Control = mounted; r.Look = jeepLook; r.VehicleCam = jeepCam.camera; r.CamListener = jeepEar; });
		// One wheel per corner, 1 to each side and 1.5 fore and aft; each wheel model gets the
		// collider made in the same pass.
		foreach (var (x, z) in new[] { (-1f, 1.5f), (1f, 1.5f), (-1f, -1.5f), (1f, -1.5f) })
		{
			var wc = Add<WheelCollider>(Obj("WheelCollider", x, 0.4f, z, jeep), w => { w.radius = 0.4f; w.suspensionDistance = 0.2f; });
			Add<WheelAlignment_Script>(Model(jeep, "Wheel").gameObject, a => { a.CorrespondingCollider = wc; a.SlipPrefab = slip; });
		}

		// The flamethrower turret to the left, aimed at the barrel.
		var flames = Obj("FlameThrowerFlames", -8, 1, 0.5f);
		var flameEmitter = Obj("FlameEmitter", 0, 0, 0, flames);
		Emitter(flameEmitter, 1, 1.5f, 60, false);
		Add<FlameScript>(flameEmitter);
		var turret = Obj("Turret", -8, 0, -1.5f);
		// Raising the trigger's center by 1 makes the 2-high box span y 0 to 2 above the turret's
		// origin.
		Box(turret, 4, 2, 4, true).center = new Vector3(0, 1, 0);
		var turretCam = Obj("TurretCamera", 0, 2, -1, turret);
		Add<Camera>(turretCam);
		var turretLook = Add<MouseLook>(turretCam, m => m.enabled = false);
		var turretEar = Add<AudioListener>(turretCam, l => l.enabled = false);
		var core = Obj("FlameCore", 0, 1, 2, turret);
		var coreScript = Add<FlameCoreScript>(core);
		Add<FlameLightScript>(Obj("FlameLight", 0, 0, 0.5f, core)).gameObject.AddComponent<Light>().intensity = 0;
		Add<FlameLocalScript>(Emitter(Obj("FlameLocal", 0, 0, 0.2f, core), 0.2f, 0.3f, 30, false).gameObject);
		Add<FlameSparksScript>(Emitter(Obj("FlameSparks", 0, 0, 0.2f, core), 0.3f, 0.5f, 20, false).gameObject);
		var flameSound = Obj("FlameSound", 0, 0, 0, core);
		// On the first Load this Play's sound event is noted and then cleared at the start of the
		// first Play call; after Application.LoadLevel the rebuild happens inside a frame, so the
		// event shows in that line's report.
		Add<AudioSource>(flameSound, a => { a.clip = Clip("FlameLoop"); a.loop = true; a.volume = 0; a.Play(); });
		Add<FlameThrowerSoundScript>(flameSound);
		Add<RayInOut>(turret, r => { r.Mode = enter.Mounted; r.Control = coreScript; r.Look = turretLook; r.VehicleCam = turretCam.camera; r.CamListener = turretEar; });
		var barrel = Obj("Barrel", -8, 1, 3.5f);
		Box(barrel, 1.2f, 2, 1.2f);
		Add<Renderer>(barrel);
		Add<ExplodingObjectScript>(barrel, e => { e.explosionPrefab = barrelBlast; e.neededBurningTime = 2; });

		// The helicopter's gun, up to the right and aimed at the wall.
		var heli = Obj("Helicopter", 10, 8, 0);
		var heliGun = Obj("HeliGunEmitter", 0, -1, 1, heli);
		Emitter(heliGun, 0.1f, 0.2f, 100, false);
		Add<AudioSource>(heliGun, a => a.clip = Clip("HeliShot"));
		// The fire delay of 0.1 s equals five frames of 0.02 s at timeScale 1.
		Add<Helicopter_Weapon_Script>(heli, h => { h.gun_Emitter_Object = heliGun; h.weapon_Fire_Delay = 0.1f; h.bullet_Impact_Prefab = impact; });
	}

	/// <summary>
	/// Host.Load keeps Build, so Application.LoadLevel rebuilds this same scene at the end of the
	/// frame that asked for it.
	/// </summary>
	public static void Load() => Host.Load(Build);

	/// <summary>
	/// Runs one input line: an optional frame count, then held buttons and keys, Name=value axes
	/// (_ for a space) and click=x,y in the first frame. Returns what the player sees and hears.
	/// </summary>
	public static string Play(string line)
	{
		// Clearing first makes each report list only what this line's frames caused.
		Host.events.Clear();
		// Anything after # is dropped, and runs of spaces give no empty tokens.
		var tokens = line.Split('#')[0].Split(' ', StringSplitOptions.RemoveEmptyEntries).ToList();
		int frames = 1;
		// TryParse sets frames to 0 when it fails, so the else puts 1 back; "10 Fire1" runs 10
		// frames, while "0" runs none and only reports.
		if (tokens.Count > 0 && int.TryParse(tokens[0], out frames)) tokens.RemoveAt(0);
		else frames = 1;
		var held = new List<string>();
		var axes = new Dictionary<string, float>();
		(float, float)? click = null;
		foreach (var t in tokens)
		{
			// For example, Fire1 is held, Mouse_X=0.5 sets the axis "Mouse X" to 0.5, and
			// click=400,300 clicks at that point; numbers use the invariant culture, so the
			// decimal mark is a dot.
			var kv = t.Split('=');
			if (kv[0] == "click")
			{
				var xy = kv[1].Split(',');
				click = (float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture));
			}
			else if (kv.Length == 2) axes[kv[0].Replace('_', ' ')] = float.Parse(kv[1], CultureInfo.InvariantCulture);
			else held.Add(t);
		}
		// Stops early once Application.Quit has run.
		for (int i = 0; i < frames && !Host.quit; i++)
			Host.Frame(held, axes, i == 0 ? click : null);
		// Each frame adds 0.02 s times timeScale, so 5 frames from a fresh load at timeScale 1
		// report frame 5, time 0.10.
		var report = new List<string> { $"== frame {Time.frameCount}, time {Time.time:0.00}" };
		report.AddRange(Host.screen.Select(s => "  " + s));
		// Equal events collapse into one line with a count, so three identical lines show once
		// with x3 appended, in order of first appearance.
		report.AddRange(Host.events.GroupBy(e => e).Select(g => "  > " + g.Key + (g.Count() > 1 ? $" x{g.Count()}" : "")));
		return string.Join(Environment.NewLine, report);
	}
}

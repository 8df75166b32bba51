/*
 * Builds the five levels in code and hands each builder to Host under its level number. Every
 * builder calls Root first, which empties Named and makes an inactive root. It then adds named
 * children through Make and the small helpers built on it (Box, Label, Picture, Off, Pooled), and
 * switches the root on last. Player assembles the Rig that levels 2 and 3 share. Level 2 drives
 * the skills through IE_Deployable slots under an IE_HandsController, and level 3 through
 * IE_SkillAnimator slots under an IE_SkillController. Named maps each name to the last object made
 * with it, so a repeated name keeps only the newest object.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using GGJ_Melrilor_2016;
using UnityEngine;
using UnityEngine.UI;

// The five levels as their scenes would hold them, built from the project's own classes; art is a
// blank placeholder. Each level is built under an inactive root, which is then switched on, so that
// every script wakes with its fields set, as the scene loader does.
public static class Levels
{
	// What the last built level holds, by name.
	public static readonly Dictionary<string, GameObject> Named = new Dictionary<string, GameObject>();

	// Every layer but "Ignore Raycast".
	public const int Everything = ~(1 << 2);

	/// <summary>
	/// The index is the level number that IE_SwitchLevel.i_TargetIndex refers to. The builders are
	/// passed as method groups and are not run here.
	/// </summary>
	public static void Register()
	{
		Host.RegisterLevel(0, Menu);
		Host.RegisterLevel(1, Intro);
		Host.RegisterLevel(2, First);
		Host.RegisterLevel(3, Last);
		Host.RegisterLevel(4, Credits);
	}

	/// <summary>
	/// Finds an object of the last built level by the name given to Make or Root. An unknown name
	/// throws KeyNotFoundException from the dictionary indexer. A reused name resolves to the
	/// object made last: "Hit Particle" is made twelve times in Player, and only the twelfth is
	/// found.
	/// </summary>
	public static T Get<T>(string name)
	{
		return Named[name].GetComponent<T>();
	}

	/// <summary>
	/// Named is cleared first, so it only ever holds one level. The root is switched off before any
	/// child exists. Children added under it stay inactive in the hierarchy, and their Awake waits
	/// until the builder turns the root on, by which time every field is set.
	/// </summary>
	static Transform Root(string name)
	{
		Named.Clear();
		GameObject root = new GameObject(name);
		root.SetActive(false);
		Named[name] = root;
		return root.transform;
	}

	/// <summary>
	/// The parent is set before localPosition, so the position is relative to the parent rather
	/// than the world. Components are added in the order given. Label and Picture rely on this:
	/// they pass RectTransform first and only then add a Text or Image. Writing to Named[name]
	/// replaces any earlier object of the same name.
	/// </summary>
	static GameObject Make(string name, Transform parent, Vector3 localPosition, params Type[] components)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = localPosition;
		foreach (Type t in components)
		{
			go.AddComponent(t);
		}
		Named[name] = go;
		return go;
	}

	/// <summary>
	/// Returns its argument so that deactivation can wrap a Make call inline.
	/// </summary>
	static GameObject Off(GameObject go)
	{
		go.SetActive(false);
		return go;
	}

	/// <summary>
	/// center and size are in the object's local space. Passing false gives a solid collider, used
	/// for the floor and enemies. Passing true gives a walk-through volume, used for restorers,
	/// skill triggers, the exit and the door trigger.
	/// </summary>
	static BoxCollider Box(GameObject go, Vector3 center, Vector3 size, bool trigger)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.center = center;
		box.size = size;
		box.isTrigger = trigger;
		return box;
	}

	/// <summary>
	/// With enabled false the Text is present but not drawn; Credits uses this for its second line.
	/// </summary>
	static Text Label(string name, Transform parent, string text, bool enabled = true)
	{
		Text label = Make(name, parent, Vector3.zero, typeof(RectTransform)).AddComponent<Text>();
		label.text = text;
		label.enabled = enabled;
		return label;
	}

	static Image Picture(string name, Transform parent)
	{
		return Make(name, parent, Vector3.zero, typeof(RectTransform)).AddComponent<Image>();
	}

	/// <summary>
	/// The box is 1 tall and centred at y -0.5, so its top face is at y 0. Along z it covers -10 to
	/// length - 10. For length 90 the centre is at z 35 and the floor spans -10 to 80; for 60 it
	/// spans -10 to 50. Its width of 40 matches the trigger boxes laid across it.
	/// </summary>
	static void Floor(Transform root, float length)
	{
		GameObject floor = Make("Floor", root, new Vector3(0, -0.5f, length / 2 - 10));
		floor.tag = "Concrete";
		Box(floor, Vector3.zero, new Vector3(40, 1, length), false);
	}

	// Level 0: the menu; its start button calls IE_Menu.Clicked.
	static void Menu()
	{
		Transform root = Root("Menu");
		// The label is made as a sibling of the button under the root, not as its child.
		Make("Start Button", root, Vector3.zero, typeof(IE_Menu));
		Label("Start Label", root, "Start");
		root.gameObject.SetActive(true);
	}

	/// <summary>
	/// Each inner array holds the texts of one story part, in order. Intro makes one viewer and one
	/// part per row, so adding a row adds a part.
	/// </summary>
	static readonly string[][] Story =
	{
		new[] { "2016. The ritual begins.", "Unit 018 wakes up." },
		new[] { "The city is theirs.", "Find the way out." },
	};

	// Level 1: the intro story, two parts, then level 2.
	static void Intro()
	{
		Transform root = Root("Intro");
		Transform canvas = Make("Canvas", root, Vector3.zero, typeof(RectTransform)).transform;
		RawImage background = Make("Background", canvas, Vector3.zero, typeof(RectTransform)).AddComponent<RawImage>();
		// The fader is made after the background. As the later sibling under the same canvas it
		// draws over the background, and its colour starts as opaque black.
		RawImage fader = Make("Fader", canvas, Vector3.zero, typeof(RectTransform)).AddComponent<RawImage>();
		fader.color = new Color(0, 0, 0, 1);
		IntroSceneController intro = Make("Intro Controller", root, Vector3.zero).AddComponent<IntroSceneController>();
		// StoryPart is a non-public type nested in IntroSceneController, so it can only be reached
		// through reflection. If GetNestedType finds no such type it returns null, and
		// Array.CreateInstance on the next line throws.
		Type partType = typeof(IntroSceneController).GetNestedType("StoryPart", BindingFlags.NonPublic);
		// Array.CreateInstance gives an array typed with StoryPart as its element type rather than
		// object, so it can be assigned to the controller's field of that type.
		Array parts = Array.CreateInstance(partType, Story.Length);
		for (int i = 0; i < Story.Length; i++)
		{
			UI_TextViewer viewer = Make("Story Part " + (i + 1), canvas, Vector3.zero).AddComponent<UI_TextViewer>();
			// Fields are named by strings in Host.SetField calls, so the compiler never checks
			// that they exist.
			Host.SetField(viewer, "m_textUI", viewer.gameObject.AddComponent<Text>());
			// The true argument lets Activator use a non-public parameterless constructor.
			object part = Activator.CreateInstance(partType, true);
			Host.SetField(part, "m_textViewerUI", viewer);
			Host.SetField(part, "m_image", new Texture2D(1, 1));
			Host.SetField(part, "m_texts", Story[i]);
			// SetValue comes after all three fields are set, so the stored element carries them
			// even if StoryPart is a value type that is copied into the array.
			parts.SetValue(part, i);
		}
		Host.SetField(intro, "m_backgroundImageUI", background);
		Host.SetField(intro, "m_screenFaderUI", fader);
		Host.SetField(intro, "m_storyParts", parts);
		root.gameObject.SetActive(true);
	}

	// The player, the HUD, the managers, the pools and the six skills' objects, shared by levels 2 and 3.
	public class Rig
	{
		public GameObject player;
		public GameObject hands;
		public GameObject hud;
		public Animator cameraAnimator;
		public IE_SkillCanvas skillCanvas;
		public UI_TextViewer message;
		public IE_ParticleObjectPooler particles;
		public IE_ProjectileObjectPooler projectiles;
		/// <summary>
		/// Both arrays follow the order of the names in Player: Grab, Pull, Freeze Time, Mini
		/// Rockets, Teleport, Hack. arms[i] is the Animator on the child of skills[i].
		/// </summary>
		public GameObject[] skills = new GameObject[6];
		public Animator[] arms = new Animator[6];
	}

	/// <summary>
	/// amount scales every amount and jump target but no speed, rate or multiplier. The camera gets
	/// 0.5, so posw_Amounts is (0, 2, 0) and v3_JumpStartedTarget is (3, 0, 0). The hands get 1,
	/// giving (0, 4, 0) and (6, 0, 0). So the hands bob twice as far at the same speeds.
	/// </summary>
	static IE_BobManager Bob(GameObject go, float amount)
	{
		IE_BobManager bob = go.AddComponent<IE_BobManager>();
		bob.posw_Amounts = new Vector3(0, 4, 0) * amount;
		bob.poswa_Multiplier = 1;
		bob.posw_Speeds = new Vector3(0, 10, 0);
		bob.posws_Multiplier = 1;
		bob.eulerw_Amounts = new Vector3(1, 0, 1) * amount;
		bob.eulerw_Speeds = new Vector3(10, 0, 5);
		bob.pos_RunAmounts = new Vector3(0, 8, 0) * amount;
		bob.pos_RunSpeeds = new Vector3(0, 15, 0);
		bob.euler_RunAmounts = new Vector3(2, 0, 2) * amount;
		bob.euler_RunSpeeds = new Vector3(15, 0, 7);
		bob.f_LerpSpeedTopLimit = 0.2f;
		bob.f_LerpSpeedAcceleration = 0.5f;
		bob.v3_JumpStartedTarget = new Vector3(6, 0, 0) * amount;
		bob.f_Rate1StartAmount = 3;
		bob.f_Rate1DecreaseLimit = 1;
		bob.f_Rate1DecreaseSpeed = 2;
		bob.v3_JumpFinishedTarget = new Vector3(-6, 0, 0) * amount;
		bob.f_JumpFinishMultiplier = 1;
		bob.f_JumpFinishSpeed1 = 4;
		bob.f_ReturnNeutralSpeed = 2;
		bob.f_ResetSpeed = 4;
		return bob;
	}

	// One pool item per call: an inactive child of the pool.
	static GameObject Pooled(string name, Transform pool)
	{
		return Off(Make(name, pool, Vector3.zero));
	}

	/// <summary>
	/// secondScene reaches only IE_SkillCanvas.b_SecScene, so the rig is otherwise the same for
	/// both levels. Each caller adds its own skill controller to rig.hands afterwards.
	/// </summary>
	static Rig Player(Transform root, bool secondScene)
	{
		Rig rig = new Rig();
		rig.hud = Make("HUD", root, Vector3.zero, typeof(RectTransform));
		Transform hud = rig.hud.transform;

		// Placed at y 1 above the floor's top face at y 0.
		rig.player = Make("Player", root, new Vector3(0, 1, 0));
		rig.player.tag = "Player";
		rig.player.AddComponent<CharacterController>();
		IE_PlayerController controller = rig.player.AddComponent<IE_PlayerController>();
		controller.f_RunSpeed = 10;
		GameObject head = Make("Head", rig.player.transform, new Vector3(0, 0.8f, 0));
		// The camera controller sits on the head, not on the player. Its Update turns t_Player
		// about the vertical axis and tilts only the head, so the camera below inherits both
		// motions.
		head.AddComponent<IE_CameraController>().t_Player = rig.player.transform;
		GameObject cam = Make("Main Camera", head.transform, Vector3.zero, typeof(Camera), typeof(AudioSource), typeof(CC_Sharpen), typeof(CC_Grayscale));
		rig.cameraAnimator = cam.AddComponent<Animator>();
		controller._BobManager = Bob(cam, 0.5f);
		// Hands hangs from an offset under the camera, so it follows the view 0.3 below and 0.4
		// ahead. It gets its own bob as _BobManager2, stacked on the camera's bob.
		rig.hands = Make("Hands", Make("Hands Offset", cam.transform, new Vector3(0, -0.3f, 0.4f)).transform, Vector3.zero);
		controller._BobManager2 = Bob(rig.hands, 1);
		Transform arms = Make("Arms", rig.hands.transform, Vector3.zero).transform;
		// The sway component sits on Hands but targets its Arms child, so the sway acts inside the
		// bobbed hands.
		IS_WeaponSway sway = rig.hands.AddComponent<IS_WeaponSway>();
		sway.t_Target = arms;
		sway.b_MS_POS = sway.b_MS_EUL = sway.b_KY_POS = sway.b_KY_EUL = true;
		sway.v3_MS_POS_Sensitivity = new Vector3(0.02f, 0.02f, 0.01f);
		sway.v3_MS_EUL_Sensitivity = new Vector3(2, 2, 1);
		sway.f_MS_POS_Smooth = 0.1f;
		sway.f_MS_EUL_Smooth = 10;
		sway.v3_KY_POS_Sensitivity = new Vector3(0.02f, 0.01f, 0.02f);
		sway.v3_KY_EUL_Sensitivity = new Vector3(1, 2, 1);
		sway.f_KY_POS_Smooth = 0.1f;
		sway.f_KY_EUL_Smooth = 10;
		// Both points are children of the camera, so they follow the aim: rockets start 1 ahead
		// and 0.2 below it, and pulled targets go to 2 ahead.
		Transform launch = Make("Launch Point", cam.transform, new Vector3(0, -0.2f, 1)).transform;
		Transform pullPoint = Make("Pull Point", cam.transform, new Vector3(0, 0, 2)).transform;

		// All the managers share one object. The level manager's t_Camera is the camera made
		// above.
		GameObject managers = Make("Managers", root, Vector3.zero);
		managers.AddComponent<IE_LevelManager>().t_Camera = cam.transform;
		IE_ManaManager mana = managers.AddComponent<IE_ManaManager>();
		mana.f_ManaAcceleration = 2;
		mana.img_Mana = Picture("Mana Bar", hud);
		IE_PowerManager power = managers.AddComponent<IE_PowerManager>();
		power.f_PowerAcceleration = 2;
		power.img_Power = Picture("Power Bar", hud);
		IE_PlayerHealth health = managers.AddComponent<IE_PlayerHealth>();
		health.anim_Camera = rig.cameraAnimator;
		health.img_HealthInside = Picture("Health Bar", hud);
		health.f_CurrentPlayerHealth = 100;
		health.f_HealthAcceleration = 1;
		health._Sharpen = cam.GetComponent<CC_Sharpen>();
		health._GrayScale = cam.GetComponent<CC_Grayscale>();

		rig.skillCanvas = Make("Skill Canvas", hud, Vector3.zero).AddComponent<IE_SkillCanvas>();
		rig.skillCanvas.b_SecScene = secondScene;
		rig.skillCanvas.img_GrabObject = Picture("Grab Icon", hud);
		rig.skillCanvas.img_PullObject = Picture("Pull Icon", hud);
		rig.skillCanvas.img_TimeFreeze = Picture("Freeze Icon", hud);
		rig.skillCanvas.img_MiniRocket = Picture("Rockets Icon", hud);
		rig.skillCanvas.img_Teleport = Picture("Teleport Icon", hud);
		rig.skillCanvas.img_Hack = Picture("Hack Icon", hud);
		rig.message = Make("Message", hud, Vector3.zero).AddComponent<UI_TextViewer>();
		Host.SetField(rig.message, "m_textUI", rig.message.gameObject.AddComponent<Text>());

		Transform pools = Make("Pools", root, Vector3.zero).transform;
		rig.particles = pools.gameObject.AddComponent<IE_ParticleObjectPooler>();
		rig.projectiles = pools.gameObject.AddComponent<IE_ProjectileObjectPooler>();
		// Each pass adds one object to each of the three enemy lists, one muzzle flash, one
		// tracer, one object to each of the four hit lists and one magic projectile. That is ten
		// objects per pass and thirty over three passes, so every one of these lists ends with
		// three items.
		for (int i = 0; i < 3; i++)
		{
			foreach (List<GameObject> list in new[] { rig.particles.list_GrabbedEnemyStart, rig.particles.list_GrabbedEnemyDeath, rig.particles.list_PulledEnemyDeath })
			{
				// All nine enemy particles share one name, so Named keeps only the last.
				IE_PooledObject item = Pooled("Enemy Particle", pools).AddComponent<IE_PooledObject>();
				item.f_DeactivateTime = 1;
				item.t_Pooler = pools;
				list.Add(item.gameObject);
			}
			IE_MuzzleFlashParticle flash = Pooled("Muzzle Flash " + i, pools).AddComponent<IE_MuzzleFlashParticle>();
			flash.t_OriginalParent = pools;
			flash.f_WaitTime = 0.1f;
			rig.particles.list_MuzzleFlashes.Add(flash.transform);
			IE_Tracer tracer = Pooled("Tracer " + i, pools).AddComponent<IE_Tracer>();
			tracer.f_MoveSpeed = 10;
			rig.particles.list_Tracers.Add(tracer.transform);
			foreach (List<Transform> list in new[] { rig.particles.list_WoodParticles, rig.particles.list_MetalParticles, rig.particles.list_FleshParticles, rig.particles.list_ConcreteParticles })
			{
				IE_HitParticle hit = Pooled("Hit Particle", pools).AddComponent<IE_HitParticle>();
				hit.t_OriginalParent = pools;
				hit.f_WaitTime = 0.5f;
				list.Add(hit.transform);
			}
			IE_MagicProjectile magic = Pooled("Magic " + i, pools).AddComponent<IE_MagicProjectile>();
			magic.f_Speed = 8;
			magic.f_DamageMin = 10;
			magic.f_DamageMax = 20;
			magic.f_RayDistance = 0.3f;
			magic.rend_This = magic.gameObject.AddComponent<Renderer>();
			magic.f_WaitAfterExplosion = 0.5f;
			// The explosion is an inactive child of the projectile, so it travels with it.
			magic.go_ExplosionParticle = Off(Make("Magic Explosion " + i, magic.transform, Vector3.zero));
			magic._ObjectPooler = rig.particles;
			magic.t_ObjectPoolerParent = pools;
			magic.lm_Mask = Everything;
			rig.projectiles.list_Magic1.Add(magic.gameObject);
		}
		// Six rockets are pooled, twice the i_LaunchAmount of 3 that the skill is given below.
		for (int i = 0; i < 6; i++)
		{
			IE_MiniRocket rocket = Pooled("Rocket " + i, pools).AddComponent<IE_MiniRocket>();
			rocket.f_Speed = 20;
			rocket.go_ExplosionParticle = Off(Make("Rocket Explosion " + i, rocket.transform, Vector3.zero));
			rocket.rend_This = rocket.gameObject.AddComponent<Renderer>();
			rocket.f_WaitAfterExplosion = 0.5f;
			rocket.t_ObjectPoolerParent = pools;
			rocket._ObjectPooler = rig.particles;
			rocket.f_DamageMin = 30;
			rocket.f_DamageMax = 40;
			rocket.f_RayDistance = 0.5f;
			rig.projectiles.list_MiniRockets.Add(rocket.gameObject);
		}

		Camera camera = cam.GetComponent<Camera>();
		string[] names = { "Grab", "Pull", "Freeze Time", "Mini Rockets", "Teleport", "Hack" };
		for (int i = 0; i < 6; i++)
		{
			// Every skill object starts inactive. In level 2, IE_Deployable activates its
			// go_ToOpen when a deploy starts and deactivates it after an undeploy.
			rig.skills[i] = Off(Make(names[i], arms, Vector3.zero, typeof(AudioSource)));
			rig.arms[i] = Make(names[i] + " Hands", rig.skills[i].transform, Vector3.zero, typeof(AudioSource)).AddComponent<Animator>();
		}

		// Each skill below is built the same way. The component goes on skills[i] with a manager:
		// mana for the first three skills, power for the last three. It gets the arms and camera
		// animators, an events component on the arms object that points back at the skill, and one
		// or more Host.TieEvent calls.
		IE_SkillGrabObject grab = rig.skills[0].AddComponent<IE_SkillGrabObject>();
		grab._ManaManager = mana;
		grab.f_CastRate = 0.5f;
		grab.f_NeededMana = 20;
		grab.f_WaitForReady = 0.5f;
		grab.anim_Hands = rig.arms[0];
		grab.s_AttackTag = "Attack";
		grab.anim_Cam = rig.cameraAnimator;
		grab.s_AttackTagCam = "Attack";
		grab.f_RaycastDistance = 50;
		grab.lm_IncludeLayers = Everything;
		grab.cam_RaycastCamera = camera;
		rig.arms[0].gameObject.AddComponent<IE_ArmsGrabEvents>()._Grab = grab;
		// Host.TieEvent gets the arms animator, a name that matches the skill's attack tag, a time
		// and a method name. Pull makes two such calls, for Attack and for Release.
		Host.TieEvent(rig.arms[0], "Attack", 0.3f, "Attack");

		IE_SkillPullForce pull = rig.skills[1].AddComponent<IE_SkillPullForce>();
		pull._ManaManager = mana;
		pull.f_CastRate = 0.5f;
		pull.f_NeededMana = 20;
		pull.f_PullSpeed = 2;
		pull.t_PullToPosition = pullPoint;
		pull.t_Player = rig.player.transform;
		pull.f_WaitForRelease = 0.5f;
		pull.f_WaitForHandsReady = 0.5f;
		pull.anim_Hands = rig.arms[1];
		pull.s_AttackTag = "Attack";
		pull.s_ReleaseTag = "Release";
		pull.anim_Cam = rig.cameraAnimator;
		pull.s_AttackCamTag = "Attack";
		pull.s_ReleaseCamTag = "Release";
		pull.f_RaycastDistance = 50;
		pull.lm_IncludeLayers = Everything;
		pull.cam_RaycastCamera = camera;
		rig.arms[1].gameObject.AddComponent<IE_ArmsPullEvents>()._Pull = pull;
		Host.TieEvent(rig.arms[1], "Attack", 0.3f, "Attack");
		Host.TieEvent(rig.arms[1], "Release", 0.3f, "Release");

		IE_SkillFreezeTime freeze = rig.skills[2].AddComponent<IE_SkillFreezeTime>();
		freeze._ManaManager = mana;
		freeze._CameraController = head.GetComponent<IE_CameraController>();
		freeze.f_CastRate = 0.5f;
		freeze.f_NeededMana = 30;
		freeze.f_WaitToResumeTime = 4;
		freeze.f_WaitForReady = 0.5f;
		freeze.anim_Hands = rig.arms[2];
		freeze.s_AttackTag = "Attack";
		freeze.anim_Cam = rig.cameraAnimator;
		freeze.s_AttackTagCam = "Freeze";
		rig.arms[2].gameObject.AddComponent<IE_ArmsSlowTimeEvent>()._FreezeTime = freeze;
		Host.TieEvent(rig.arms[2], "Attack", 0.3f, "FreezeTime");

		IE_SkillMiniRockets rockets = rig.skills[3].AddComponent<IE_SkillMiniRockets>();
		rockets._PowerManager = power;
		rockets._ObjectPooler = rig.projectiles;
		rockets.f_CastRate = 0.5f;
		rockets.f_NeededPower = 20;
		rockets.t_LaunchPosition = launch;
		rockets.i_LaunchAmount = 3;
		rockets.f_LaunchInterval = 0.1f;
		rockets.f_WaitForHandsReady = 0.5f;
		rockets.anim_Hands = rig.arms[3];
		rockets.s_AttackTag = "Attack";
		rockets.anim_Cam = rig.cameraAnimator;
		rockets.s_AttackCamTag = "Attack";
		// Raycast ranges differ per skill: 50 for grab, pull and hack, 100 for rockets and 30 for
		// teleport.
		rockets.f_RaycastDistance = 100;
		rockets.lm_IncludeLayers = Everything;
		rockets.cam_RaycastCamera = camera;
		rig.arms[3].gameObject.AddComponent<IE_ArmsRocketEvents>()._MiniRockets = rockets;
		Host.TieEvent(rig.arms[3], "Attack", 0.3f, "Fire");

		IE_SkillTeleport teleport = rig.skills[4].AddComponent<IE_SkillTeleport>();
		teleport._PowerManager = power;
		teleport._PlayerController = controller;
		teleport.f_CastRate = 0.5f;
		teleport.f_NeededPower = 30;
		// Teleport is the only skill given a cooldown.
		teleport.b_UseCooldown = true;
		teleport.f_CooldownTime = 0.5f;
		teleport.f_TeleportZOffset = 1;
		teleport.anim_Hands = rig.arms[4];
		teleport.s_AttackTag = "Attack";
		teleport.anim_Cam = rig.cameraAnimator;
		teleport.s_AttackTagCam = "Teleport";
		teleport.f_RaycastDistance = 30;
		teleport.lm_IncludeLayers = Everything;
		teleport.cam_RaycastCamera = camera;
		rig.arms[4].gameObject.AddComponent<IE_ArmsTeleportEvent>()._TP = teleport;
		Host.TieEvent(rig.arms[4], "Attack", 0.3f, "Teleport");

		IE_SkillHack hack = rig.skills[5].AddComponent<IE_SkillHack>();
		hack._PowerManager = power;
		hack.f_CastRate = 0.5f;
		hack.f_NeededPower = 30;
		hack.f_WaitForReady = 0.5f;
		hack.anim_Hands = rig.arms[5];
		hack.s_AttackTag = "Attack";
		hack.anim_Cam = rig.cameraAnimator;
		hack.s_AttackTagCam = "Hack";
		hack.f_RaycastDistance = 50;
		hack.lm_IncludeLayers = Everything;
		hack.cam_RaycastCamera = camera;
		rig.arms[5].gameObject.AddComponent<IE_ArmsHackEvents>()._Hack = hack;
		Host.TieEvent(rig.arms[5], "Attack", 0.3f, "Hack");
		return rig;
	}

	static IE_RandomMovePositions MovePositions(Transform root, float z)
	{
		IE_RandomMovePositions positions = Make("Move Positions", root, Vector3.zero).AddComponent<IE_RandomMovePositions>();
		// Three upper spots sit at x -4, 0 and 4, height 3, depth z. Three lower spots sit at x
		// -3, 0 and 3, height 0, depth z + 2. For z 30 the upper row is at z 30 and the lower row
		// at z 32.
		for (int i = 0; i < 3; i++)
		{
			positions._UpperPositions.Add(Make("Upper Spot " + i, positions.transform, new Vector3(i * 4 - 4, 3, z)).transform);
			positions._DownPositions.Add(Make("Down Spot " + i, positions.transform, new Vector3(i * 3 - 3, 0, z + 2)).transform);
		}
		return positions;
	}

	// The parts every enemy has: its collider, animator, body, death effects and IE_Enemy.
	static IE_Enemy Enemy(string name, Transform parent, Vector3 position, string tag, Rig rig, Vector3 center, Vector3 size)
	{
		GameObject go = Make(name, parent, position, typeof(Animator));
		go.tag = tag;
		// The box is solid. Drone and Spiritual pass their own center and size.
		Box(go, center, size, false);
		go.AddComponent<NavMeshAgent>();
		IE_Enemy enemy = go.AddComponent<IE_Enemy>();
		// The enemy's destroy target is its own object.
		enemy.go_DestroyTarget = go;
		enemy.f_GrabbedDeathDestroyTime = 0.5f;
		enemy.f_Health = 100;
		enemy.go_ToCloseRendererAs = Make(name + " Body", go.transform, center, typeof(Renderer));
		enemy.b_Freezable = true;
		enemy.anim_Target = go.GetComponent<Animator>();
		enemy.s_GrabbedTrigger = "Grabbed";
		enemy.s_PulledTrigger = "Pulled";
		enemy._ParticleObjectPooler = rig.particles;
		enemy.t_ParticleCastPosition = go.transform;
		// The pull and die explosions are inactive children placed at the collider's centre.
		enemy.go_PullExplodeParticle = Off(Make(name + " Pull Explosion", go.transform, center));
		enemy.go_DieExplodeParticle = Off(Make(name + " Die Explosion", go.transform, center));
		enemy.f_DieBecauseOfHealthTime = 1;
		// The death, grabbed and pulled triggers all go to the one Animator on the enemy.
		enemy.anim_Death = enemy.anim_Target;
		enemy.b_CastNormalDeathParticle = true;
		enemy.go_NormalDeathParticle = Off(Make(name + " Death Particle", go.transform, center));
		// The normal death particle carries its own IE_EnemyDieExplosion, which targets that same
		// particle with a wait of 2.
		IE_EnemyDieExplosion leftovers = enemy.go_NormalDeathParticle.AddComponent<IE_EnemyDieExplosion>();
		leftovers.go_DestroyTarget = enemy.go_NormalDeathParticle;
		leftovers.f_Wait = 2;
		Host.TieEvent(enemy.anim_Target, "Grabbed", 2, "DieGrabbed");
		return enemy;
	}

	public static IE_Enemy Drone(string name, Transform parent, Vector3 position, Rig rig, IE_RandomMovePositions positions)
	{
		// A unit box centred on the object's origin, placed 3 up by the callers.
		IE_Enemy enemy = Enemy(name, parent, position, "DroneEnemy", rig, Vector3.zero, Vector3.one);
		enemy.b_Hackable = true;
		enemy.b_DroneAI = true;
		enemy.go_SmokeParticle = Off(Make(name + " Smoke", enemy.transform, Vector3.zero, typeof(ParticleSystem)));
		IE_DroneAI ai = enemy.gameObject.AddComponent<IE_DroneAI>();
		ai._Agent = enemy.GetComponent<NavMeshAgent>();
		ai.t_Player = rig.player.transform;
		ai._ObjectPooler = rig.particles;
		// The muzzle is 0.6 ahead, just past the box's front face at 0.5.
		ai.t_MuzzleFlashPosition = Make(name + " Muzzle", enemy.transform, new Vector3(0, 0, 0.6f)).transform;
		ai.mat_Light = new Material();
		ai._RandomMovePositions = positions;
		ai.anim_This = enemy.anim_Target;
		ai.f_WaitOnPositionMin = 20;
		ai.f_WaitOnPositionMax = 30;
		ai.i_MinPositionIterate = 1;
		ai.i_MaxPositionIterate = 3;
		ai.f_Rate = 0.5f;
		ai.f_DamageMin = 4;
		ai.f_DamageMax = 8;
		ai.i_BulletsInOneClip = 5;
		ai.f_ReloadTime = 2;
		ai.i_TracerFrequency = 2;
		ai.f_DamageIntensity = 40;
		ai.f_AccuracySprayAmount = 0.1f;
		ai.f_HackedTimeMin = 2;
		ai.f_HackedTimeMax = 3;
		ai.f_RotationYSpeed = 360;
		ai.f_RotationXAmount = 1;
		ai.f_RotationXSpeed = 5;
		ai.f_MaterialChangeTime = 0.25f;
		ai.f_RotationZRandSpeed = 5;
		ai.f_RotationZRandAmount = 1;
		return enemy;
	}

	public static IE_Enemy Spiritual(string name, Transform parent, Vector3 position, Rig rig, IE_RandomMovePositions positions)
	{
		// The box is centred at (0, 1, 0) and is 2 tall, so it spans y 0 to 2 and stands on the
		// floor when the enemy is placed at y 0.
		IE_Enemy enemy = Enemy(name, parent, position, "SpiritualEnemy", rig, new Vector3(0, 1, 0), new Vector3(1, 2, 1));
		enemy.b_Grabbable = true;
		enemy.b_Pullable = true;
		enemy.b_SpiritualAI = true;
		enemy.b_CastGrabbedStartParticle = true;
		enemy.b_CastGrabbedDeathParticle = true;
		enemy.b_CastPullParticle = true;
		enemy.b_DropObject = true;
		enemy.go_DropObject = Off(Make(name + " Drop", enemy.transform, new Vector3(0, 0.5f, 0)));
		IE_SpiritualAI ai = enemy.gameObject.AddComponent<IE_SpiritualAI>();
		ai._Agent = enemy.GetComponent<NavMeshAgent>();
		ai.t_Player = rig.player.transform;
		// The spiritual AI draws from the projectile pooler, while the drone AI draws from the
		// particle pooler.
		ai._ObjectPooler = rig.projectiles;
		ai._RandomPositions = positions;
		ai.f_WaitOnPositionMin = 40;
		ai.f_WaitOnPositionMax = 50;
		ai.i_MinPositionIterate = 1;
		ai.i_MaxPositionIterate = 3;
		ai.f_Rate = 3;
		// The caster is 1 up and 1 ahead, half a unit beyond the box's front face.
		ai.t_ProjectileCaster = Make(name + " Caster", enemy.transform, new Vector3(0, 1, 1)).transform;
		ai.anim_Target = enemy.anim_Target;
		// The events component holds both the AI and the enemy. Both attack names are tied to
		// Cast.
		IE_SpiritualAnimationEvents events = enemy.gameObject.AddComponent<IE_SpiritualAnimationEvents>();
		events._AI = ai;
		events._AI2 = enemy;
		Host.TieEvent(enemy.anim_Target, "Attack1", 0.5f, "Cast");
		Host.TieEvent(enemy.anim_Target, "Attack2", 0.5f, "Cast");
		return enemy;
	}

	static IE_Restorer Restorer(string name, Transform root, float z, IE_Restorer.RestoreType type)
	{
		GameObject go = Make(name, root, new Vector3(0, 0, z));
		// The 2-unit box raised by 1 spans y 0 to 2 and z - 1 to z + 1.
		Box(go, new Vector3(0, 1, 0), new Vector3(2, 2, 2), true);
		IE_Restorer restorer = go.AddComponent<IE_Restorer>();
		restorer._Type = type;
		restorer.f_RestoreAmount = 50;
		// The prompt starts hidden, 2 up, with an "[E]" label under it.
		restorer.go_UI = Off(Make(name + " Prompt", go.transform, new Vector3(0, 2, 0)));
		Label(name + " Prompt Text", restorer.go_UI.transform, "[E]");
		restorer.b_CastParticle = true;
		restorer.go_Particle = Off(Make(name + " Particle", go.transform, new Vector3(0, 1, 0)));
		restorer.b_Dissolve = true;
		restorer.mat_Dissolve = new Material();
		restorer.rend = Make(name + " Body", go.transform, new Vector3(0, 1, 0)).AddComponent<Renderer>();
		restorer.go_DestroyObject = go;
		restorer.f_DestroyTime = 0.5f;
		restorer.f_DissolveSpeed = 2;
		return restorer;
	}

	static IE_EnableSkill EnableSkill(string name, Transform root, float z, IE_EnableSkill.WhichOne which, bool second, IE_HandsController hands, Rig rig)
	{
		GameObject go = Make(name, root, new Vector3(0, 0, z), typeof(AudioSource));
		// The box is 40 wide, 4 tall and 1 deep, centred 2 up. It spans the floor's full width
		// from y 0 to 4, so a walking player passes through it.
		Box(go, new Vector3(0, 2, 0), new Vector3(40, 4, 1), true);
		IE_EnableSkill enable = go.AddComponent<IE_EnableSkill>();
		enable._SkillNumber = which;
		enable._Controller = hands;
		enable._Canvas = rig.skillCanvas;
		enable._TextViewer = rig.message;
		enable.as_This = go.GetComponent<AudioSource>();
		// AudioClip.Create takes a sample count, channels and a frequency: 44100 * 3 samples at
		// 44100 per second on one channel is 3 seconds.
		enable.as_This.clip = AudioClip.Create(name, 44100 * 3, 1, 44100, false);
		enable.b_IsSecond = second;
		return enable;
	}

	// Level 2: the opening camera, then a straight walk: mana, power, the first skill pair, the
	// enemies' group, the second skill pair, and the switch to level 3.
	static void First()
	{
		Transform root = Root("First Level");
		Floor(root, 90);
		Rig rig = Player(root, false);
		// The player starts inactive. The intro camera is given rig.player as go_Player.
		Off(rig.player);

		IE_HandsController hands = rig.hands.AddComponent<IE_HandsController>();
		// Only keys 1 and 4 are enabled here; the two skill triggers below carry TwoFive and
		// ThreeSix.
		hands.b_1Enabled = true;
		hands.b_4Enabled = true;
		// All six slots share the Hands object, and slot i drives arms[i], skills[i] and canvas
		// image i. With both times at 0.5: if a skill is current, IEDeploy undeploys it and waits
		// its 0.5, then activates the new one and waits 0.5, so the new skill becomes current 1
		// second after the key. From no skill the wait is 0.5.
		IE_Deployable[] slots = new IE_Deployable[6];
		for (int i = 0; i < 6; i++)
		{
			slots[i] = rig.hands.AddComponent<IE_Deployable>();
			slots[i]._HandsController = hands;
			slots[i]._Canvas = rig.skillCanvas;
			slots[i].f_DeployTime = 0.5f;
			slots[i].f_UndeployTime = 0.5f;
			slots[i].anim_This = rig.arms[i];
			slots[i].go_ToOpen = rig.skills[i];
			slots[i].i_Index = i;
		}
		// _Dep1 to _Dep6 take slots 0 to 5 in order.
		hands._Dep1 = slots[0];
		hands._Dep2 = slots[1];
		hands._Dep3 = slots[2];
		hands._Dep4 = slots[3];
		hands._Dep5 = slots[4];
		hands._Dep6 = slots[5];

		// Along z: restorers at 6 and 12, the TwoFive trigger at 16, the AI trigger at 20, enemies
		// at 30 and 34, ThreeSix at 40 and the exit at 50. All of these lie inside the floor's -10
		// to 80.
		Restorer("Mana Restorer", root, 6, IE_Restorer.RestoreType.Mana);
		Restorer("Power Restorer", root, 12, IE_Restorer.RestoreType.Power);
		EnableSkill("Skill Trigger TwoFive", root, 16, IE_EnableSkill.WhichOne.TwoFive, false, hands, rig);

		GameObject group = Off(Make("AI Group", root, Vector3.zero));
		IE_RandomMovePositions positions = MovePositions(root, 30);
		IE_Enemy drone = Drone("Drone", group.transform, new Vector3(0, 3, 30), rig, positions);
		IE_Enemy spiritual = Spiritual("Spiritual", group.transform, new Vector3(0, 0, 34), rig, positions);
		// The group is off and these scripts are disabled too. The open trigger gets the group as
		// go_ToOpen, and the intro camera gets the disabled components.
		drone.enabled = false;
		spiritual.enabled = false;
		spiritual.GetComponent<IE_SpiritualAI>().enabled = false;
		GameObject openTrigger = Make("Open AI Trigger", root, new Vector3(0, 0, 20));
		Box(openTrigger, new Vector3(0, 2, 0), new Vector3(40, 4, 1), true);
		openTrigger.AddComponent<IE_OpenAITrigger>().go_ToOpen = group;

		EnableSkill("Skill Trigger ThreeSix", root, 40, IE_EnableSkill.WhichOne.ThreeSix, true, hands, rig);

		GameObject exit = Make("Level Exit", root, new Vector3(0, 0, 50));
		Box(exit, new Vector3(0, 2, 0), new Vector3(40, 4, 1), true);
		IE_SwitchLevel switchLevel = exit.AddComponent<IE_SwitchLevel>();
		// Index 3 is registered to Last.
		switchLevel.i_TargetIndex = 3;
		switchLevel.anim_FadeOut = rig.cameraAnimator;
		switchLevel.go_UI = rig.hud;

		// The intro camera starts above and behind the player's start, at (0, 5, -5).
		GameObject introCam = Make("Intro Camera", root, new Vector3(0, 5, -5), typeof(Camera), typeof(AudioSource));
		IE_InitialCam initial = introCam.AddComponent<IE_InitialCam>();
		initial.go_FirstAnimator = Make("First Animator", root, Vector3.zero, typeof(Animator));
		initial.go_Others = Off(Make("Other Animators", root, Vector3.zero, typeof(Animator)));
		initial.go_Player = rig.player;
		initial._EnemyScripts = new[] { drone, spiritual };
		initial._AI = new[] { spiritual.GetComponent<IE_SpiritualAI>() };
		initial.cam_This = introCam.GetComponent<Camera>();
		initial._TextViewer = rig.message;
		initial.as_Sound2 = Make("Music", root, Vector3.zero).AddComponent<AudioSource>();
		initial.as_Sound2.clip = AudioClip.Create("Music", 44100 * 60, 1, 44100, false);
		Animator introAnimator = introCam.AddComponent<Animator>();
		// Four entry events are tied at 0.5, 1, 1.5 and 2 seconds, in that order.
		Host.TieEntryEvent(introAnimator, 0.5f, "CastSound");
		Host.TieEntryEvent(introAnimator, 1, "ShowText");
		Host.TieEntryEvent(introAnimator, 1.5f, "DisableFirstAnimator");
		Host.TieEntryEvent(introAnimator, 2, "EnablePlayer");
		root.gameObject.SetActive(true);
	}

	// Level 3: the door closes behind the player, the choice shows, and the other side comes.
	static void Last()
	{
		Transform root = Root("Last Level");
		Floor(root, 60);
		// Unlike First, the player here is left active.
		Rig rig = Player(root, true);

		IE_SkillController skills = rig.hands.AddComponent<IE_SkillController>();
		skills._SkillCanvas = rig.skillCanvas;
		skills._SkillAnimators = new IE_SkillAnimator[6];
		for (int i = 0; i < 6; i++)
		{
			IE_SkillAnimator slot = rig.hands.AddComponent<IE_SkillAnimator>();
			slot.anim_This = rig.arms[i];
			slot._Controller = skills;
			slot.f_DeployTime = 0.5f;
			slot.f_UndeployTime = 0.5f;
			slot.i_UIIndex = i;
			slot.go_SkillObject = rig.skills[i];
			// Only slot 0 is marked initial. Every arms object is switched off here.
			slot.b_Initial = i == 0;
			Off(rig.arms[i].gameObject);
			skills._SkillAnimators[i] = slot;
		}

		GameObject flowObject = Make("Level Flow", root, Vector3.zero, typeof(AudioSource));
		IE_LevelFlowLast flow = flowObject.AddComponent<IE_LevelFlowLast>();
		IE_RandomMovePositions positions = MovePositions(root, 24);
		GameObject ritualists = Off(Make("Ritualists", root, Vector3.zero));
		IE_Enemy ritualist = Spiritual("Ritualist", ritualists.transform, new Vector3(0, 0, 15), rig, positions);
		flow.go_RitualistBoss = Off(Make("Ritualist Boss Group", root, Vector3.zero));
		IE_Enemy boss = Spiritual("Ritualist Boss", flow.go_RitualistBoss.transform, new Vector3(0, 0, 20), rig, positions);
		GameObject ais = Off(Make("AIs", root, Vector3.zero));
		IE_Enemy droneEnemy = Drone("AI Drone", ais.transform, new Vector3(-3, 3, 15), rig, positions);
		flow.go_Terevi = Off(Make("Terevi", root, new Vector3(0, 0, 20)));
		IE_Enemy terevi = Enemy("Terevi Screen", flow.go_Terevi.transform, Vector3.zero, "Metal", rig, new Vector3(0, 1.5f, 0), new Vector3(3, 3, 1));
		terevi.b_Grabbable = true;
		terevi.gameObject.AddComponent<IE_LookAtPlayer>().t_Player = rig.player.transform;
		// b_Ritualist copies b_SpiritualAI. It is true for the ritualist and the boss, which
		// Spiritual built, and false for the drone and the screen, which leave that field unset.
		foreach (IE_Enemy e in new[] { ritualist, boss, droneEnemy, terevi })
		{
			e.b_IsLastScene = true;
			e._LevelFlow = flow;
			e.b_Ritualist = e.b_SpiritualAI;
		}
		flow.go_Rits = new[] { ritualists };
		flow.go_AIs = new[] { ais };
		flow.i_RitualistCount = 2;
		flow.i_AICount = 2;

		// The choice UI starts hidden. Its two labels show [Q] for AI and [E] for Ritualist.
		flow.go_SelectionUI = Off(Make("Selection UI", rig.hud.transform, Vector3.zero));
		IE_SelectionUI selection = flow.go_SelectionUI.AddComponent<IE_SelectionUI>();
		selection.rt_AI = Label("Choice AI", flow.go_SelectionUI.transform, "[Q] AI").GetComponent<RectTransform>();
		selection.rt_Rit = Label("Choice Ritualist", flow.go_SelectionUI.transform, "[E] Ritualist").GetComponent<RectTransform>();
		selection.f_FluctuateSpeed = 2;
		selection.f_FluctuateAmount = 0.5f;
		flow._Rotator = Make("Rotator", root, new Vector3(0, 0, 30)).AddComponent<IE_RotatorParent>();
		flow._Rotator.f_Speed = 30;
		flow.go_RotateParticle = Off(Make("Rotate Particle", flow._Rotator.transform, Vector3.zero));
		flow.anim_Camera = rig.cameraAnimator;
		flow.as_ActionSource = Make("Action Music", root, Vector3.zero).AddComponent<AudioSource>();
		flow.as_This = flowObject.GetComponent<AudioSource>();
		// The two ending clips last 10 and 12 seconds at 44100 samples per second.
		flow.ac_AI = AudioClip.Create("AI Ending", 44100 * 10, 1, 44100, false);
		flow.ac_Ritualist = AudioClip.Create("Ritualist Ending", 44100 * 12, 1, 44100, false);
		flow.as_Shotdown = Make("Shotdown", root, Vector3.zero).AddComponent<AudioSource>();

		Make("AI Central", root, new Vector3(10, 4, 30), typeof(IE_AICentral)).GetComponent<IE_AICentral>().t_Player = rig.player.transform;

		// The player starts at z 0, passes the door at z 3 and then reaches the trigger at z 5,
		// which holds the door's Animator.
		GameObject door = Make("Door", root, new Vector3(0, 0, 3), typeof(Animator));
		GameObject doorTrigger = Make("Close Door Trigger", root, new Vector3(0, 0, 5));
		Box(doorTrigger, new Vector3(0, 2, 0), new Vector3(40, 4, 1), true);
		IE_CloseDoorTrigger close = doorTrigger.AddComponent<IE_CloseDoorTrigger>();
		close.anim_Target = door.GetComponent<Animator>();
		close._LevelFlow = flow;
		root.gameObject.SetActive(true);
	}

	// Level 4: the credits.
	static void Credits()
	{
		Transform root = Root("Credits");
		IE_ChangeText credits = Make("Credits", root, Vector3.zero).AddComponent<IE_ChangeText>();
		// Both texts start fully transparent. The first also starts empty, and the second starts
		// disabled.
		credits.txt = Label("Thanks", root, "");
		credits.txt.color = new Color(1, 1, 1, 0);
		credits.txt2 = Label("Team", root, "Melrilor - Global Game Jam 2016", false);
		credits.txt2.color = new Color(1, 1, 1, 0);
		credits.f_FadeSpeed = 1;
		root.gameObject.SetActive(true);
	}
}

/*
 * Checks movement, look and hand sway, health, the restorers, the per-level managers, the pools
 * and the time scale, mostly on level 2 after Play's 2.1 s hand-over, plus demo and Reorder
 * components built by hand. T looks an object up by name on each call, so a player rebuilt by K is
 * found again. Listed and the last theory read members through reflection.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayerTests : Fresh
{
	static Transform T(string name)
	{
		return Levels.Named[name].transform;
	}

	// Level 2 once the intro hands over to the player.
	static void Play()
	{
		Load(2);
		Host.Run(2.1f);
	}

	// Walks with the keys held and returns the camera's highest head bob.
	static float Bob(params KeyCode[] keys)
	{
		float most = 0;
		Array.ForEach(keys, k => Host.SetKey(k, true));
		// 61 frames at the host's 1/60 s step make about 1.017 s, so walking at 6 a second gives
		// the 6.1 checked next.
		for (int i = 0; i < 61; i++)
		{
			Host.Frame();
			most = Math.Max(most, Math.Abs(T("Main Camera").localPosition.y));
		}
		Array.ForEach(keys, k => Host.SetKey(k, false));
		return most;
	}

	[Fact]
	public void KeysWalkRunJumpAndLandWithBobAndTiltAndKReloads()
	{
		Play();
		Transform player = T("Player"), hands = T("Hands");
		float walk = Bob(KeyCode.W);
		Assert.Equal(6.1f, player.position.z, 2);
		// With shift held, the next 61 frames add 6/60 for the first frame and 60 × 10/60 after
		// it, so 6.1 + 0.1 + 10 = 16.2. Running also bobs about twice as high as walking.
		float run = Bob(KeyCode.W, KeyCode.LeftShift);
		// One frame at 6 a second, then 10 a second.
		Assert.Equal(16.2f, player.position.z, 2);
		Assert.InRange(walk, 0.008f, 0.015f);
		Assert.InRange(run, 0.017f, 0.025f);
		Transform cam = T("Main Camera");
		// After Reset the camera settles within 0.3 s to zero offset and identity rotation, which
		// gives a dot product of 1.
		Levels.Get<IE_BobManager>("Main Camera").Reset();
		Host.Run(0.3f);
		Assert.Equal(0, cam.localPosition.magnitude, 4);
		Assert.Equal(1, Quaternion.Dot(Quaternion.identity, cam.localRotation), 4);
		Host.Run(0.5f);
		Press(KeyCode.Space);
		// 0.4 s after the jump the player is above 2.4 and the hands tilt 6 degrees. By 1.0 s he
		// lands at y 1 with a dip of 2 to 10 degrees the other way, and this settles by 2 s.
		Host.Run(0.4f);
		Assert.True(player.position.y > 2.4f);
		Assert.Equal(6, hands.localEulerAngles.x, 2);
		Host.Run(0.6f);
		Assert.Equal(1, player.position.y, 3);
		Assert.InRange(hands.localEulerAngles.x, 350, 358);
		Host.Run(1);
		Assert.Equal(1, Quaternion.Dot(Quaternion.identity, hands.localRotation), 4);
		Press(KeyCode.K);
		// K rebuilds the level: the old player is destroyed and the new one stands at z 0.
		Assert.True(player == null);
		Assert.Equal(0, T("Player").position.z);
	}

	[Fact]
	public void MouseTurnsTheBodyAndTiltsTheCameraAndTheHandsSwayWithMouseAndKeys()
	{
		Play();
		Transform arms = T("Arms");
		Host.SetMouse(10, 5);
		// A mouse step of (10, 5) turns the body 20 degrees and pitches the head to 350, so both
		// axes are doubled and y is inverted.
		Host.Frame();
		Assert.Equal(20, T("Player").eulerAngles.y, 2);
		Assert.Equal(350, T("Head").localEulerAngles.x, 2);
		Assert.True(arms.localPosition.x > 0.005f && arms.localEulerAngles.y > 1);
		Host.Run(1);
		Assert.Equal(0, arms.localPosition.magnitude, 3);
		Hold(0.5f, KeyCode.D);
		Assert.True(arms.localPosition.x > 0.005f && arms.localEulerAngles.z > 0.3f);
	}

	[Fact]
	public void DamageTakesHalfAndHealthRegainsToAHundredWithTheBarAndHurtBad()
	{
		Load(2);
		IE_PlayerHealth health = Levels.Get<IE_PlayerHealth>("Managers");
		Animator cam = Levels.Get<Animator>("Main Camera");
		Image bar = Levels.Get<Image>("Health Bar");
		// Half of the 120 is taken, leaving 40, and intensity 50 picks HurtMid. Health then
		// regains 1 a second: 45 at 5 s with the bar at 0.45 and still hurt bad, hurt bad cleared
		// at 51 by 11 s, and a cap of 100.
		health.PlayerDamaged(120, 50);
		Assert.Equal(40, health.f_CurrentPlayerHealth);
		Assert.True(cam.GetBool("HurtMid"));
		Host.Run(5);
		Assert.Equal(45, health.f_CurrentPlayerHealth, 2);
		Assert.Equal(0.45f, bar.fillAmount, 3);
		Assert.True(cam.GetBool("isHurtBad"));
		Host.Run(6);
		Assert.False(cam.GetBool("isHurtBad"));
		Host.Run(50);
		Assert.InRange(health.f_CurrentPlayerHealth, 100, 100.02f);
		Assert.Equal(1, bar.fillAmount, 3);
	}

	[Fact]
	public void RestorerPromptsAndERestoresThenDissolvesAndGoesWhileManaAndPowerRegain()
	{
		Play();
		IE_ManaManager mana = Levels.Get<IE_ManaManager>("Managers");
		IE_PowerManager power = Levels.Get<IE_PowerManager>("Managers");
		IE_Restorer restorer = Levels.Get<IE_Restorer>("Mana Restorer");
		GameObject prompt = restorer.go_UI, particle = restorer.go_Particle;
		mana.f_CurrentMana = 20;
		power.f_CurrentPower = 40;
		float start = Time.time;
		Hold(0.85f, KeyCode.W);
		Assert.True(prompt.activeSelf);
		Press(KeyCode.E);
		// 20 + 50 restored + 2 a second regained.
		Assert.Equal(70 + 2 * (Time.time - start), mana.f_CurrentMana, 2);
		Assert.False(prompt.activeSelf);
		Assert.True(particle.activeSelf && particle.transform.parent == null);
		Host.Run(0.5f);
		// The restorer dissolves fully in 0.5 s and is destroyed by 1.1 s; its particle was
		// unparented, so it outlives it.
		Assert.Equal(1, restorer.mat_Dissolve.GetFloat("_Amount"), 3);
		Host.Run(0.6f);
		Assert.True(restorer == null);
		Assert.Equal(mana.f_CurrentMana / 100, Levels.Get<Image>("Mana Bar").fillAmount, 3);
		IE_Restorer other = Levels.Get<IE_Restorer>("Power Restorer");
		Hold(1, KeyCode.W);
		Assert.True(other.go_UI.activeSelf);
		// Walking on past the power restorer hides its prompt, so E does nothing there. Power
		// shows only regen, and the restorer stays with its particle inactive.
		Hold(0.5f, KeyCode.W);
		Assert.False(other.go_UI.activeSelf);
		Press(KeyCode.E);
		Assert.Equal(40 + 2 * (Time.time - start), power.f_CurrentPower, 2);
		Assert.Equal(power.f_CurrentPower / 100, Levels.Get<Image>("Power Bar").fillAmount, 3);
		Host.Run(2);
		Assert.False(other == null || other.go_Particle.activeSelf);
	}

	[Fact]
	public void LevelManagerIsOnePerLevelHidesTheCursorAndHoldsTheFreezables()
	{
		Play();
		Assert.False(Cursor.visible);
		// After about 3.6 s of walking and 1.5 s more, the manager holds two freezable enemies.
		// After K's reload the level's manager is the instance again and its list is empty.
		Hold(3.6f, KeyCode.W);
		Host.Run(1.5f);
		Assert.Same(Levels.Get<IE_LevelManager>("Managers"), IE_LevelManager.instance);
		Assert.Equal(2, IE_LevelManager.instance._FreezableEnemies.Count);
		Press(KeyCode.K);
		Assert.Same(Levels.Get<IE_LevelManager>("Managers"), IE_LevelManager.instance);
		Assert.Empty(IE_LevelManager.instance._FreezableEnemies);
	}

	[Fact]
	public void DemoCameraOrbitsLookingAtTheCentreAndTheCubePulsesTheInverseGlow()
	{
		new GameObject("Main Cube").AddComponent<SENBDLMainCube>().glowColor = new Color(0.2f, 0.4f, 0.6f);
		Transform cam = new GameObject("Camera", typeof(SENBDLCameraAnimation)).transform;
		GameObject cube = new GameObject("Cube", typeof(Renderer), typeof(Light), typeof(SENBDLGlowingOrbitingCube));
		Vector3 was = Vector3.zero;
		float glow = 0;
		for (int i = 0; i < 3; i++)
		{
			Host.Run(0.7f);
			Vector3 p = cam.position;
			Color c = cube.GetComponent<Light>().color;
			// The orbit radius is 15 + (cos(tπ/15) × 0.5 + 0.5)³ × 35, which runs from 15 to 50
			// over a 30 s cycle, and the camera faces the centre exactly (a dot of −1).
			Assert.Equal(15 + Mathf.Pow(Mathf.Cos(Time.time * Mathf.PI / 15) * 0.5f + 0.5f, 3) * 35, p.magnitude, 3);
			Assert.Equal(-1, Vector3.Dot(cam.forward, p.normalized), 4);
			Assert.NotEqual(was, p);
			Assert.Equal(c, cube.GetComponent<Renderer>().material.GetColor("_EmissionColor"));
			// Only ratios are compared: the hue stays fixed while blue, and with it the
			// brightness, changes between samples.
			Assert.Equal(0.82f / 0.46f, c.r / c.b, 3);
			Assert.Equal(0.64f / 0.46f, c.g / c.b, 3);
			Assert.NotEqual(glow, c.b);
			was = p;
			glow = c.b;
		}
	}

	[Fact]
	public void ReorderListsTheShownComponentsButTheTransformHiddenOnesAndItself()
	{
		GameObject go = new GameObject("Thing", typeof(BoxCollider));
		go.AddComponent<AudioSource>().hideFlags = HideFlags.HideInInspector;
		go.AddComponent<Animator>().hideFlags = HideFlags.HideInInspector | HideFlags.NotEditable;
		Light light = go.AddComponent<Light>();
		LanmeRia.Reorder reorder = go.AddComponent<LanmeRia.Reorder>();
		reorder.Init();
		// The hidden AudioSource and Animator, the Transform and the Reorder component itself are
		// left out of _components, and the Transform goes to _transforms. Six components minus the
		// two hidden ones leaves 4 visible.
		Assert.Equal(new Component[] { go.GetComponent<BoxCollider>(), light }, Listed(reorder, "_components"));
		Assert.Equal(new Component[] { go.transform }, Listed(reorder, "_transforms"));
		Assert.Equal(4, XT.Reorder.Utils.GetVisibleComponentCount(go.GetComponents<Component>()));
	}

	static List<Component> Listed(object reorder, string field)
	{
		return (List<Component>)reorder.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(reorder);
	}

	[Theory]
	[InlineData(29, "HurtLow")]
	[InlineData(30, "HurtMid")]
	[InlineData(90, "HurtHigh")]
	public void HurtReactionTurnsAtThirtyAndNinety(float intensity, string reaction)
	{
		Load(2);
		Animator cam = Levels.Get<Animator>("Main Camera");
		// Earlier hits of 0, 50 and 95 set each reaction once, so the check also shows that the
		// last hit clears the others. 29 and 30 bracket the first turn, and 90 marks the second.
		foreach (float earlier in new[] { 0, 50, 95 })
		{
			IE_PlayerHealth.instance.PlayerDamaged(0, earlier);
		}
		IE_PlayerHealth.instance.PlayerDamaged(0, intensity);
		foreach (string hurt in new[] { "HurtLow", "HurtMid", "HurtHigh" })
		{
			Assert.Equal(hurt == reaction, cam.GetBool(hurt));
		}
	}

	[Fact]
	public void HealthStopsAtFiveAndClearsHurtBadOnlyOnce()
	{
		Load(2);
		IE_PlayerHealth health = IE_PlayerHealth.instance;
		Animator cam = Levels.Get<Animator>("Main Camera");
		// Taking half of 300 would go below zero, but health stops at 5. 46 s of regen reach 51
		// and clear hurt bad, and when it is set again by hand it stays set a second later.
		health.PlayerDamaged(300, 0);
		Host.Frame();
		Assert.Equal(5, health.f_CurrentPlayerHealth);
		Host.Run(46);
		Assert.False(cam.GetBool("isHurtBad"));
		cam.SetBool("isHurtBad", true);
		Host.Run(1);
		Assert.True(cam.GetBool("isHurtBad"));
	}

	[Fact]
	public void TimeManagerUnscalesTheDeltaOnlyWhenAsked()
	{
		IE_TimeManager.SetTimeScale(0.2f);
		Host.Frame();
		float scale = Time.timeScale, scaled = IE_TimeManager.DeltaTime(true), unscaled = IE_TimeManager.DeltaTime(false);
		IE_TimeManager.SetTimeScale(1);
		Assert.Equal(0.2f, scale);
		Assert.Equal(0.2f / 60, scaled, 6);
		Assert.Equal(1 / 60f, unscaled, 6);
	}

	static void Turns<T>(List<T> list, Func<T> next, int first) where T : class
	{
		// next is called twice per item and must follow the list round from first: with three
		// items and first 1 that is 1, 2, 0, 1, 2, 0.
		for (int i = 0; i < 2 * list.Count; i++)
		{
			Assert.Same(list[(first + i) % list.Count], next());
		}
	}

	[Fact]
	public void PoolsHandOutTheirItemsInTurn()
	{
		Load(2);
		IE_ParticleObjectPooler p = Levels.Get<IE_ParticleObjectPooler>("Pools");
		IE_ProjectileObjectPooler q = Levels.Get<IE_ProjectileObjectPooler>("Pools");
		Turns(p.list_GrabbedEnemyStart, p.ReturnGrabbedStart, 0);
		Turns(p.list_GrabbedEnemyDeath, p.ReturnGrabbedDeath, 0);
		Turns(p.list_PulledEnemyDeath, p.ReturnPulled, 0);
		Turns(p.list_MuzzleFlashes, p.ReturnMuzzleFlash, 0);
		Turns(p.list_Tracers, p.ReturnTracer, 0);
		// These indices start at 0, so their turn starts at [1].
		Turns(p.list_WoodParticles, p.ReturnWood, 1);
		Turns(p.list_MetalParticles, p.ReturnMetal, 1);
		Turns(p.list_FleshParticles, p.ReturnFlesh, 1);
		Turns(p.list_ConcreteParticles, p.ReturnConcrete, 1);
		Turns(q.list_MiniRockets, q.ReturnAvaliableRoket, 0);
		Turns(q.list_Magic1, q.ReturnAvaliableMagic1, 0);
	}

	[Fact]
	public void ReleasingShiftWalksAgainAndTheTiltStopsAtItsLimit()
	{
		Play();
		Transform player = T("Player"), head = T("Head");
		Hold(1, KeyCode.W, KeyCode.LeftShift);
		Host.Frame();
		float z = player.position.z;
		Hold(1, KeyCode.W);
		// Hold is one frame plus 60, so 61 frames of walking give 6.1 again: releasing shift
		// returns to walking speed.
		Assert.Equal(6.1f, player.position.z - z, 2);
		Host.SetMouse(0, 100);
		Host.Frame();
		// Pitch is clamped. A step of 100 up would double to 200 degrees but stops at 300, that is
		// −60, and a step of 100 down stops at 60.
		Assert.Equal(300, head.localEulerAngles.x, 2);
		Host.SetMouse(0, -100);
		Host.Frame();
		Assert.Equal(60, head.localEulerAngles.x, 2);
	}

	[Theory]
	[InlineData(typeof(IE_LevelManager))]
	[InlineData(typeof(IE_ManaManager))]
	[InlineData(typeof(IE_PowerManager))]
	[InlineData(typeof(IE_PlayerHealth))]
	public void InstanceMakesAHiddenManagerWhenTheLevelHasNone(Type type)
	{
		Load(4);
		PropertyInfo instance = type.GetProperty("instance");
		// Level 4 has none of these managers, so reading instance makes a HideAndDontSave one, and
		// a second read returns the same object.
		Component made = (Component)instance.GetValue(null);
		Assert.IsType(type, made);
		Assert.Equal(HideFlags.HideAndDontSave, made.gameObject.hideFlags);
		Assert.Same(made, instance.GetValue(null));
	}
}

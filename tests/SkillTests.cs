/*
 * Exercises the six hand skills and both switching systems: IE_HandsController on level 2, whose
 * keys 2, 3, 5 and 6 need their b_ flags, and IE_SkillController on level 3, which begins from an
 * initial animator. Start2 waits for the hand-over, WalkTo moves to a z mark, Ready deploys a
 * skill and waits out its cast rate, Aim applies one mouse step and Click casts. Mouse steps count
 * double, so Aim(90, y) turns round and Aim(0, 4) looks 8 degrees up.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SkillTests : Fresh
{
	static Transform Player => Levels.Named["Player"].transform;
	static IE_LevelManager Level => IE_LevelManager.instance;
	static IE_ManaManager Mana => Levels.Get<IE_ManaManager>("Managers");
	static IE_PowerManager Power => Levels.Get<IE_PowerManager>("Managers");
	static float Resources => Mana.f_CurrentMana + Power.f_CurrentPower;

	static bool On(string name)
	{
		return Levels.Named[name].activeSelf;
	}

	static float Alpha(string icon)
	{
		return Levels.Get<Image>(icon).color.a;
	}

	// Level 2 once the intro camera hands over to the player.
	static void Start2()
	{
		Load(2);
		Host.Run(2.1f);
	}

	static void WalkTo(float z)
	{
		Host.SetKey(KeyCode.W, true);
		// The loop stops on the first frame at or past z, so the player may overshoot by up to one
		// frame's walk, about 0.1.
		while (Player.position.z < z)
		{
			Host.Frame();
		}
		Host.SetKey(KeyCode.W, false);
	}

	// Deploys the key's skill and waits out its cast rate.
	static void Ready(KeyCode key)
	{
		Press(key);
		Host.Run(1.1f);
	}

	static void Aim(float x, float y)
	{
		Host.SetMouse(x, y);
		Host.Frame();
	}

	static void Click()
	{
		Press(KeyCode.Mouse0);
	}

	[Fact]
	public void FirstSystemUndeploysTheCurrentSkillThenDeploysTheNext()
	{
		Start2();
		IE_HandsController hands = Levels.Get<IE_HandsController>("Hands");
		Ready(KeyCode.Alpha4);
		Assert.Same(hands._Dep4, hands._CurrentDeployable);
		Assert.True(On("Mini Rockets"));
		Assert.Equal(1, Alpha("Rockets Icon"), 3);
		Press(KeyCode.Alpha1);
		// Alpha1 starts a switch. 0.55 s later the rockets are put away and Grab is shown with its
		// icon still dim at 0.1; by 1.05 s Grab is current and lit, and the switch flag is clear.
		Assert.True(Level.b_OnSwitch);
		Host.Run(0.55f);
		Assert.False(On("Mini Rockets"));
		Assert.Equal(0.1f, Alpha("Rockets Icon"), 3);
		Assert.True(On("Grab"));
		Assert.Equal(0.1f, Alpha("Grab Icon"), 3);
		Host.Run(0.5f);
		Assert.Same(hands._Dep1, hands._CurrentDeployable);
		Assert.Equal(1, Alpha("Grab Icon"), 3);
		Assert.False(Level.b_OnSwitch);
	}

	[Fact]
	public void FirstSystemIgnoresKeysNotEnabledTheCurrentOneAndDuringAnAttackOrSwitch()
	{
		Start2();
		IE_HandsController hands = Levels.Get<IE_HandsController>("Hands");
		// Alpha2 is ignored until the trigger at z 16 enables the pair, and walking to 17 passes
		// that trigger.
		Press(KeyCode.Alpha2);
		Host.Run(1);
		Assert.False(On("Pull"));
		WalkTo(17);
		Press(KeyCode.Alpha1);
		Host.Run(0.2f);
		// Alpha4 pressed 0.2 s into the switch to Grab is dropped, and Alpha1 while Grab is
		// current starts no switch.
		Press(KeyCode.Alpha4);
		Host.Run(1.1f);
		Assert.Same(hands._Dep1, hands._CurrentDeployable);
		Assert.False(On("Mini Rockets"));
		Press(KeyCode.Alpha1);
		Assert.False(Level.b_OnSwitch);
		// A key pressed during the attack is dropped too. Alpha4 after the attack deploys the
		// rockets, and Alpha2 pressed straight after it, mid-switch, is dropped.
		Click();
		Press(KeyCode.Alpha4);
		Host.Run(1);
		Assert.True(On("Grab"));
		Assert.False(On("Mini Rockets"));
		Press(KeyCode.Alpha4);
		Press(KeyCode.Alpha2);
		Host.Run(1.1f);
		Assert.Same(hands._Dep4, hands._CurrentDeployable);
		Assert.False(On("Pull"));
	}

	[Fact]
	public void SecondSystemDeploysTheInitialSkillThenSwitchesByKey()
	{
		Load(3);
		IE_SkillController skills = Levels.Get<IE_SkillController>("Hands");
		Host.Run(0.6f);
		// _SkillAnimators is indexed by key minus one, so Alpha3 leads to [2]. The old skill and
		// its hands go off by 0.55 s, and the new ones are current by 1.05 s.
		Assert.Same(skills._SkillAnimators[0], skills._CurrentAnimator);
		Assert.True(On("Grab"));
		Assert.Equal(1, Alpha("Grab Icon"), 3);
		Press(KeyCode.Alpha3);
		Host.Run(0.55f);
		Assert.False(On("Grab"));
		Assert.False(On("Grab Hands"));
		Assert.Equal(0.1f, Alpha("Grab Icon"), 3);
		Assert.True(On("Freeze Time Hands"));
		Host.Run(0.5f);
		Assert.Same(skills._SkillAnimators[2], skills._CurrentAnimator);
		Assert.True(On("Freeze Time"));
		Assert.Equal(1, Alpha("Freeze Icon"), 3);
	}

	[Fact]
	public void SecondSystemIgnoresTheCurrentKeyKeysInAnAttackOrDeployAndKeysWithNoCurrentSkill()
	{
		Load(3);
		IE_SkillController skills = Levels.Get<IE_SkillController>("Hands");
		Host.Run(1.1f);
		// Alpha1 for the current skill leaves b_CanSwitch true and starts no switch. A key during
		// the attack is dropped, and so is Alpha4 pressed 0.6 s into the switch to [2].
		Press(KeyCode.Alpha1);
		Assert.True(skills.b_CanSwitch);
		Assert.False(Level.b_OnSwitch);
		Click();
		Press(KeyCode.Alpha2);
		Host.Run(1);
		Assert.False(On("Pull Hands"));
		Press(KeyCode.Alpha3);
		Host.Run(0.6f);
		Press(KeyCode.Alpha4);
		Host.Run(0.6f);
		Assert.Same(skills._SkillAnimators[2], skills._CurrentAnimator);
		Assert.False(On("Mini Rockets Hands"));

		Load(3);
		skills = Levels.Get<IE_SkillController>("Hands");
		// Clearing b_Initial before the first frame leaves no current skill, so Alpha2 deploys
		// nothing and switching stays allowed.
		skills._SkillAnimators[0].b_Initial = false;
		Press(KeyCode.Alpha2);
		Host.Run(1);
		Assert.False(On("Pull Hands"));
		Assert.True(skills.b_CanSwitch);
	}

	[Fact]
	public void GrabSpendsManaAndTheAimedSpiritualDiesAfterItsGrabbedAnimation()
	{
		Start2();
		WalkTo(22);
		Ready(KeyCode.Alpha1);
		Click();
		// Grab costs 20 mana, and the range allows for regen. The spiritual is disabled but still
		// alive at 2.2 s and is destroyed by 3.0 s, when the attack is free again.
		Assert.InRange(Mana.f_CurrentMana, 80, 80.1f);
		Host.Run(2.2f);
		Assert.True(Levels.Named["Spiritual"] != null);
		Assert.False(Levels.Get<IE_SpiritualAI>("Spiritual").enabled);
		Host.Run(0.8f);
		Assert.True(Levels.Named["Spiritual"] == null);
		Assert.False(Level.b_InAttack);
	}

	[Fact]
	public void PullDrawsTheAimedSpiritualToTheHandsThenBlowsItUp()
	{
		Start2();
		WalkTo(22);
		IE_Enemy spiritual = Levels.Get<IE_Enemy>("Spiritual");
		Ready(KeyCode.Alpha2);
		Click();
		Host.Run(0.9f);
		// 0.9 s after the click the spiritual sits on the pull point at full health. By 1.8 s it
		// has exploded with health below zero and the attack is free, and by 2.8 s it is
		// destroyed.
		Assert.Equal(0, Vector3.Distance(Levels.Named["Pull Point"].transform.position, spiritual.transform.position), 2);
		Assert.Equal(100, spiritual.f_Health);
		Host.Run(0.9f);
		Assert.True(spiritual.go_PullExplodeParticle.activeSelf);
		Assert.True(spiritual.f_Health < 0);
		Assert.False(Level.b_InAttack);
		Host.Run(1);
		Assert.True(spiritual == null);
	}

	[Fact]
	public void PulledEnemySetToStretchIsStretchedBeforeItDies()
	{
		Start2();
		WalkTo(22);
		IE_Enemy spiritual = Levels.Get<IE_Enemy>("Spiritual");
		spiritual.b_Stretch = true;
		Ready(KeyCode.Alpha2);
		Click();
		// With b_Stretch set, at 1.8 s the explosion particle shows and the spiritual is
		// unparented with health still 100. The stretch to (0.4, 1, 0.4) and the killing damage
		// come by 5.4 s.
		Host.Run(1.8f);
		Assert.True(spiritual.go_PullExplodeParticle.activeSelf);
		Assert.Null(spiritual.transform.parent);
		Assert.Equal(100, spiritual.f_Health);
		Host.Run(3.6f);
		Assert.True(spiritual.go_ToCloseRendererAs.transform.localScale == new Vector3(0.4f, 1, 0.4f));
		Assert.True(spiritual.f_Health < 0);
	}

	[Fact]
	public void FreezeTimeRunsAtAFifthThenAtOneAndFreesTheAttackAfterTheWait()
	{
		Start2();
		WalkTo(41);
		Ready(KeyCode.Alpha3);
		Click();
		// Freeze costs 30 mana. Time runs at 0.2 from 0.4 s until some point between 2.1 and 2.45
		// s after the click, and the attack stays held until between 2.45 and 2.95 s.
		Assert.InRange(Mana.f_CurrentMana, 70, 70.1f);
		Host.Run(0.4f);
		Assert.Equal(0.2f, Time.timeScale);
		// the wait: 0.4 s at 0.2, 2 s real
		Host.Run(1.7f);
		Assert.Equal(0.2f, Time.timeScale);
		Host.Run(0.35f);
		Assert.Equal(1, Time.timeScale);
		Assert.True(Level.b_InAttack);
		Host.Run(0.5f);
		Assert.False(Level.b_InAttack);
	}

	[Fact]
	public void MiniRocketsSpendPowerHitTheAimedSpiritualAndGoBackToThePool()
	{
		Start2();
		WalkTo(22);
		IE_Enemy spiritual = Levels.Get<IE_Enemy>("Spiritual");
		IE_ParticleObjectPooler particles = Levels.Get<IE_ParticleObjectPooler>("Pools");
		IE_ProjectileObjectPooler rockets = Levels.Get<IE_ProjectileObjectPooler>("Pools");
		Ready(KeyCode.Alpha4);
		Click();
		// Rockets cost 20 power. After 1 s the spiritual is down to 10 or less, the metal
		// particles are parented to it and the first three rockets are exploding. By 2 s every
		// rocket is inactive and back under the pool.
		Assert.InRange(Power.f_CurrentPower, 80, 80.1f);
		Host.Run(1);
		Assert.True(spiritual.f_Health <= 10);
		Assert.All(particles.list_MetalParticles, p => Assert.Same(spiritual.transform, p.parent));
		Assert.All(rockets.list_MiniRockets.GetRange(0, 3), r => Assert.True(r.GetComponent<IE_MiniRocket>().go_ExplosionParticle.activeSelf));
		Host.Run(1);
		Assert.All(rockets.list_MiniRockets, r => Assert.False(r.activeSelf));
		Assert.All(rockets.list_MiniRockets, r => Assert.Same(particles.transform, r.transform.parent));
		Assert.False(Level.b_InAttack);
	}

	[Theory]
	[InlineData(0, 1)]
	[InlineData(90, -1)]
	public void TeleportMovesThePlayerToTheAimedFloorOneUnitOnHisSide(float turn, float way)
	{
		Start2();
		WalkTo(17);
		// A turn of 0 aims ahead, while a turn of 90 doubles to 180 and aims back, so way flips
		// the sign of the z change.
		float z = Player.position.z;
		Ready(KeyCode.Alpha5);
		// 10 degrees down: the floor about 10.2 away, past a crate on a layer left out
		Aim(turn, -5);
		Transform cam = Levels.Named["Main Camera"].transform;
		GameObject crate = new GameObject("Crate");
		crate.layer = 8;
		crate.transform.position = cam.position + cam.forward * 5;
		crate.AddComponent<BoxCollider>();
		Levels.Get<IE_SkillTeleport>("Teleport").lm_IncludeLayers = Levels.Everything & ~(1 << 8);
		Click();
		Host.Run(0.4f);
		// A move of 9 to 9.4 lands short of the aimed floor point, at standing height 1, with 30
		// power spent.
		Assert.InRange(way * (Player.position.z - z), 9, 9.4f);
		Assert.Equal(1, Player.position.y, 2);
		Assert.InRange(Power.f_CurrentPower, 70, 71);
	}

	[Fact]
	public void HackSpinsAndFlashesTheAimedDroneThenKillsIt()
	{
		Start2();
		WalkTo(41);
		IE_DroneAI drone = Levels.Get<IE_DroneAI>("Drone");
		Ready(KeyCode.Alpha6);
		// turned round, 7 degrees up
		Aim(90, 3.5f);
		Click();
		// Hack costs 30 power. The drone's light is red at 0.45 s; by 0.7 s the drone has turned
		// 90 degrees and the light is green, and it is destroyed by 4.7 s.
		Assert.InRange(Power.f_CurrentPower, 70, 70.1f);
		Host.Run(0.45f);
		float yaw = drone.transform.eulerAngles.y;
		Assert.Equal(Color.red, drone.mat_Light.GetColor("_EmissionColor"));
		Host.Run(0.25f);
		// Adding 360 before the modulo keeps the difference positive when the yaw wraps past 0.
		Assert.Equal(90, (drone.transform.eulerAngles.y - yaw + 360) % 360, 0);
		Assert.Equal(Color.green, drone.mat_Light.GetColor("_EmissionColor"));
		Host.Run(4);
		Assert.True(drone == null);
	}

	[Theory]
	[InlineData(KeyCode.Alpha1, "cost")]
	[InlineData(KeyCode.Alpha1, "attack")]
	[InlineData(KeyCode.Alpha1, "switch")]
	[InlineData(KeyCode.Alpha1, "early")]
	[InlineData(KeyCode.Alpha2, "cost")]
	[InlineData(KeyCode.Alpha2, "attack")]
	[InlineData(KeyCode.Alpha2, "switch")]
	[InlineData(KeyCode.Alpha2, "early")]
	[InlineData(KeyCode.Alpha3, "cost")]
	[InlineData(KeyCode.Alpha3, "attack")]
	[InlineData(KeyCode.Alpha3, "switch")]
	[InlineData(KeyCode.Alpha3, "early")]
	[InlineData(KeyCode.Alpha4, "cost")]
	[InlineData(KeyCode.Alpha4, "attack")]
	[InlineData(KeyCode.Alpha4, "switch")]
	[InlineData(KeyCode.Alpha4, "early")]
	[InlineData(KeyCode.Alpha5, "cost")]
	[InlineData(KeyCode.Alpha5, "attack")]
	[InlineData(KeyCode.Alpha5, "switch")]
	[InlineData(KeyCode.Alpha5, "early")]
	[InlineData(KeyCode.Alpha6, "cost")]
	[InlineData(KeyCode.Alpha6, "attack")]
	[InlineData(KeyCode.Alpha6, "switch")]
	[InlineData(KeyCode.Alpha6, "early")]
	public void SkillRefusesWithTooLittleResourceInAnAttackOrSwitchOrBeforeItsCastRate(KeyCode key, string refusal)
	{
		Start2();
		IE_HandsController hands = Levels.Get<IE_HandsController>("Hands");
		hands.b_2Enabled = hands.b_3Enabled = hands.b_5Enabled = hands.b_6Enabled = true;
		// The early case waits only 0.2 s after deploying, which is short of the cast rate that
		// Ready waits out.
		if (refusal == "early")
		{
			Press(key);
			Host.Run(0.2f);
		}
		else
		{
			Ready(key);
		}
		if (refusal == "cost")
		{
			// 10 of each is below every cost in these cases, which are 20 or 30.
			Mana.f_CurrentMana = Power.f_CurrentPower = 10;
		}
		else if (refusal == "attack")
		{
			Level.b_InAttack = true;
		}
		else if (refusal == "switch")
		{
			Press(key == KeyCode.Alpha1 ? KeyCode.Alpha2 : KeyCode.Alpha1);
			Assert.True(Level.b_OnSwitch);
		}
		float before = Resources;
		Click();
		// Resources may rise from regen but must not fall, so no cost was taken.
		Assert.True(Resources >= before);
	}

	[Theory]
	[InlineData(KeyCode.Alpha1, 20, 0, 0)]
	[InlineData(KeyCode.Alpha1, 20, 22, 4)]
	[InlineData(KeyCode.Alpha2, 20, 0, 0)]
	[InlineData(KeyCode.Alpha2, 20, 22, 4)]
	[InlineData(KeyCode.Alpha4, 20, 0, 0)]
	[InlineData(KeyCode.Alpha5, 30, 0, 0)]
	[InlineData(KeyCode.Alpha6, 30, 0, 0)]
	[InlineData(KeyCode.Alpha6, 30, 22, 0)]
	public void MissOrWrongEnemyFreesTheAttackWithTheCostSpent(KeyCode key, float cost, float z, float up)
	{
		Start2();
		IE_HandsController hands = Levels.Get<IE_HandsController>("Hands");
		hands.b_2Enabled = hands.b_5Enabled = hands.b_6Enabled = true;
		// at z 22, 8 degrees up aims at the drone, level at the spiritual
		WalkTo(z);
		Ready(key);
		Aim(0, up);
		Click();
		Assert.True(Level.b_InAttack);
		Host.Run(0.5f);
		Assert.False(Level.b_InAttack);
		// The attack flag clears within 0.5 s. A total of 200 minus the cost, with up to 1.5 of
		// regen allowed, shows the cost was spent anyway.
		Assert.InRange(Resources, 200 - cost, 201.5f - cost);
	}
}

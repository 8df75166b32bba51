/*
 * Each test loads a level through the Fresh base, drives frames with Host.Run, Host.Frame and held
 * or pressed keys, then checks enemy state through objects looked up by name in Levels.Named. The
 * helpers T, Health, Aim, Open and Fire wrap the lookups, the aim measure, the level-2 setup and
 * the counting of pooled effects that the drone and spiritual tests share. Open must run before
 * Fire, since Fire reads the pools of the loaded level.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests : Fresh
{
	static Transform T(string name)
	{
		return Levels.Named[name].transform;
	}

	static float Health()
	{
		return Levels.Get<IE_PlayerHealth>("Managers").f_CurrentPlayerHealth;
	}

	// How straight t looks at the point: 1 when straight at it.
	static float Aim(Transform t, Vector3 point)
	{
		// The dot of two unit vectors is the cosine of the angle between them: straight ahead
		// gives 1, a right angle 0 and straight behind -1.
		return Vector3.Dot(t.forward, (point - t.position).normalized);
	}

	// Level 2, the waits on position set, the player walked through the open-AI trigger.
	static void Open(float wait = 20)
	{
		Load(2);
		// Min and max are set equal, so the random wait at each spot is always exactly the given
		// value.
		Levels.Get<IE_DroneAI>("Drone").f_WaitOnPositionMin = Levels.Get<IE_DroneAI>("Drone").f_WaitOnPositionMax = wait;
		Levels.Get<IE_SpiritualAI>("Spiritual").f_WaitOnPositionMin = Levels.Get<IE_SpiritualAI>("Spiritual").f_WaitOnPositionMax = wait;
		Host.Run(2.1f);
		Hold(3.5f, KeyCode.W);
	}

	// Shots and tracers that start within the time.
	static int[] Fire(float seconds)
	{
		IE_ParticleObjectPooler pool = Levels.Get<IE_ParticleObjectPooler>("Pools");
		Transform[] items = pool.list_MuzzleFlashes.Concat(pool.list_Tracers).ToArray();
		int[] n = new int[2];
		// The frame count is seconds times 60: Fire(3) steps 180 frames and Fire(0.8f) 48.
		for (int f = 0; f < seconds * 60; f++)
		{
			// An item counts only when it goes from inactive to active across one frame, so one
			// that is switched off and on again within a single frame is missed.
			bool[] was = items.Select(t => t.gameObject.activeSelf).ToArray();
			Host.Frame();
			for (int i = 0; i < items.Length; i++)
			{
				if (!was[i] && items[i].gameObject.activeSelf)
				{
					// i / 3 puts the first three items, the muzzle flashes, into n[0] and the next
					// three, the tracers, into n[1]. This only holds while each pool list has
					// three entries.
					n[i / 3]++;
				}
			}
		}
		return n;
	}

	[Fact]
	public void DroneWandersFacingThePlayerAndShootsHimThenItsEffectsGoBackToThePools()
	{
		// A one-second wait keeps the drone moving soon enough to reach its next spot within the
		// runs below.
		Open(1);
		Transform drone = T("Drone"), player = T("Player");
		IE_ParticleObjectPooler pool = Levels.Get<IE_ParticleObjectPooler>("Pools");
		Host.Run(0.2f);
		Assert.True(Health() < 100);
		Assert.Same(player, pool.list_FleshParticles.Single(p => p.gameObject.activeSelf).parent);
		Assert.Equal(1, Aim(drone, player.position), 3);
		Host.Run(2.3f);
		Assert.Equal(T("Upper Spot 2").position, drone.position);
		Assert.Equal(1, Aim(drone, player.position), 3);
		Host.Run(0.7f);
		foreach (Transform t in pool.list_MuzzleFlashes.Concat(pool.list_Tracers).Concat(pool.list_FleshParticles))
		{
			Assert.False(t.gameObject.activeSelf);
			Assert.Same(T("Pools"), t.parent);
		}
	}

	[Fact]
	public void SpiritualWandersFacingThePlayerAndItsProjectileHurtsHimAndExplodes()
	{
		Open(1);
		Transform spiritual = T("Spiritual"), player = T("Player");
		GameObject magic = Levels.Named["Magic 0"];
		Host.Run(4);
		Assert.Equal(T("Down Spot 1").position, spiritual.position);
		Assert.Equal(0, spiritual.forward.y, 4);
		Assert.Equal(1, Aim(spiritual, new Vector3(player.position.x, 0, player.position.z)), 3);
		Host.Run(0.6f);
		Assert.True(magic.activeSelf);
		float before = Health();
		// before is read ahead of every frame, so after the loop before - Health() is the damage
		// of the frame in which the explosion turned on.
		for (int f = 0; f < 120 && !Levels.Named["Magic Explosion 0"].activeSelf; f++)
		{
			before = Health();
			Host.Frame();
		}
		Assert.InRange(magic.transform.position.z - player.position.z, 0, 1);
		Assert.InRange(before - Health(), 4.9f, 10); // 10-20, halved
		Assert.False(magic.GetComponent<Renderer>().enabled);
		Host.Run(0.6f);
		Assert.False(magic.activeSelf);
		Assert.Same(T("Pools"), magic.transform.parent);
	}

	[Fact]
	public void GasMaskSpiritualBlowsUpOnItsAttack()
	{
		Load(2);
		Animator animator = Levels.Get<Animator>("Spiritual");
		// Both attack triggers are tied, so Blow is sent 0.5 s after whichever attack the
		// spiritual picks. A tied trigger is consumed at once in SetTrigger.
		Host.TieEvent(animator, "Attack1", 0.5f, "Blow");
		Host.TieEvent(animator, "Attack2", 0.5f, "Blow");
		Host.Run(2.1f);
		Hold(3.5f, KeyCode.W);
		Host.Run(4);
		Assert.False(Levels.Named["Spiritual Pull Explosion"].activeSelf);
		Host.Run(0.6f);
		Assert.True(Levels.Named["Spiritual Pull Explosion"].activeSelf);
		Assert.False(Levels.Named["Spiritual Body"].activeSelf);
		Host.Run(1.1f);
		// Unity's overloaded == reports a destroyed object as null. Assert.Null would check the
		// raw reference, which is still set.
		Assert.True(Levels.Named["Spiritual"] == null);
	}

	[Theory]
	[InlineData("Drone")]
	[InlineData("Spiritual")]
	public void EnemyBelowZeroDiesWithItsParticlesAndDropAndIsDestroyedThenItsLeftovers(string name)
	{
		Open();
		GameObject enemy = Levels.Named[name];
		GameObject leftovers = Levels.Named[name + " Death Particle"];
		// 101 is just past the 100 damage that the smoke theory shows leaves an enemy alive.
		enemy.GetComponent<IE_Enemy>().Damaged(101);
		Animator animator = enemy.GetComponent<Animator>();
		Assert.True(animator.GetBool("Die1") || animator.GetBool("Die2"));
		Assert.False(Levels.Named[name + " Body"].activeSelf);
		Assert.True(Levels.Named[name + " Die Explosion"].activeSelf);
		Assert.True(leftovers.activeSelf);
		// With no parent, the leftovers outlive the enemy. They are destroyed about a second after
		// it, as the two runs check.
		Assert.Null(leftovers.transform.parent);
		Assert.False(enemy.GetComponent<NavMeshAgent>().enabled);
		Assert.False((name == "Drone" ? (Behaviour)enemy.GetComponent<IE_DroneAI>() : enemy.GetComponent<IE_SpiritualAI>()).enabled);
		if (name == "Drone")
		{
			Assert.Null(T("Drone Smoke").parent);
		}
		else
		{
			Assert.True(Levels.Named["Spiritual Drop"].activeSelf);
			Assert.Null(T("Spiritual Drop").parent);
		}
		Host.Run(1.1f);
		Assert.True(enemy == null);
		Assert.False(leftovers == null);
		Host.Run(1);
		Assert.True(leftovers == null);
	}

	[Fact]
	public void AICentralFacesThePlayerAndTheScreenTurnsOnlyAboutY()
	{
		Load(3);
		Transform central = T("AI Central"), screen = T("Terevi Screen"), player = T("Player");
		Hold(1, KeyCode.W);
		Press(KeyCode.E);
		Host.Run(2.1f);
		Hold(1, KeyCode.D);
		// The check needs the player well to the side, so facing him means a real turn.
		Assert.True(player.position.x > 5);
		Assert.Equal(1, Aim(central, player.position), 3);
		Assert.Equal(0, screen.forward.y, 4);
		Assert.Equal(1, Aim(screen, new Vector3(player.position.x, 0, player.position.z)), 3);
	}

	[Fact]
	public void DroneFiresItsClipThenReloadsWithATracerOnTheThirdAndEveryOtherHit()
	{
		Open();
		// Five shots of the clip carry tracers on the third and fifth. Then comes a silent reload.
		// The next two shots bring one more tracer, so the count goes on across the reload.
		Assert.Equal(new[] { 5, 2 }, Fire(3));
		Assert.Equal(new[] { 0, 0 }, Fire(1.7f));
		Assert.Equal(new[] { 2, 1 }, Fire(0.8f));
		Assert.Equal(3, Fire(2.2f)[0]);
	}

	[Fact]
	public void DroneAndSpiritualHoldFireWhileSomethingIsInBetween()
	{
		Open();
		GameObject wall = new GameObject("Wall");
		wall.transform.position = new Vector3(0, 2, 25);
		wall.AddComponent<BoxCollider>().size = new Vector3(10, 4, 1);
		Host.Run(4.5f);
		Assert.Equal(100, Health());
		Assert.False(Levels.Named["Magic 0"].activeSelf);
		// Raycast skips colliders whose layer bit is not in its mask. Once the wall is on layer 8
		// and both AIs exclude that bit, the line of sight passes the wall.
		wall.layer = 8;
		Levels.Get<IE_DroneAI>("Drone").lm_ExcludeLayers = Levels.Get<IE_SpiritualAI>("Spiritual").lm_ExcludeLayers = 1 << 8;
		for (int f = 0; f < 60 && !Levels.Named["Magic 0"].activeSelf; f++)
		{
			Host.Frame();
		}
		Assert.True(Health() < 100);
		Assert.True(Levels.Named["Magic 0"].activeSelf);
	}

	[Fact]
	public void HackedDroneStopsFacingThePlayerAndItsShotsDamageDroneEnemies()
	{
		Open();
		Host.Run(1.2f);
		GameObject target = new GameObject("Target");
		target.tag = "DroneEnemy";
		target.transform.position = new Vector3(0, 3, 30);
		// Behind and beside the drone, open toward the player.
		foreach (Vector3 c in new[] { new Vector3(0, 0, 2), new Vector3(2, 0, 0), new Vector3(-2, 0, 0) })
		{
			BoxCollider box = target.AddComponent<BoxCollider>();
			box.center = c;
			box.size = c.x == 0 ? new Vector3(5, 2, 1) : new Vector3(1, 2, 5);
		}
		IE_Enemy other = target.AddComponent<IE_Enemy>();
		// The component is disabled and its health set to 100, so the loop below can watch for the
		// first hit.
		other.enabled = false;
		other.f_Health = 100;
		Levels.Get<IE_Enemy>("Drone").Hacked();
		Host.Run(0.25f);
		// Below 0.5 the drone faces more than 60 degrees away from the player.
		Assert.True(Aim(T("Drone"), T("Player").position) < 0.5f);
		for (int f = 0; f < 120 && other.f_Health == 100; f++)
		{
			Host.Frame();
		}
		Assert.True(other.f_Health < 100);
		Assert.Same(target.transform, Levels.Get<IE_ParticleObjectPooler>("Pools").list_MetalParticles.Single(p => p.gameObject.activeSelf).parent);
	}

	[Theory]
	[InlineData("Drone", 60, false)]
	[InlineData("Drone", 100, true)]
	[InlineData("Spiritual", 100, false)]
	public void OnlyADroneSmokesAndOnlyUnder40AndNoneDiesAt0(string name, float damage, bool smoke)
	{
		Open();
		IE_Enemy enemy = Levels.Get<IE_Enemy>(name);
		// A null smoke slot is filled, and the object is switched off first, so activeSelf
		// afterwards shows only what Damaged did.
		enemy.go_SmokeParticle = enemy.go_SmokeParticle ?? new GameObject("Smoke");
		enemy.go_SmokeParticle.SetActive(false);
		enemy.Damaged(damage);
		// For the drone, 60 damage from 100 leaves 40, which is not under 40, so no smoke; 100
		// leaves 0, which smokes but does not kill.
		Assert.Equal(smoke, enemy.go_SmokeParticle.activeSelf);
		Host.Run(2);
		Assert.True(Levels.Named[name + " Body"].activeSelf);
		Assert.False(enemy == null);
	}

	[Fact]
	public void DroneTakesItsSpotOutOfTheFreeListAndPutsItBackWhenReached()
	{
		Open(1);
		IE_DroneAI ai = Levels.Get<IE_DroneAI>("Drone");
		// With two tries the drone picks a spot within the first 0.7 s.
		ai.i_MaxPositionIterate = 2;
		var free = Levels.Get<IE_RandomMovePositions>("Move Positions")._UpperPositions;
		Host.Run(0.7f);
		Transform spot = ai.t_AvaliablePos;
		// The upper list has three free spots. The drone's chosen spot is out of it while the
		// drone travels and back in once reached.
		Assert.Equal(2, free.Count);
		Assert.DoesNotContain(spot, free);
		Host.Run(1.5f);
		Assert.Equal(spot.position, ai.transform.position);
		Assert.Equal(3, free.Count);
		Assert.Contains(spot, free);
	}
}

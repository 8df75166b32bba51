/*
 * Hands out ready-made effect objects from lists filled in the inspector, in round-robin order.
 * Each list has its own cursor, and each Return call advances that cursor and wraps it to 0 after
 * the last element. Nothing records whether an object is still in use, so a list must hold enough
 * objects to cover the effects active at once. Every list must also hold at least one object,
 * because the lookup indexes it directly.
 */
using UnityEngine;
using System.Collections.Generic;

public class IE_ParticleObjectPooler : MonoBehaviour {

	/// <summary>
	/// These four cursors start at 0, so the first call returns index 1. With four wood particles
	/// the calls return indices 1, 2, 3, 0, 1.
	/// </summary>
	int i_AvaliableWoodParticleIndex;
	int i_AvaliableMetalParticleIndex;
	int i_AvaliableFleshParticleIndex;
	int i_AvaliableConcreteParticleIndex;
	
	public List<GameObject> list_GrabbedEnemyStart=new List<GameObject>();
	/// <summary>
	/// Starts at -1 so the first increment returns element 0.
	/// </summary>
	int i_AvaliableGrabbedEnemyStartIndex=-1;
	
	public List<GameObject> list_GrabbedEnemyDeath=new List<GameObject>();
	int i_AvaliableGrabbedEnemyDeathIndex=-1;
	
	public List<GameObject> list_PulledEnemyDeath=new List<GameObject>();
	int i_AvaliablePullledEnemyIndex=-1;
	
	public List<Transform> list_MuzzleFlashes=new List<Transform>();
	int i_AvaliableMuzzleFlashIndex=-1;
	
	public List<Transform> list_Tracers=new List<Transform>();
	int i_AvaliableTracerIndex=-1;
	
	public List<Transform> list_WoodParticles=new List<Transform>();
	public List<Transform> list_MetalParticles=new List<Transform>();
	public List<Transform> list_FleshParticles=new List<Transform>();
	public List<Transform> list_ConcreteParticles=new List<Transform>();
	
	public GameObject ReturnGrabbedStart()
	{
		i_AvaliableGrabbedEnemyStartIndex++;
		
		// Checking for equality is enough because the cursor only ever grows by one. With three
		// entries, successive calls return 0, 1, 2, 0.
		if(i_AvaliableGrabbedEnemyStartIndex==list_GrabbedEnemyStart.Count)
		{
			i_AvaliableGrabbedEnemyStartIndex=0;
		}
		return list_GrabbedEnemyStart[i_AvaliableGrabbedEnemyStartIndex];
	}
	public GameObject ReturnGrabbedDeath()
	{
		i_AvaliableGrabbedEnemyDeathIndex++;
		
		if(i_AvaliableGrabbedEnemyDeathIndex==list_GrabbedEnemyDeath.Count)
		{
			i_AvaliableGrabbedEnemyDeathIndex=0;
		}
		return list_GrabbedEnemyDeath[i_AvaliableGrabbedEnemyDeathIndex];
	}
	public GameObject ReturnPulled()
	{
		i_AvaliablePullledEnemyIndex++;
		
		if(i_AvaliablePullledEnemyIndex==list_PulledEnemyDeath.Count)
		{
			i_AvaliablePullledEnemyIndex=0;
		}
		return list_PulledEnemyDeath[i_AvaliablePullledEnemyIndex];
	}
	public Transform ReturnMuzzleFlash()
	{
		i_AvaliableMuzzleFlashIndex++;
		
		if(i_AvaliableMuzzleFlashIndex==list_MuzzleFlashes.Count)
		{
			i_AvaliableMuzzleFlashIndex=0;
		}
		return list_MuzzleFlashes[i_AvaliableMuzzleFlashIndex];
	}

	public Transform ReturnTracer()
	{
		i_AvaliableTracerIndex++;
		
		if(i_AvaliableTracerIndex==list_Tracers.Count)
		{
			i_AvaliableTracerIndex=0;
		}
		return list_Tracers[i_AvaliableTracerIndex];
	}

	public Transform ReturnWood()
	{
		i_AvaliableWoodParticleIndex++;
		
		if(i_AvaliableWoodParticleIndex==list_WoodParticles.Count)
		{
			i_AvaliableWoodParticleIndex=0;
		}
		
		return list_WoodParticles[i_AvaliableWoodParticleIndex];
	}
	
	public Transform ReturnMetal()
	{
		i_AvaliableMetalParticleIndex++;
		
		if(i_AvaliableMetalParticleIndex==list_MetalParticles.Count)
		{
			i_AvaliableMetalParticleIndex=0;
		}
		
		return list_MetalParticles[i_AvaliableMetalParticleIndex];
	}

	public Transform ReturnFlesh()
	{
		i_AvaliableFleshParticleIndex++;
		
		if(i_AvaliableFleshParticleIndex==list_FleshParticles.Count)
		{
			i_AvaliableFleshParticleIndex=0;
		}
		
		return list_FleshParticles[i_AvaliableFleshParticleIndex];
	}

	public Transform ReturnConcrete()
	{
		i_AvaliableConcreteParticleIndex++;
		
		if(i_AvaliableConcreteParticleIndex==list_ConcreteParticles.Count)
		{
			i_AvaliableConcreteParticleIndex=0;
		}
		
		return list_ConcreteParticles[i_AvaliableConcreteParticleIndex];
	}

}

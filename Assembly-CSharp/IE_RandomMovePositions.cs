/*
 * A shared pool of destination points that AIs borrow from. Each Get method picks a random point,
 * records it on the AI, sends the AI toward it and removes it from the list, so no other AI can
 * pick that point until it is added back. IE_SpiritualAI re-adds its down point when it arrives.
 */
using UnityEngine;
using System.Collections.Generic;

public class IE_RandomMovePositions :MonoBehaviour 
{
	public List<Transform> _UpperPositions=new List<Transform>();
	public List<Transform> _DownPositions=new List<Transform>();

	[HideInInspector] public int i_UpperPositionsIndex;
	[HideInInspector] public int i_DownPositionIndex;

	public void GetRandomUpperPosition(NavMeshAgent agent,IE_DroneAI AI)
	{
		// The integer Random.Range excludes the max, so every index can be chosen. The list must
		// not be empty when this is called.
		int i=Random.Range(0,_UpperPositions.Count);
		AI.t_AvaliablePos=_UpperPositions[i];
		AI.SetNavDestination(_UpperPositions[i].position);
		_UpperPositions.RemoveAt(i);

	}

	public void GetRandomDownPositionSpiritual(NavMeshAgent agent,IE_SpiritualAI AI)
	{
		int i=Random.Range(0,_DownPositions.Count);
		AI.t_AvaliableDownPos=_DownPositions[i];
		AI.SetNavDestination(_DownPositions[i].position);
		_DownPositions.RemoveAt(i);
	}

	public void GetRandomDownPositionDrone(NavMeshAgent agent,IE_DroneAI AI)
	{
		int i=Random.Range(0,_DownPositions.Count);
		AI.t_AvaliablePos=_DownPositions[i];
		AI.SetNavDestination(_DownPositions[i].position);
		_DownPositions.RemoveAt(i);
	}
}

/*
 * A round-robin supplier of ready-made projectile objects. There are four lists filled in the
 * inspector, and each has its own cursor that advances and wraps to the first entry after the
 * last. IE_SpiritualAI chooses among the Magic lists based on its projectile choice.
 */
using UnityEngine;
using System.Collections.Generic;

public class IE_ProjectileObjectPooler : MonoBehaviour 
{
	public List <GameObject> list_MiniRockets=new List<GameObject>();
	public List<GameObject> list_Magic1=new List<GameObject>();
	public List<GameObject> list_Magic2=new List<GameObject>();
	public List<GameObject> list_Magic3=new List<GameObject>();

	/// <summary>
	/// Cursors start at -1 so the first request returns element 0. With two rockets, requests
	/// return 0, 1, 0, 1.
	/// </summary>
	int i_MiniRocketsIndex=-1;
	int i_Magic1Index=-1;
	int i_Magic2Index=-1;
	int i_Magic3Index=-1;

	public GameObject ReturnAvaliableRoket()
	{
		i_MiniRocketsIndex++;
		
		if(i_MiniRocketsIndex==list_MiniRockets.Count)
		{
			i_MiniRocketsIndex=0;
		}
		return list_MiniRockets[i_MiniRocketsIndex];
	}
	
	public GameObject ReturnAvaliableMagic1()
	{
		i_Magic1Index++;
		
		if(i_Magic1Index==list_Magic1.Count)
		{
			i_Magic1Index=0;
		}
		return list_Magic1[i_Magic1Index];
	}
	
	public GameObject ReturnAvaliableMagic2()
	{
		i_Magic2Index++;
		
		if(i_Magic2Index==list_Magic2.Count)
		{
			i_Magic2Index=0;
		}
		return list_Magic2[i_Magic2Index];
	}	
	
	public GameObject ReturnAvaliableMagic3()
	{
		i_Magic3Index++;
		
		if(i_Magic3Index==list_Magic3.Count)
		{
			i_Magic3Index=0;
		}
		return list_Magic3[i_Magic3Index];
	}
}

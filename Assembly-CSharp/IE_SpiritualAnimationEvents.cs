using UnityEngine;

public class IE_SpiritualAnimationEvents : MonoBehaviour 
{
	public IE_SpiritualAI _AI;
	public IE_Enemy _AI2;

	//If it is ritualist Ai
	public void Cast()
	{
		_AI.CastProjectile();
	}

	//If it is gas mask AI
	public void Blow()
	{
		_AI2.Blow();
	}
}

using UnityEngine;
using System.Collections.Generic;

namespace LanmeRia
{
	[DisallowMultipleComponent]
	[HelpURL("http://tools.example/reorder")]
	public class Reorder : MonoBehaviour
	{
		[SerializeField]
		List<Component> _transforms;
		[SerializeField]
		List<Component> _components;

		public void Init()
		{
			_transforms = new List<Component> { gameObject.GetComponent<Transform>() };

			_components = new List<Component>( gameObject.GetComponents<Component> () );

			RemoveUndesiredComponents();
		}

		void RemoveUndesiredComponents( )
		{
			_components.RemoveAt(0); // remove the Transform because it appears twice.

			for(var i=0; i<_components.Count; i++)
			{
				bool isInvisible = XT.Reorder.Utils.IsComponentInvisible(_components[i]);
				if (isInvisible || _components[i].GetType() == typeof(Reorder))
				{
					_components.RemoveAt(i--);
				}
			}
		}
	}
}

/*
 * Reports whether a component's hide flags hide it from the Inspector.
 */
using UnityEngine;

namespace XT.Reorder
{
	public partial class Utils
	{
		public static bool IsComponentInvisible(Component component)
		{
			return (component.hideFlags & HideFlags.HideInInspector) == HideFlags.HideInInspector;
		}
	}
}

using UnityEngine;

namespace XT.Reorder
{
	public partial class Utils
	{
		public Utils(){}

		public static bool IsComponentVisible(Component component)
		{
			return !IsComponentInvisible(component);
		}

		public static int GetVisibleComponentCount(Component[] components)
		{
			var ct = 0;
			for(var i=0; i<components.Length; i++)
			{
				if (IsComponentVisible(components[i])) ct++;
			}
			return ct;
		}
	}
}

/*
 * A button that plays the select sound and raises is_push when tapped; nothing in this class
 * clears the flag.
 */
using UnityEngine;

namespace MenuMemoria
{
	public class MemoriaInfoButton : MonoBehaviour
	{
		public bool is_push
		{
			get;
			set;
		}

		/******************************************
		 * public method
		******************************************/
		public void OnPush()
		{
			MemoriaSoundManager.PlaySeSelect();
			is_push = true;
		}
	}
}

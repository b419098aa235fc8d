// Stand-in for the UnityChan spring bones (UnityChan.SpringManager): no bone physics is simulated here, so there is nothing to reset.
using UnityEngine;

namespace UnityChan
{
	public class SpringManager : MonoBehaviour
	{
		public void PositionReset()
		{
		}

		public void OnUpdateClear()
		{
		}
	}
}

/*
 * Battle mission popup whose close callback fires at most once per assignment: OnClosedResult
 * reverses the scale animation first, OnClosed calls push_back afterward, and both clear the
 * callback so a repeat close does nothing.
 */
using UnityEngine;


namespace Battle.UI
{
	public class MissionPopupButtle : Map.UI.MissionPopupBase
	{
		public delegate void Callback();

		private Callback close_callback_;
		public Callback close_callback { get { return close_callback_; } set { close_callback_ = value; } }

		public void OnClosedResult()
		{
			if (close_callback != null)
			{
				if(scale_anime!=null)
				{
					scale_anime.reverse();
				}
				close_callback();
				close_callback = null;
			}
		}
		public void OnClosed()
		{
			if (close_callback != null)
			{
				close_callback();
				close_callback = null;

				push_back();
			}
		}

		void Awake()
		{

		}
		
		void Update()
		{
		}
		
		public override void open()
		{
			base.open();
		}

		
	}
}

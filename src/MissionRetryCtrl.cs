/*
 * Shows a dialog with a retry button and a mission button, and reports which one was pressed. Init
 * switches objects for the newbie tutorial. open clears the previous choice and plays the scale-in
 * with both buttons disabled. wait enables the buttons until push_retry or push_mission sets a
 * flag, and close reverses the animation and hides the body. Callers poll the is_* properties and
 * read is_retry or is_mission once is_wait is true.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class MissionRetryCtrl : MonoBehaviour 
{
	#region private
	
		private bool is_open_; 
		private bool is_close_;
		private bool is_play_;
		private bool is_wait_;
		private bool is_stop_;
		private bool is_end_;

		/// <summary>
		/// Set by the button handlers and cleared each time the dialog opens.
		/// </summary>
		private bool is_retry_;
		/// <summary>
		/// Counterpart of is_retry_ for the mission button; openCoroutine clears both together.
		/// </summary>
		private bool is_mission_;
	#endregion
	
	#region serialize
	
	[SerializeField]
		private GameObject body_;

		[SerializeField]
		private ScaleAnimation scale_anime_;

		[SerializeField]
		private UILabel label_title_;
	
		[SerializeField]
		private UILabel label_retry_;
	
		[SerializeField]
		private UILabel label_mission_;

		[SerializeField]
		private BoxCollider retry_colider_;
		
		[SerializeField]
		private BoxCollider mission_colider_;

		[SerializeField]
		private List<GameObject> actives_usually;

		[SerializeField]
		private List<GameObject> actives_tutorial;
	#endregion
	
	#region property

		public bool is_open
		{
			get { return is_open_; } 
		}
		
		public bool is_close
		{
			get { return is_close_; } 
		}
		
		public bool is_play
		{
			get { return is_play_; } 
		}
		
		public bool is_wait
		{
			get { return is_wait_; } 
		}
		
		public bool is_stop
		{
			get { return is_stop_; } 
		}
		
		public bool is_end
		{
			get { return is_end_; } 
		}

		public bool is_retry
		{
			get { return is_retry_; } 
		}

		public bool is_mission
		{
			get { return is_mission_; } 
		}
	#endregion
	
	#region cycle

		IEnumerator openCoroutine()
		{
			is_open_ = false;
			// Choices from an earlier showing are cleared here, so both flags read false until a
			// button is pressed in this showing.
			is_retry_ = false;
			is_mission_ = false;

			body_.SetActive(true);
			label_title_.text = "続行確認";
			label_retry_.text = "もう一度挑戦";
			label_mission_.text = "ミッションセレクトへ";
			// Both buttons stay disabled during the animation; only waitCoroutine enables them.
			retry_colider_.enabled = false;
			mission_colider_.enabled = false;
			scale_anime_.reset();
			scale_anime_.play();

			while(true)
			{
				if(scale_anime_.isEnd() == true)
				{
					break;
				}

				yield return null;
			}

			is_open_ = true;
			
			yield return null;
		}

		IEnumerator closeCoroutine()
		{
			is_close_ = false;

			scale_anime_.reverse();

			while(true)
			{
				if(scale_anime_.isEnd() == true)
				{
					break;
				}

				yield return null;
			}
			
			body_.SetActive(false);

			is_close_ = true;
			
			yield return null;
		}

		IEnumerator playCoroutine()
		{
			is_play_ = false;

			is_play_ = true;

			yield return null;
		}

		IEnumerator waitCoroutine(float in_wait)
		{
			is_wait_ = false;

			retry_colider_.enabled = true;
			mission_colider_.enabled = true;

			while(true)
			{
				// Either press ends the wait. If both flags were set, both still read true
				// afterwards.
				if(is_mission_ == true || is_retry_ == true)
				{
					break;
				}

				yield return null;
			}

			retry_colider_.enabled = false;
			mission_colider_.enabled = false;

			is_wait_ = true;

			yield return null;
		}

		IEnumerator stopCoroutine()
		{
			is_stop_ = false;

			is_stop_ = true;

			yield return null;
		}

		IEnumerator endCoroutine()
		{
			is_end_ = false;

			is_end_ = true;

			yield return null;
		}

		public void Init()
		{
			// With the newbie tutorial flag true, every object in actives_usually is hidden and
			// every object in actives_tutorial is shown; with it false, the reverse. The flag is
			// read only when Init is called.
			actives_usually.ForEach(go => go.SetActive(!GameSystem.instance.tutorial_system.is_newbie_tutorial)); 
			actives_tutorial.ForEach(go => go.SetActive(GameSystem.instance.tutorial_system.is_newbie_tutorial)); 
		}

	#endregion
	
	#region public methods


		public void open()
		{
			StartCoroutine( openCoroutine() );
		}
		
		public void close()
		{
			StartCoroutine( closeCoroutine() );
		}
	
		public void play()
		{
			StartCoroutine( playCoroutine() );
		}
	
	
		public void wait(float in_wait)
		{
			StartCoroutine( waitCoroutine(in_wait) );
		}
	
		public void stop()
		{
			StartCoroutine( stopCoroutine() );
		}
	
		public void end()
		{
			StartCoroutine( endCoroutine() );
		}

		public void push_retry()
		{
			is_retry_ = true;
		}

		public void push_mission()
		{
			is_mission_ = true;
		}

	#endregion
}

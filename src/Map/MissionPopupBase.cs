/*
 * Popup that hides its body and mask at Start. open shows them and plays the scale and alpha
 * animations. close reverses those animations and uses a coroutine to hide body and mask once both
 * report finished. Any animation left unassigned is skipped everywhere.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Map {
	namespace UI {
		public class MissionPopupBase : MonoBehaviour {
			[SerializeField]
			private ScaleAnimation scale_anime_;

			public ScaleAnimation scale_anime {
				get {
					return scale_anime_;
				}
			}

			[SerializeField]
			private AlphaAnimation alpha_anime_;

			public AlphaAnimation alpha_anime {
				get {
					return alpha_anime_;
				}
			}

			[SerializeField]
			private GameObject mask_;

			public GameObject mask {
				get {
					return mask_;
				}
			}

			[SerializeField]
			private GameObject body_;

			/// <summary>
			/// An unassigned animation counts as finished, so with neither assigned this is true.
			/// </summary>
			public bool is_end {
				get {
					bool is_end = true;
					if (scale_anime_ != null) {
						if (!scale_anime_.isEnd()) {
							is_end = false;
						}
					}
					if (alpha_anime_ != null) {
						if (!alpha_anime_.isEnd()) {
							is_end = false;
						}
					}
					return is_end;
				}
			}

			
			void Awake () {
			
			}

			void Start () {
				body_.SetActive(false);
				mask_.SetActive(false);
			}
			
			void Update () {
			}
			
			
			public void push_back() {
				close();
			}

			public virtual void open() {
				body_.SetActive(true);
				mask_.SetActive(true);
				if (scale_anime_ != null) {
					scale_anime_.play();
				}
				if (alpha_anime_ != null) {
					alpha_anime_.play();
				}
			}
			public virtual void close() {
				if (scale_anime_ != null) {
					scale_anime_.reverse();
				}
				if (alpha_anime_ != null) {
					alpha_anime_.reverse();
				}
				
				StartCoroutine(endWait());
			}
			
			/// <summary>
			/// Waits for the scale animation, then one extra frame, then the alpha animation. Body
			/// and mask stay active until both end.
			/// </summary>
			IEnumerator endWait() {
				if (scale_anime_ != null) {
					while (true) {
						if (scale_anime_.isEnd()) {
							break;
						}
						yield return null;
					}
				}
				yield return null;
				if (alpha_anime_ != null) {
					while (true) {
						if (alpha_anime_.isEnd()) {
							break;
						}
						yield return null;
					}
				}
				body_.SetActive(false);
				mask_.SetActive(false);
				yield return null;
			}
		}
	}
	
}

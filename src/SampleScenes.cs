/*
 * Clickable sprite holder that stores an id and, on click, raises callBack with that id when a
 * handler is attached.
 */
using UnityEngine;

public class SampleScenes : MonoBehaviour
{
		public UISprite sprite;
		private int id;
		public event System.Action<int> callBack;

		void Start ()
		{
	
		}

		public void Setid (int i)
		{
				id = i;
		}

		public void SetSprite (string str)
		{
				sprite.spriteName = str;
		}

		public string GetSprite ()
		{
				return sprite.spriteName;
		}
		// Update is called once per frame
		void Update ()
		{
		
		}

		public void OnClick ()
		{
				if (callBack != null)
						callBack (id);
		}
}

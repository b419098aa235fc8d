using UnityEngine;

/// <summary>
/// The episode screen's button that switches the list to the event stories.
/// </summary>
public class EpisodeChangeCategoryButton : MonoBehaviour
{
	public void SetActive( bool in_active )
	{
		gameObject.SetActive( in_active );
	}

	// NGUI's touch on the button.
	void OnClick()
	{
		EpisodeMain main = EpisodeMain.Instance;
		main.StartCoroutine( main.ChangeCategory() );
	}
}

/*
 * Shows four background choices as a pop-up and copies the picked sprite's name onto BackGround.
 * OnClickChangeBack activates all four choice sprites. Each choice handler assigns its sprite's
 * spriteName and then hides all four again through CloseWindow.
 */
using UnityEngine;

public class ChangeBack : MonoBehaviour
{

	public UISprite sougen;
	public UISprite umi;
	public UISprite densha;
	public UISprite rouka;

	public UISprite BackGround;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {

	}

	public void OnClickChangeBack()
	{
		sougen.gameObject.SetActive(true);
		umi.gameObject.SetActive(true);
		densha.gameObject.SetActive(true);
		rouka.gameObject.SetActive(true);
	}

	/// <summary>
	/// Called only by the four choice handlers, after the sprite name has been copied.
	/// </summary>
	void CloseWindow()
	{
		sougen.gameObject.SetActive(false);
		umi.gameObject.SetActive(false);
		densha.gameObject.SetActive(false);
		rouka.gameObject.SetActive(false);
	}

	public void OnClickSougen()
	{
		BackGround.spriteName = sougen.spriteName;
		CloseWindow();
	}

	public void OnClickUmi()
	{
		BackGround.spriteName = umi.spriteName;
		CloseWindow();
	}
	public void OnClickRouka()
	{
		BackGround.spriteName = rouka.spriteName;
		CloseWindow();
	}
	public void OnClickDensha()
	{
		BackGround.spriteName = densha.spriteName;
		CloseWindow();
	}
	
}

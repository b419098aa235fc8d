/*
 * A paged guide popup. Initialize saves the current button state, flattens the popup and starts
 * loading one texture per message from an asset bundle. When every texture has arrived, it shows
 * page zero and sets is_initialized. The left and right slide buttons move current_page_ and
 * refresh the texture, the message and which arrows are visible. Closing restores the saved button
 * state and runs the optional close callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Common.UI;

public class GuidancePopup : PopupBase
{
	[SerializeField]
	private UIPanel ui_panel_;

	[SerializeField]
	public LocalizeUILabel  header_message_;
	
	[SerializeField]
	public UITexture display_texture_;
	
	[SerializeField]
	public UILabel display_message_;
	
	[SerializeField]
	private GameObject back_button_;
	
	[SerializeField]
	private GameObject left_slide_button_;
	
	[SerializeField]
	private GameObject right_slide_button_;
	
	private ButtonState prev_state;
	public Action close_call_back_;

	private int current_page_;
	private List<Texture2D> guide_textures_;
	private List<string> guide_messages_;

	public void Initialize(string bundle_name, List<string> messages)
	{
		prev_state = button_system.state;
		button_system.state = state_on_completely_opened;
		is_initialized = false;
		current_page_ = 0;
		// Scale (1, 0) keeps the popup flat until it is opened.
		transform.localScale = new Vector3(1, 0);
		guide_messages_ = messages;

		StartCoroutine(LoadTextures(bundle_name));
	}

	public bool is_initialized 
	{
		get;
		private set;
	}
	IEnumerator LoadTextures(string bundle_name)
	{
		var tex_manager = GameSystem.instance.texture_load_manager;
		var texes = new List<Texture2D>();
		var req_index_pair = new Dictionary<TextureRequest, int>();
		for( int i = 0; i < guide_messages_.Count; ++i)
		{
			texes.Add(null);
			// A texture name is the bundle name plus a three-digit page index, for example bundle
			// "intro", page 2 loads "intro_002".
			var req = new TextureRequest("AssetBundle/Guidance/", bundle_name, bundle_name + "_" + i.ToString("D3"), false, false);
			req_index_pair.Add(req, i);
			// The callback finds its slot through its own request, so textures land in page order
			// whatever order they finish loading in.
			req.on_loaded = (request, texture) => {texes[req_index_pair[request]] = texture;};
		}

		foreach(var kvp in req_index_pair)
		{
			tex_manager.RequestTexture(kvp.Key);
		}

		// Polls each frame until no slot is null, meaning every page has loaded; with zero
		// messages the list is empty and the loop ends at once.
		while(!(texes.TrueForAll(tex => {return tex != null;})))
		{
			yield return null;
		}

		guide_textures_ = texes;

		CheckNeedButtons();
		SetCurrentData();

		this.is_initialized = true;
	}

	public void SetHeaderMessage(string key, string[] insert = null)
	{
		header_message_.Key = key;
		if (insert != null)
		{
			header_message_.InsertText = insert;
		}
	}
	
	public void SetDepth(int depth)
	{
		ui_panel_.depth = depth;
		this.Awake();
	}

	public override void Open()
    {
		current_page_ = 0;
		// For a single-page guide the back button shows at once; otherwise CheckNeedButtons shows
		// it on the last page, and nothing here hides it again.
		back_button_.SetActive(guide_messages_.Count <= 1);
		base.Open();
	}
	
	void CheckNeedButtons()
	{
		if (current_page_ <= 0)
		{
			left_slide_button_.SetActive(false);
		}
		else
		{
			left_slide_button_.SetActive(true);
		}
		
		// With 3 messages, page 2 is the last page: the right arrow hides and the back button
		// appears.
		if (current_page_ >= (guide_messages_.Count - 1))
		{
			right_slide_button_.SetActive(false);
			back_button_.SetActive(true);
		}
		else
		{
			right_slide_button_.SetActive(true);
		}
	}
	
	void PushBackButton()
	{
		Close();
	}

	void PushLeftSlideButton()
	{
		// There is no bounds check; the page stays in range because CheckNeedButtons hides
		// whichever arrow would leave it.
		current_page_--;
		SetCurrentData();
		CheckNeedButtons();
	}
	
	void PushRightSlideButton()
	{
		current_page_++;
		SetCurrentData();
		CheckNeedButtons();
	}
	
	void SetCurrentData()
	{
		display_texture_.mainTexture = guide_textures_[current_page_];
		display_message_.text = guide_messages_[current_page_];
	}
	
	public override void Close()
	{
		base.Close(new WindowCallBack(CloseCallBack));
	}
	
	void CloseCallBack()
	{
		// Textures are cleared only when a close callback is set; the button state is restored in
		// either case.
		if (close_call_back_ != null)
		{
			guide_textures_.Clear();
			close_call_back_();
		}
		button_system.state = prev_state;
	}

    protected override ButtonState state_on_completely_opened
    {
        get { return ButtonState.Tutorial; }
    }
}

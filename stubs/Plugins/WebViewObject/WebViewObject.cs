// Stand-in for unity-webview (WebViewObject): no browser draws here, but a page is really loaded (HttpClient) and shown as
// its text in the log, and its form as objects under the web view, one for each field and button, named by their names:
// a touch on a field opens the keyboard, whose text the field takes, and a touch on a button sends the form. Where a page
// or a sent form leads to an address of the scheme "unity:" (a sign-in page's end), the web view hands that address to
// the game's callback, as a device's web view hands it on.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	const string SCHEME = "unity:";	//!< the addresses that the web view hands to the game

	static readonly HttpClient client_ = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false });

	Action<string> callback_;
	bool visible_;
	string url_ = string.Empty;
	int margin_left_;
	int margin_top_;
	int margin_right_;
	int margin_bottom_;
	string action_;								//!< where the page's form is sent
	readonly List<Field> fields_ = new List<Field>();	//!< the page's form: its fields and buttons

	/// <summary>
	/// A field or button of the page's form, which takes the player's touch.
	/// </summary>
	class Field : MonoBehaviour
	{
		public WebViewObject web_view_;
		public bool button_;		//!< sends the form
		public string value_;

		void OnClick()
		{
			if (button_)
			{
				web_view_.Send();
				return;
			}
			TouchScreenKeyboard keyboard = TouchScreenKeyboard.Open(value_, TouchScreenKeyboardType.Default);
			if (!keyboard.wasCanceled) value_ = keyboard.text;
		}
	}

	public void Init(Action<string> callback, bool transparent)
	{
		callback_ = callback;
	}

	public void SetMargins(int left, int top, int right, int bottom)
	{
		margin_left_ = left;
		margin_top_ = top;
		margin_right_ = right;
		margin_bottom_ = bottom;
	}

	public void SetVisibility(bool visible)
	{
		visible_ = visible;
		foreach (Field field in fields_) field.gameObject.SetActive(visible);
	}

	public void LoadURL(string url)
	{
		url_ = url;
		Show(client_.GetAsync(url).Result);
	}

	public void Destroy()
	{
		callback_ = null;
		SetVisibility(false);
		Clear();
	}

	/// <summary>
	/// The page of an answer, or the address that it leads to: one of SCHEME goes to the callback, any other is loaded.
	/// </summary>
	void Show(HttpResponseMessage answer)
	{
		Clear();
		Uri to = answer.Headers.Location;
		if (to != null && to.OriginalString.StartsWith(SCHEME))
		{
			if (callback_ != null) callback_(to.OriginalString);
			return;
		}
		if (to != null)
		{
			LoadURL(new Uri(new Uri(url_), to).AbsoluteUri);
			return;
		}
		string page = answer.Content.ReadAsStringAsync().Result;
		Match form = Regex.Match(page, "<form[^>]*>");
		action_ = new Uri(new Uri(url_), Attribute(form.Value, "action") ?? url_).AbsoluteUri;
		foreach (Match input in Regex.Matches(page, "<input[^>]*>"))
		{
			var one = new GameObject(Attribute(input.Value, "name"));
			one.transform.SetParent(transform, false);
			one.SetActive(visible_);
			one.AddComponent<BoxCollider>();
			Field field = one.AddComponent<Field>();
			field.web_view_ = this;
			field.button_ = Attribute(input.Value, "type") == "submit";
			field.value_ = Attribute(input.Value, "value") ?? string.Empty;
			fields_.Add(field);
		}
		string text = Regex.Replace(Regex.Replace(page, "<[^>]*>", " "), @"\s+", " ").Trim();
		Debug.Log(GetType() + ".page:" + text + (fields_.Count == 0 ? string.Empty : " [" + string.Join(" ", fields_.Select(f => f.name)) + "]"));
	}

	/// <summary>
	/// Sends the form's fields to its action, as the page's form is sent.
	/// </summary>
	void Send()
	{
		var form = new FormUrlEncodedContent(fields_.Where(f => !f.button_).Select(f => new KeyValuePair<string, string>(f.name, f.value_)).ToList());
		Show(client_.PostAsync(action_, form).Result);
	}

	void Clear()
	{
		foreach (Field field in fields_)
		{
			field.gameObject.SetActive(false);
			UnityEngine.Object.Destroy(field.gameObject);
		}
		fields_.Clear();
	}

	static string Attribute(string tag, string name)
	{
		Match value = Regex.Match(tag, "\\b" + name + "=\"([^\"]*)\"");
		return value.Success ? System.Net.WebUtility.HtmlDecode(value.Groups[1].Value) : null;
	}
}

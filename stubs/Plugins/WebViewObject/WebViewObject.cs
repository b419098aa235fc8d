// Stand-in for unity-webview (WebViewObject): there is no browser here, so a page is never shown and never calls back.
using System;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	Action<string> callback_;
	bool visible_;
	string url_ = string.Empty;
	int margin_left_;
	int margin_top_;
	int margin_right_;
	int margin_bottom_;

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
	}

	public void LoadURL(string url)
	{
		url_ = url;
	}

	public void Destroy()
	{
		callback_ = null;
		visible_ = false;
	}
}

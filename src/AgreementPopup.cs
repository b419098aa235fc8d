/*
 * Popup for accepting an agreement. One handler shows the agreement page in the shared web view.
 * The accept and decline handlers store the choice in agreed before calling Close, so the choice
 * can still be read after the popup has closed.
 */
using UnityEngine;
using System.Collections.Generic;

public class AgreementPopup : PopupBase
{
	[ SerializeField , Header( "\"Prefab\" references" ) ]
	BoxCollider			agreed_button_collider_ = null;

	[ SerializeField ]
	GameObject			agree_button_ = null;

	List<UIWidget>		agree_button_widgets_ = null;

	[ SerializeField , Header( "Parameters" ) ]
	string				agreement_url_ = null;

	public bool	agreed{ get; private set; }
	
	//初期化
	public override void	Open()
	{
		// The popup starts with zero height before the base Open runs.
		transform.localScale = new Vector3( 1.0f, 0.0f, 1.0f );
		
		base.Open();
	}
	
	
	//イベント
	void	ShowAgreement()
	{
		web_view.url_ = Seven.MakeWebViewURL( agreement_url_ );
		web_view.Open( true );
	}
	
	void	OnAgreed()
	{
		agreed = true;
		Close();
	}
	
	void	OnDisagreed()
	{
		agreed = false;
		Close();
	}

	WebViewSystem	web_view { get { return GameSystem.instance.web_view_system; } }
}

using UnityEngine;

/// <summary>
/// Holds the title scene's parts for the title states: the title screen, the publisher logo, the terms and the
/// name entry popups.
/// </summary>
public class TitleSceneCtrl : MonoBehaviour
{
	[SerializeField]
	private TitleCtrl title_ctrl_ = null;

	[SerializeField]
	private PublisherCtrl publisher_ctrl_ = null;

	[SerializeField]
	private AgreementPopup agreement_popup_ = null;

	[SerializeField]
	private TitleNamePopup name_popup_ = null;

	public TitleCtrl title_ctrl { get { return title_ctrl_; } }
	public PublisherCtrl publisher_ctrl { get { return publisher_ctrl_; } }
	public AgreementPopup agreement_popup { get { return agreement_popup_; } }
	public TitleNamePopup name_popup { get { return name_popup_; } }
}

/*
 * Owns the quest menu popups. Open enables all buttons, shows the backdrop, activates the battle
 * menu object, opens the adventure or battle menu by scene type and initialises the sound popup.
 * Close hides all of them and despawns the sound popup. AddDepth shifts both panels by the same
 * amount.
 */
using UnityEngine;

public class QuestMenuManager : MonoBehaviour
{
	[SerializeField]
	private UIPanel			ui_panel_	= null;
    [SerializeField]
    private UIPanel sound_ui_panel_ = null;
    [SerializeField]
	private QuestMainMenu	main_popup_	= null;
	public QuestMainMenu main_popup
	{
		get{ return main_popup_; }
	}
    [SerializeField]
    private QuestMenuSoundPopup sound_popup_;
    [SerializeField]
    private QuestAdvMainMenu adv_main_popup_ = null;
    public QuestAdvMainMenu adv_main_popup
	{
        get { return adv_main_popup_; }
	}
	[SerializeField]
	private GameObject		back_;

    public void AddDepth(int in_depth)
    {
        ui_panel_.depth += in_depth;
        sound_ui_panel_.depth += in_depth;
    }

    public void Open( QuestMenu.ScenType type )
    {
        GameSystem.instance.button_system.state = ButtonState.All;

        back_.SetActive(true);

        // The battle menu object is activated for both scene types, though only the matching menu
        // gets Open.
        main_popup_.gameObject.SetActive(true);

        if (type == QuestMenu.ScenType.ADVENTURE)
        {
            adv_main_popup_.Open();
        }
        else if (type == QuestMenu.ScenType.BATTLE)
        {
            main_popup_.Open();
        }

		sound_popup_.Init();
	}

    public void Close()
    {
        back_.SetActive(false);
        sound_popup_.Despawn();
        main_popup_.gameObject.SetActive(false);
        adv_main_popup_.gameObject.SetActive(false);
    }
}

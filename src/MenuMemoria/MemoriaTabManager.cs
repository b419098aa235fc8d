/*
 * Builds the memoria menu's tabs and windows: Init numbers and labels the tab buttons, spawns each
 * window prefab inactive and initializes it with main_, and spawns a hidden info button. A tap
 * only records the tab as tab_type and raises button_tap for the caller to act on, later calling
 * SetWindowActive, which shows the window whose list index equals tab_type and fills it from
 * main_.memoria_param. Tab and window order must therefore follow the TabType values.
 */
using System.Collections.Generic;
using UnityEngine;
using WebClient.Struct;

namespace MenuMemoria
{
  public class MemoriaTabManager : MonoBehaviour
  {
    public TabType tab_type { get; private set; }
    /// <summary>
    /// This class only sets it to true; clearing it is left to the caller.
    /// </summary>
    public bool button_tap { get; set; }

    protected MemoriaMain main_ = null;

    [SerializeField]
    private List<MemoriaTabButton> tab_button_ = null;
    public List<GameObject> window_object_list { get; private set; }
    [SerializeField]
    private List<Transform> window_prefab_list_ = null;
    public List<MemoriaWindowBase> window_base_list { get; private set; }
    public MemoriaInfoButton info_button { get; private set; }
    [SerializeField]
    private Transform info_button_prefab_ = null;

    private List<ReleaseStatus> mission_info_ = null;

    public virtual void Init(MemoriaMain main)
    {
      main_ = main;

      InitTabList();
      InitWindowList();
      InitInfoButton();
    }

    private void InitTabList()
    {
      for (int i = 0; i < tab_button_.Count; ++i)
      {
        MemoriaTabButton tab = tab_button_[i];
        tab.tab_index_ = i;
        tab.callback_tap = OnTabTap;

        // The GameObject name gives the text keys: a tab named "Weapon" uses "weapon" and
        // "weapon_info".
        string key_str = tab.name.ToLower();
        tab.SetName(key_str);
        tab.SetFlavor(key_str + "_info");
      }
    }

    /// <summary>
    /// ウインドウの初期化
    /// </summary>
    private void InitWindowList()
    {
      window_object_list = new List<GameObject>();
      window_object_list.Clear();

      window_base_list = new List<MemoriaWindowBase>();
      window_base_list.Clear();

      foreach (Transform trs in window_prefab_list_)
      {
        Transform spawn = main_.Spawn("Memoria", trs, this.transform);
        // A prefab named "MemoriaStatus" becomes a window named "status".
        spawn.name = trs.name.Replace("Memoria", string.Empty).ToLower();
        spawn.gameObject.SetActive(false);
        window_object_list.Add(spawn.gameObject);
      }

      // Windows are initialized only after all are spawned, in list order, so window_base_list
      // indices match window_object_list.
      foreach (var go in window_object_list)
      {
        MemoriaWindowBase window_base = go.GetComponent<MemoriaWindowBase>();
        window_base.Init(main_);

        window_base_list.Add(window_base);
      }
    }

    /// <summary>
    /// 補足メモリアボタン
    /// </summary>
    private void InitInfoButton()
    {
      Transform trs = main_.Spawn("Memoria", info_button_prefab_, this.transform);
      trs.gameObject.SetActive(false);
      info_button = trs.GetComponent<MemoriaInfoButton>();

    }

    protected void OnTabTap(int button_index)
    {
      tab_type = (TabType)button_index;

      // タップ判定をON
      button_tap = true;
    }

    /// <summary>
    /// タブボタンを非表示にする
    /// </summary>
    public void SetTabActive(bool flag)
    {
      // The VoiceCharacter and DevelopmentSummon tabs stay hidden whatever flag is.
      for (int i = 0; i < tab_button_.Count; ++i)
      {
        // 各名称・補足プレートも非表示
        if (i == (int)TabType.VoiceCharacter || i == (int)TabType.DevelopmentSummon)
        {
          tab_button_[i].gameObject.SetActive(false);
        }
        else
        {
          tab_button_[i].gameObject.SetActive(flag);
        }
      }
    }

    /// <summary>
    /// ウインドウ単位で表示/非表示
    /// </summary>
    public void SetWindowActive(bool flag)
    {
      for (int i = 0; i < window_object_list.Count; ++i)
      {
        var go = window_object_list[i];

        if (i == (int)tab_type)
        {
          go.SetActive(flag);

          // ウィンドウを開く
          if (flag)
          {
            // SetMemoria runs on every show, refreshing the window with the current memoria.
            window_base_list[i].SetMemoria(main_.memoria_param);
          }
        }
        else
        {
          go.SetActive(false);
        }
      }
    }

    /// <summary>
    /// 補足メモリアボタン
    /// </summary>
    /// <param name="flag"></param>
    public void SetInfoButtonActive(bool flag)
    {
      info_button.gameObject.SetActive(flag);
    }
    public void SetInfoWindowActive(bool flag)
    {
      // The Info window is switched independently of tab_type; a later SetWindowActive hides it
      // unless tab_type is Info.
      int window_index = (int)TabType.Info;
      window_object_list[window_index].SetActive(flag);

      if (flag)
      {
        // ウィンドウを開く
        window_base_list[window_index].SetMemoria(main_.memoria_param);
      }
    }
  }
}

/*
 * Shows the newly obtained emblem. init looks up the master data for the given id and fills the
 * name, text and main effect. It also blanks the three sub effect rows, hides the new marker, and
 * spawns an icon for a level 1, rare 1 record of that id. open plays the scale animation and then
 * activates and fills the icon; close reverses the animation and hides the body. push_buy raises
 * is_buy, which ResultEmblemCtrl reads and clears to start the sale. init must run before open,
 * because openCoroutine uses the icon data that init assigns.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ResultEmblemGetCtrl : MonoBehaviour {

  //! 購入を押したか
  private bool is_buy_ = false;
  //! アニメーション
  [SerializeField] private ScaleAnimation scale_anime_ = null;
  //! 本体
  [SerializeField] private GameObject body_ = null;
  ////! アイコンプレハブのリスト
  [SerializeField] private List<GameObject> icon_prefab_list_ = null;
  //! 開閉しているか
  private bool is_open_ = true; 
  //! 開閉しているか
  private bool is_close_ = true;
  //! 紋章情報
  [SerializeField] private EmblemInfo emblem_info_ = new EmblemInfo();

  #region 構造体
  //! 紋章情報構造体
  [System.Serializable]
  public class EmblemInfo {
    //名前
    public UILabel name_ = null;
    //説明文
    public UILabel info_ = null;
    //ステータス文
    public UILabel status_name_ = null;
    //ステータス値
    public UILabel status_num_ = null;
    //サブパラメータ
    public UILabel param00_name_ = null;  //サブパラメータ1
    public UILabel param00_num_ = null;
    public UILabel param01_name_ = null;  //サブパラメータ2
    public UILabel param01_num_ = null;
    public UILabel param02_name_ = null;  //サブパラメータ3
    public UILabel param02_num_ = null;
    public GameObject new_icon_ = null;   //NEWアイコン
    public GameObject icon_ = null;       //アイコン
    public IconData icon_data_ = null;    //アイコンデータ
    public LocalizeUILabel level_localizer_ = null;   //レベルラベル
    public ExternalizedUILabel rarity_label_ = null;  //レアリティ

  };
  //! アイコンデータ
  [System.Serializable]
  public class IconData {
    public GameObject obj = null;
    public int id = 0;
    public UserEquipParam equip = new UserEquipParam();

    /// <summary>
    /// Kinds 2 and 3 use MenuEquipIcon with the equip record; any other kind uses MenuCommonIcon
    /// with the id only.
    /// </summary>
    public void SetIcon() {
      switch (Seven.GetDictionaryKind(id)) {

      case 2:
      case 3:
        MenuEquipIcon icon = obj.GetComponent<MenuEquipIcon>();
        icon.InitIcon(equip);
        break;
      default:
        MenuCommonIcon common_icon = obj.GetComponent<MenuCommonIcon>();
        common_icon.SetIcon(id, false);
        break;
      }
    }
  };
  #endregion
  #region アクセサ
  //! 購入を押したか
  public bool is_buy {
    get { return is_buy_; }
    set { is_buy_ = value; }
  }
  //! 開閉しているか
  public bool is_open {
    get { return is_open_; }
  }
  //! 開閉しているか
  public bool is_close {
    get { return is_close_; }
  }

  #endregion

  //! パーツの作成
  //!param in_icon_id パーツになるID
  //!param in_root 親になるオブジェクト
  //!return 生成したパーツ
  private IconData CreateIcon(int in_icon_id, GameObject in_root) {
    GameSystem game_system = GameSystem.instance;

    // The prefab slot follows the kind: 2 uses index 1, 3 uses index 2, and anything else uses
    // index 0.
    int dictionary_kind = Seven.GetDictionaryKind(in_icon_id);

    int motion_index = 0;
    switch (dictionary_kind) {

    case 2:
      motion_index = 1;
      break;
    case 3:
      motion_index = 2;
      break;
    }

    Transform spwan_obj = game_system.pool_system.Spawn(
    "QuestResult", icon_prefab_list_[motion_index].transform,
    Vector3.zero, Quaternion.identity, null);
    GameObject recovery_icon = spwan_obj.gameObject;
    recovery_icon.transform.parent = in_root.transform;
    recovery_icon.transform.localPosition = new Vector3(0f, 0f, 0f);
    recovery_icon.transform.localScale = new Vector3(1f, 1f, 1f);
    Utility.SetLayerAll(recovery_icon.transform, LayerMask.NameToLayer("UIMain"));
    // Depth offset is 150, against 250 in ResultEmblemEquipCtrl.
    Utility.AddPanelDepth(recovery_icon.transform, 150);
    // Stays inactive until openCoroutine shows it after the animation.
    recovery_icon.SetActive(false);

    IconData new_symbol = new IconData();
    new_symbol.obj = recovery_icon;
    new_symbol.id = in_icon_id;
    // Unlike the equip panel, this record is built from the id alone, with level and rare both
    // fixed at 1.
    new_symbol.equip.instance_id = 0L;  
    new_symbol.equip.id = in_icon_id;    
    new_symbol.equip.level = 1;  
    new_symbol.equip.rare = 1;
    new_symbol.equip.rack = 0;  
    new_symbol.equip.skill_level = null;
    new_symbol.equip.status = 0;    

    return new_symbol;
  }
  //! 初期化
  public void init(int in_equip_id) {
    //データシステム
    DictionaryDataSystem dictionary_data_system = GameSystem.instance.data_system.dictionary_data_system;
    //マスターデータ
    DictionarySymbol symbol_data = dictionary_data_system.GetSymbolDictionary(in_equip_id);


    //名前
    emblem_info_.name_.text = symbol_data.GetSymbolName();
    //説明文
    emblem_info_.info_.text = symbol_data.GetSymbolFlavorText();
    //ステータス文
    emblem_info_.status_name_.text = symbol_data.GetMainEffectName();
    //ステータス値
    emblem_info_.status_num_.text = symbol_data.GetMainEffectValue(1,Seven.GetLevelMax(in_equip_id));
    //サブステータス
    emblem_info_.param00_name_.text = string.Empty;
    // All sub effect labels are emptied, so this panel never shows sub effects for the new emblem.
    emblem_info_.param00_num_.text = string.Empty;
    emblem_info_.param01_name_.text = string.Empty;
    emblem_info_.param01_num_.text = string.Empty;
    emblem_info_.param02_name_.text = string.Empty;
    emblem_info_.param02_num_.text = string.Empty;

    // The new marker is hidden on every init.
    emblem_info_.new_icon_.SetActive(false);

    emblem_info_.icon_data_ = CreateIcon(in_equip_id,emblem_info_.icon_);
    // Level and rarity are read from the record CreateIcon built, so both labels read 1.
    emblem_info_.level_localizer_.InsertText = new string[] { emblem_info_.icon_data_.equip.level.ToString() };
    emblem_info_.rarity_label_.text = emblem_info_.icon_data_.equip.rare.ToString();
  }

  //! 次へを押した時
  public void push_buy() {
    // ResultEmblemCtrl clears this flag and calls the equip API with id 0.
    is_buy_ = true;
  }

  #region コルーチン
  //!オープンコルーチン
  private IEnumerator openCoroutine() {
    // Set false before the first yield, so is_open already reads false when open returns.
    is_open_ = false;
    body_.SetActive(true);
    scale_anime_.play();
    while (true) {
      if (scale_anime_.isEnd()) {
        break;
      }
      yield return null;
    }
    // The icon is shown and filled only once the animation has ended.
    emblem_info_.icon_data_.obj.SetActive(true);
    emblem_info_.icon_data_.SetIcon();

    is_open_ = true;
    yield return null;
  }
  public void open() {
    StartCoroutine(openCoroutine());
  }

  //!クロースコルーチン
  private IEnumerator closeCoroutine() {
    // Set false before the first yield, so is_close already reads false when close returns.
    is_close_ = false;
    scale_anime_.reverse();
    while (true) {
      if (scale_anime_.isEnd()) {
        break;
      }
      yield return null;
    }
    // The body is hidden only after the reverse animation completes.
    body_.SetActive(false);
    is_close_ = true;
    yield return null;
  }
  #endregion

  //!閉じる
  public void close() {
    StartCoroutine(closeCoroutine());
  }
}

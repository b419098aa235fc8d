/*
 * Shows the equipped-gear panel for the first character. init reads that character's costume and
 * weapon records from the user data and fills two matching layouts: avater_info_ for the costume
 * and emblem_info_ for the weapon. Each layout gets a name, flavor text, main and sub effects, a
 * button caption and icons. CreateIcon takes the icons from the pool and leaves them inactive;
 * openCoroutine shows and fills them only after the scale animation ends. push_entry and
 * push_change only raise flags, which ResultEmblemCtrl reads and clears. init has to run before
 * open, because openCoroutine reads the icon data that init assigns.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ResultEmblemEquipCtrl : MonoBehaviour {
  //! 詳細を見る
  private bool is_entry_ = false;
  //! 変更
  private bool is_change_ = false;
  //! アニメーション
  [SerializeField] private ScaleAnimation scale_anime_ = null;
  //! 本体
  [SerializeField] private GameObject body_ = null;
  //! タイトル名
  [SerializeField] private UILabel title_name_ = null;
  ////! アイコンプレハブのリスト
  [SerializeField] private List<GameObject> icon_prefab_list_ = null;
  //! 開閉しているか
  private bool is_open_ = true;
  //! 開閉しているか
  private bool is_close_ = true;
  //! アバター情報
  [SerializeField] private AvaterInfo avater_info_ = new AvaterInfo();
  //! 紋章情報
  [SerializeField] private EmblemInfo emblem_info_ = new EmblemInfo();

  #region 構造体
  //! アバター情報構造体
  [System.Serializable]
  public class AvaterInfo {
    /// <summary>
    /// emblem_detail is shown and emblem_not_set hidden when the item holds an emblem, and the
    /// other way round when it does not.
    /// </summary>
    public GameObject emblem_detail = null;
    public GameObject emblem_not_set = null;
    public UILabel name_ = null;  //名前
    public UILabel info_ = null;  //説明文
    public UILabel status_name_ = null;  //ステータス文章
    public UILabel status_num_ = null;   //ステータス値
    public GameObject param00_obj_ = null;  //パラメータ1
    public UILabel param00_name_ = null; //パラメータ1の名前
    public UILabel param00_num_ = null;  //パラメータ１の値
    public GameObject param01_obj_ = null;   //パラメータ２
    public UILabel param01_name_ = null;     //パラメータ2の名前
    public UILabel param01_num_ = null;      //パラメータ2の値
    public GameObject param02_obj_ = null;   //パラメータ3
    public UILabel param02_name_ = null;   //パラメータ3の名前
    public UILabel param02_num_ = null;  //パラメータ3の値
    public UILabel button_ = null;   //button内の文章
    public GameObject icon00_ = null;  //アイコン
    public GameObject icon01_ = null;  //1つ目の紋章
    /// <summary>
    /// icon_data00_ is for the item itself. icon_data01_ is for its first emblem and is assigned
    /// only when the item IsSymbol.
    /// </summary>
    public IconData icon_data00_ = null;   //アイコンデータ
    public IconData icon_data01_ = null;   //アイコンデータ
    public LocalizeUILabel icon01_level_localizer_ = null;  //レベル
    public ExternalizedUILabel icon01_rarity_label_ = null;  //レアリティ
  };
  //! 紋章情報構造体
  [System.Serializable]
  public class EmblemInfo {
    /// <summary>
    /// Same layout as AvaterInfo, filled from the weapon record instead of the costume.
    /// </summary>
    public GameObject emblem_detail = null;
    public GameObject emblem_not_set = null;
    public UILabel name_ = null;  //名前
    public UILabel info_ = null;  //説明文
    public UILabel status_name_ = null;  //ステータス文章
    public UILabel status_num_ = null;   //ステータス値
    public GameObject param00_obj_ = null;  //パラメータ1
    public UILabel param00_name_ = null; //パラメータ1の名前
    public UILabel param00_num_ = null;  //パラメータ１の値
    public GameObject param01_obj_ = null;   //パラメータ２
    public UILabel param01_name_ = null;     //パラメータ2の名前
    public UILabel param01_num_ = null;      //パラメータ2の値
    public GameObject param02_obj_ = null;   //パラメータ3
    public UILabel param02_name_ = null;   //パラメータ3の名前
    public UILabel param02_num_ = null;  //パラメータ3の値
    public UILabel button_ = null;   //button内の文章
    public GameObject icon00_ = null;  //アイコン
    public GameObject icon01_ = null;  //1つ目の紋章
    public IconData icon_data00_ = null;   //アイコンデータ
    public IconData icon_data01_ = null;   //アイコンデータ
    public LocalizeUILabel icon01_level_localizer_ = null;  //レベル
    public ExternalizedUILabel icon01_rarity_label_ = null;  //レアリティ

  };
  //! アイコンデータ
  [System.Serializable]
  public class IconData {
    public GameObject obj = null;
    public int id = 0;
    public UserEquipParam equip = new UserEquipParam();

    /// <summary>
    /// Dictionary kinds 2 and 3 go to MenuEquipIcon with the whole equip record; every other kind
    /// goes to MenuCommonIcon with the id alone. CreateIcon picks the prefab by the same kinds.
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
  //! 詳細を見る
  public bool is_entry {
    get { return is_entry_; }
    set { is_entry_ = value; }
  }
  //! 変更
  public bool is_change {
    get { return is_change_; }
    set { is_change_ = value; }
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
  //!param in_equip 装備
  //!param in_root 親になるオブジェクト
  private IconData CreateIcon(UserEquipParam in_equip, GameObject in_root) {
    GameSystem game_system = GameSystem.instance;

    // The kind picks the prefab slot: kind 2 uses icon_prefab_list_[1], kind 3 uses [2], and any
    // other kind uses [0]. The list therefore needs at least three entries.
    int dictionary_kind = Seven.GetDictionaryKind(in_equip.id);

    int motion_index = 0;
    switch (dictionary_kind) {

    case 2:
      motion_index = 1;
      break;
    case 3:
      motion_index = 2;
      break;
    }

    // Spawned from the QuestResult pool group with no parent, then moved under in_root with local
    // position zero and scale one, so the icon sits at the root's origin.
    Transform spwan_obj = game_system.pool_system.Spawn(
    "QuestResult", icon_prefab_list_[motion_index].transform,
    Vector3.zero, Quaternion.identity, null);
    GameObject recovery_icon = spwan_obj.gameObject;
    recovery_icon.transform.parent = in_root.transform;
    recovery_icon.transform.localPosition = new Vector3(0f, 0f, 0f);
    recovery_icon.transform.localScale = new Vector3(1f, 1f, 1f);
    Utility.SetLayerAll(recovery_icon.transform, LayerMask.NameToLayer("UIMain"));
    // Depth offset is 250 here, against 150 for the icon in ResultEmblemGetCtrl.
    Utility.AddPanelDepth(recovery_icon.transform, 250);
    // Kept inactive until openCoroutine activates it after the open animation.
    recovery_icon.SetActive(false);

    IconData new_symbol = new IconData();
    new_symbol.obj = recovery_icon;
    new_symbol.id = in_equip.id;
    // The passed record itself is kept, and SetIcon reads it for kinds 2 and 3.
    new_symbol.equip = in_equip;   //装備そのもの

    return new_symbol;
  }
  //! 初期化
  public void init() {
    GameSystem game_system = GameSystem.instance;
    UserParam user_param = game_system.data_system.user_param;

    //獲得しているアイテム一覧
    int character_instance_index = 0;
    // The index is fixed at 0, so only the first character's gear is shown.
    UserCharacterParam user_chara_param = user_param.get_character_data(character_instance_index);

    // The costume record feeds the avater_info_ layout and the weapon record feeds emblem_info_.
    UserEquipParam sub_weapon_param = user_param.get_costume_instance_data(user_chara_param.instance_costume_id); //衣装 

    UserEquipParam main_weapon_param = user_param.get_weapon_instance_data(user_chara_param.instance_weapon_id); //武器

    //画面切り替え
    title_name_.text = "装備中の紋章";

    #region アバター紋章レイアウト
    //名前
    avater_info_.name_.text = sub_weapon_param.GetSymbolName();
    //説明文
    avater_info_.info_.text = sub_weapon_param.GetSymbolFlavorText();
    //ステータス文
    avater_info_.status_name_.text = sub_weapon_param.GetMainEffectName();
    //ステータス値
    avater_info_.status_num_.text = sub_weapon_param.GetMainEffectNum();
    //サブステータス
    if (sub_weapon_param.IsSymbol()) {
      // The sub effect rows appear only when the item holds an emblem. Otherwise the not-set view
      // replaces the whole detail.
      avater_info_.emblem_detail.SetActive(true);
      avater_info_.emblem_not_set.SetActive(false);

      string sub_effect_name_0 = sub_weapon_param.GetSubEffectName(0);
      // The name comes from GetSubEffectName and the number from GetSubEffectNum, so each row's
      // value label shows the effect's value.
      string sub_effect_num_0 = sub_weapon_param.GetSubEffectNum(0);
      // A row is hidden only when both its name and value are empty. If just one of them is empty,
      // the row is still shown with one blank label.
      if (sub_effect_name_0 == string.Empty && sub_effect_num_0 == string.Empty) {
        avater_info_.param00_obj_.SetActive(false);
      } else {
        avater_info_.param00_obj_.SetActive(true);
        avater_info_.param00_name_.text = sub_effect_name_0;
        avater_info_.param00_num_.text = sub_effect_num_0;
      }
      string sub_effect_name_1 = sub_weapon_param.GetSubEffectName(1);
      string sub_effect_num_1 = sub_weapon_param.GetSubEffectNum(1);
      if (sub_effect_name_1 == string.Empty && sub_effect_num_1 == string.Empty) {
        avater_info_.param01_obj_.SetActive(false);
      } else {
        avater_info_.param01_obj_.SetActive(true);
        avater_info_.param01_name_.text = sub_effect_name_1;
        avater_info_.param01_num_.text = sub_effect_num_1;
      }
      string sub_effect_name_2 = sub_weapon_param.GetSubEffectName(2);
      string sub_effect_num_2 = sub_weapon_param.GetSubEffectNum(2);
      if (sub_effect_name_2 == string.Empty && sub_effect_num_2 == string.Empty) {
        avater_info_.param02_obj_.SetActive(false);
      } else {
        avater_info_.param02_obj_.SetActive(true);
        avater_info_.param02_name_.text = sub_effect_name_2;
        avater_info_.param02_num_.text = sub_effect_num_2;
      }
    } else {
      avater_info_.emblem_detail.SetActive(false);
      avater_info_.emblem_not_set.SetActive(true);
    }

    //ボタン
    avater_info_.button_.text = sub_weapon_param.IsSymbol() ? "変更" : "セット";
        

    // The item icon is created on every init, whether or not an emblem is set.
    avater_info_.icon_data00_ = CreateIcon(sub_weapon_param, avater_info_.icon00_);
    if(sub_weapon_param.IsSymbol()) {
      avater_info_.icon01_.SetActive(true);
      // Builds an equip record from the first emblem slot, symbol[0], taking its master id and
      // level and fixing rare at 1. The rarity label therefore reads 1 for any emblem.
      UserEquipParam symbol_param = new UserEquipParam();      //紋章そのもの
      symbol_param.instance_id = 0L; //最初のインスタンスIDでダミー作成(使われることはない) 
      symbol_param.id = sub_weapon_param.symbol[0].master_id;
      symbol_param.level = sub_weapon_param.symbol[0].level;
      symbol_param.rare = 1;
      symbol_param.rack = 0;
      symbol_param.skill_level = null;    //左に表示させないのでnull
      symbol_param.status = 0;
      avater_info_.icon_data01_ = CreateIcon(symbol_param, avater_info_.icon01_);
      // InsertText gets the emblem level as text; for example, level 3 gives the array {"3"}.
      avater_info_.icon01_level_localizer_.InsertText = new string[] { symbol_param.level.ToString() };
      avater_info_.icon01_rarity_label_.text = symbol_param.rare.ToString();

    } else {
      // icon_data01_ is not reassigned in this case, and openCoroutine skips it under the same
      // condition.
      avater_info_.icon01_.SetActive(false);
    }
    #endregion
     

    #region 紋章レイアウト
    //名前
    emblem_info_.name_.text = main_weapon_param.GetSymbolName();
    //説明文
    emblem_info_.info_.text = main_weapon_param.GetSymbolFlavorText();
    //ステータス文
    emblem_info_.status_name_.text = main_weapon_param.GetMainEffectName();
    //ステータス値
    emblem_info_.status_num_.text = main_weapon_param.GetMainEffectNum();
    //サブステータス
    if (main_weapon_param.IsSymbol()) {
      // Mirrors the costume block above, using the weapon record.
      emblem_info_.emblem_detail.SetActive(true);
      emblem_info_.emblem_not_set.SetActive(false);
      string sub_effect_name_0 = main_weapon_param.GetSubEffectName(0);
      string sub_effect_num_0 = main_weapon_param.GetSubEffectNum(0);
      if (sub_effect_name_0 == string.Empty && sub_effect_num_0 == string.Empty) {
        emblem_info_.param00_obj_.SetActive(false);
      } else {
        emblem_info_.param00_obj_.SetActive(true);
        emblem_info_.param00_name_.text = sub_effect_name_0;
        emblem_info_.param00_num_.text = sub_effect_num_0;
      }
      string sub_effect_name_1 = main_weapon_param.GetSubEffectName(1);
      string sub_effect_num_1 = main_weapon_param.GetSubEffectNum(1);
      if (sub_effect_name_1 == string.Empty && sub_effect_num_1 == string.Empty) {
        emblem_info_.param01_obj_.SetActive(false);
      } else {
        emblem_info_.param01_obj_.SetActive(true);
        emblem_info_.param01_name_.text = sub_effect_name_1;
        emblem_info_.param01_num_.text = sub_effect_num_1;
      }
      string sub_effect_name_2 = main_weapon_param.GetSubEffectName(2);
      string sub_effect_num_2 = main_weapon_param.GetSubEffectNum(2);
      if (sub_effect_name_2 == string.Empty && sub_effect_num_2 == string.Empty) {
        emblem_info_.param02_obj_.SetActive(false);
      } else {
        emblem_info_.param02_obj_.SetActive(true);
        emblem_info_.param02_name_.text = sub_effect_name_2;
        emblem_info_.param02_num_.text = sub_effect_num_2;
      }
    } else {
      emblem_info_.emblem_detail.SetActive(false);
      emblem_info_.emblem_not_set.SetActive(true);
    }


    //ボタン
    emblem_info_.button_.text = main_weapon_param.IsSymbol() ? "変更" : "セット";


    // As with the costume: the item icon is always created, and the emblem icon is built from
    // symbol[0] only when IsSymbol is true.
    emblem_info_.icon_data00_ = CreateIcon(main_weapon_param, emblem_info_.icon00_);
    if (main_weapon_param.IsSymbol()) {
      emblem_info_.icon01_.SetActive(true);
      UserEquipParam symbol_param = new UserEquipParam();      //紋章そのもの
      symbol_param.instance_id = 0L; //最初のインスタンスIDでダミー作成(使われることはない) 
      symbol_param.id = main_weapon_param.symbol[0].master_id;
      symbol_param.level = main_weapon_param.symbol[0].level;
      symbol_param.rare = 1;
      symbol_param.rack = 0;
      symbol_param.skill_level = null;    //左に表示させないのでnull
      symbol_param.status = 0;
      emblem_info_.icon_data01_ = CreateIcon(symbol_param, emblem_info_.icon01_);
      emblem_info_.icon01_level_localizer_.InsertText = new string[] { symbol_param.level.ToString() };
      emblem_info_.icon01_rarity_label_.text = symbol_param.rare.ToString();
    } else {
      emblem_info_.icon01_.SetActive(false);
    }
    #endregion
  }

  //! 詳細を見るを押した時
  public void push_entry() {
    // Only raises the flag. ResultEmblemCtrl.playCoroutine clears it and opens the info panel with
    // id 1.
    is_entry_ = true;
  }
  //! 変更を押した時
  public void push_change() {
    // Only raises the flag. ResultEmblemCtrl.playCoroutine clears it and opens the info panel with
    // id 2.
    is_change_ = true;
  }
  #region コルーチン
  //オープンのコルーチン
  private IEnumerator openCoroutine() {
    // Cleared before the first yield, so is_open already reads false when open returns.
    is_open_ = false;
    body_.SetActive(true);
    scale_anime_.play();
    while (true) {
      if (scale_anime_.isEnd()) {
        break;
      }
      yield return null;
    }

    // Icons are activated and filled only after the scale animation has ended.
    avater_info_.icon_data00_.obj.SetActive(true);
    avater_info_.icon_data00_.SetIcon();
    // Uses the same condition as init, which creates icon_data01_ only when the item holds an
    // emblem.
    if (avater_info_.icon_data00_.equip.IsSymbol()) {
      avater_info_.icon_data01_.obj.SetActive(true);
      avater_info_.icon_data01_.SetIcon();
    }

    emblem_info_.icon_data00_.obj.SetActive(true);
    emblem_info_.icon_data00_.SetIcon();
    if (emblem_info_.icon_data00_.equip.IsSymbol()) {
      emblem_info_.icon_data01_.obj.SetActive(true);
      emblem_info_.icon_data01_.SetIcon();
    }
    // Raised only after every icon is filled, and ResultEmblemCtrl waits on this value.
    is_open_ = true;
    yield return null;
  }
  //クロースのコルーチン
  private IEnumerator closeCoroutine() {
    // Cleared before the first yield, so is_close already reads false when close returns.
    is_close_ = false;
    scale_anime_.reverse();
    while (true) {
      if (scale_anime_.isEnd()) {
        break;
      }
      yield return null;
    }
    // The body is hidden only after the reverse animation finishes.
    body_.SetActive(false);
    is_close_ = true;
    yield return null;
  }
  #endregion
  //開く
  public void open() {
    StartCoroutine(openCoroutine());
  }
  //閉じる
  public void close() {
    StartCoroutine(closeCoroutine());
  }
}

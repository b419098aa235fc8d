/*
 * Shows one recipe row in the synthesis list. SetPlateData fills a pooled plate with a recipe: it
 * returns the previous icons to the pool and spawns material and result icons. It then writes
 * names and counts from the user's item data, and SetButtonInactive decides from the material
 * count whether the button works. TextRevise repeats the count and button update after the server
 * answers. PushButton forwards the recipe, the plate's local position and the plate itself to the
 * callback given in SetPlateData.
 */
using UnityEngine;
using System.Collections.Generic;

public class SynthesisPlate : MonoBehaviour
{
    private PushButtonCallBack call_back_ = null;

    private GameSystem game_system_ = null;
    private UserParam user_param_ = null;
    private PoolSystem pool_ = null;

    protected RecipeData data_ = null;
    private UserItemParam item_param_ = null;
    private string base_text_key_ = string.Empty;
    //フィールドクラス
    [SerializeField]
    private Transform spawn_common_icon_ = null;

    [SerializeField]
    private Transform material_icon_parent_ = null;

    [SerializeField]
    private Transform result_icon_parent_ = null;

    [SerializeField]
    [Space(10)]
    private UILabel result_item_name_ = null;

    [SerializeField]
    private UILabel result_create_count_ = null;

    [SerializeField]
    private UILabel result_item_count_ = null;

    [SerializeField]
    private UILabel material_item_name_ = null;

    [SerializeField]
    private UILabel material_item_count_ = null;

    [SerializeField]
    [Space(10)]
    private UILabel button_item_count_ = null;

    //ButtonObjを参照して、所持数がレシピで使用する数(必要数)を下回っていたら押せないようにする
    [SerializeField]
    private Common.UI.ButtonObj button_obj_ = null;

    [SerializeField]
    private BoxCollider button_collider_ = null;

    private List<Transform> spawn_list_ = new List<Transform>();

    //合成エフェクトを出しているときにスクロールリストにホゴ入りしないように操作する
    public bool Synthesis_flag_ = true;


    void Awake()
    {
        game_system_ = GameSystem.instance;
        user_param_ = game_system_.data_system.user_param;

        base_text_key_ = "item_name_";
    }

    public void SetPlateData(RecipeData data, PushButtonCallBack call_back)
    {
        data_ = data;
        call_back_ = call_back;
        // pool_ is set only here, so DespawnedIcon and the spawns below rely on SetPlateData
        // having run. On the first call spawn_list_ is empty and nothing is despawned.
        pool_ = game_system_.pool_system;

        //現在プレートに設定しているアイコンがあれば破棄する
        DespawnedIcon();

        //初回は合成エフェクトは出さないようにする
        Synthesis_flag_ = false;

        Transform spawned_icon = null;

        //キー画像
        spawned_icon = pool_.Spawn("Menu", spawn_common_icon_,
                                    Vector3.zero, Quaternion.identity, material_icon_parent_);
        spawned_icon.localPosition = new Vector3(135, 12, 0);
        spawned_icon.localScale = Vector3.one;
        MenuCommonIcon obj = spawned_icon.GetComponent<MenuCommonIcon>();
        obj.SetIconScale(125, 125);
        obj.SetIconDepth(20);
        obj.icon_text_.enabled = false;
        obj.SetIcon(data.material_id_, false);
        spawn_list_.Add(spawned_icon);

        //作成結果の画像
        spawned_icon = pool_.Spawn("Menu", spawn_common_icon_,
                                    Vector3.zero, Quaternion.identity, result_icon_parent_);
        spawned_icon.localPosition = new Vector3(-469, 12, 0);
        spawned_icon.localScale = Vector3.one;
        obj = spawned_icon.GetComponent<MenuCommonIcon>();
        obj.SetIconScale(125, 125);
        obj.SetIconDepth(8);
        obj.icon_text_.enabled = false;
        obj.SetIcon(data.result_id_, false);
        spawn_list_.Add(spawned_icon);

        TextManager text_manager = game_system_.text_manager;

        //キー変換リスト
        foreach (var convert_data in user_param_.item_list)
        {
            //合成に必要なItemIDと変換リストのItemIDが一致する場合に呼び出す
            if (data.material_id_ == convert_data.id)
            {
                string key = base_text_key_ + data_.material_id_.ToString();

                material_item_name_.text = text_manager.GetTextData(key).text;

                item_param_ = user_param_.get_item_data(data.material_id_);

                material_item_count_.text = LimitOfNumber(item_param_.item_count);

                break;
            }
        }

        //結果変換リスト
        foreach (var convert_data in user_param_.item_list)
        {
            //合成後のItemIDと変換リストのItemIDが一致する場合に呼び出す
            if (data.result_id_ == convert_data.id)
            {
                string key = base_text_key_ + data_.result_id_.ToString();

                result_item_name_.text = text_manager.GetTextData(key).text;

                result_item_count_.text =
                    LimitOfNumber(user_param_.get_item_data(data.result_id_).item_count);

                result_create_count_.text = LimitOfNumber(data.result_num_);

                break;
            }
        }

        //変換に必要な数も事前に取得した物をそのまま入れる
        button_item_count_.text = data.material_num_.ToString();

        //変換に必要な数より所持数が不足している場合、変換ボタンは無効にする
        SetButtonInactive();
    }

    //999,999+までは表示するようにする
    private string LimitOfNumber(int number)
    {
        string result = string.Empty;

        // Examples: 1000000 gives "999,999+", 1234 gives "1,234" with the current culture's group
        // separator, and 0 or any negative value gives "0".
        if (number > 999999)
        {
            result = "999,999+";
        }
        else if (number > 0)
        {
            result = number.ToString("#,0");
        }
        else
        {
            result = "0";
        }

        return result;
    }

    /// <summary>
    /// 通信終了時にテキストの表示を更新するためのメソッド
    /// </summary>
    public void TextRevise()
    {
        //データ更新後に先ほどのテキスト更新メソッドを呼び出す
        material_item_count_.text =
            LimitOfNumber(user_param_.get_item_data(data_.material_id_).item_count);

        result_item_count_.text =
            LimitOfNumber(user_param_.get_item_data(data_.result_id_).item_count);

        //変換に必要な数より所持数が不足している場合、変換ボタンは無効にする
        SetButtonInactive();
    }

    private void SetButtonInactive()
    {
        //変換に必要な数より所持数が不足している場合、変換ボタンは無効にする
        if (data_.material_num_ <= user_param_.get_item_data(data_.material_id_).item_count)
        {
            Synthesis_flag_ = true;
            button_obj_.function_state = true;
            material_item_count_.color = Color.black;
            button_collider_.enabled = true;
        }
        else
        {
            Synthesis_flag_ = false;
            button_obj_.function_state = false;
            material_item_count_.color = Color.red;
            button_collider_.enabled = false;
        }
    }

    public void SetPlateCollider(bool value)
    {
        // Only the collider changes; the button state and count colour set by SetButtonInactive
        // stay as they are.
        button_collider_.enabled = value;
    }

    public void PushButton()
    {
        if (call_back_ != null)
        {
            // The local position is passed so the manager can place its effect at the pressed
            // plate's height.
            call_back_(data_, transform.localPosition, this);
        }
    }

    //前回表示していた要素を消す
    private void DespawnedIcon()
    {
        foreach (Transform spawned_icon in spawn_list_)
        {
            pool_.Despawn("Menu", spawned_icon, 0);
        }

        // Cleared after despawning so the next SetPlateData starts from an empty list.
        spawn_list_.Clear();
    }
}

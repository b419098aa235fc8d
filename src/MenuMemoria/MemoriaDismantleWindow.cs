/*
 * Confirmation window for dismantling equipment: SetDismantleWindow sorts the items' instance ids
 * into costume and weapon lists handed to main_, spawns a pooled icon per item, totals the items'
 * sell values by key and shows the positive totals before opening. Each exe button closes the
 * window with its own index, and closing despawns the icons before call_back_ receives that index.
 * Init must run first because main_ is used throughout.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace MenuMemoria
{
  public class MemoriaDismantleWindow : PopupBase
  {
    // 親クラス
    private MemoriaMain main_ = null;

    // アイテム用一時保存リスト
    List<long> costume_id_list_;
    List<long> weapon_id_list_;

    List<Transform> spawn_list_ = new List<Transform>();
    int index_ = 0;

    [SerializeField]
    [Header("Dismantle")]
    private Transform spawn_prefab_;
    [SerializeField]
    private UIGrid grid_;
    [SerializeField]
    private UILabel item_label_;

    [SerializeField]
    private List<MemoriaExeButton> button_list_;

    public DismantleCallBack call_back_ = null;

    public void Init(MemoriaMain main)
    {
      main_ = main;
    }

    public void SetDismantleWindow(List<UserEquipParam> equip_list)
    {
      costume_id_list_ = new List<long>();
      weapon_id_list_ = new List<long>();

      // Key 70200001 starts at zero, so it is listed only if some item's sell value adds to it.
      Dictionary<int, int> dic = new Dictionary<int, int>()
    {
      {70200001, 0},
    };
      // Button i gets tab index i and closes the window through Close(int) when tapped.
      foreach (var item in button_list_.Select((param, index) => new { param, index }))
      {
        item.param.tab_index_ = item.index;
        item.param.callback_tap = Close;
      }

      foreach (var equip in equip_list)
      {
        int kind = Seven.GetDictionaryKind(equip.id);
        if (kind == (int)MemoriaKind.Costume)
        {
          costume_id_list_.Add(equip.instance_id);
        }
        else if (kind == (int)MemoriaKind.Weapon)
        {
          weapon_id_list_.Add(equip.instance_id);
        }

        // 親クラスのリストをアイテムごとに一時保存リストに移動
        main_.costume_id_ = costume_id_list_;
        main_.weapon_id_ = weapon_id_list_;

        Transform trs = main_.Spawn("Memoria", spawn_prefab_, grid_.transform);
        MenuCommonIcon icon = trs.GetComponent<MenuCommonIcon>();
        icon.SetIcon(equip);
        spawn_list_.Add(trs);

        Dictionary<int, int> value = equip.CalcSellValue();
        foreach (KeyValuePair<int, int> pair in value)
        {
          // An existing key accumulates: items yielding 100 and 50 for the same key leave 150.
          if (!dic.AddIfNoKey(pair.Key, pair.Value))
          {
            dic[pair.Key] += pair.Value;
          }
        }
      }

      // 精錬後の値段をラベルに表示する
      string label_text = string.Empty;
      // Each positive total becomes a colored name and a +amount, followed by a space.
      foreach (KeyValuePair<int, int> pair in dic.Where((pair, i) => pair.Value > 0))
      {
        label_text = label_text + "[02010c]●" + Seven.GetName(pair.Key) + ": [-]"
          + "[00a0ec]+" + pair.Value + "[-]";
        label_text = label_text + " ";
      }
      item_label_.text = label_text;

      grid_.Reposition();
      Open();
    }

    public void Close(int index)
    {
      index_ = index;
      WindowCallBack on_closed = () =>
      {
        call_back_(index_);
        return;
      };
      // Delegates combined with + run in order, so the icons are despawned before call_back_ gets
      // index_.
      Close(new WindowCallBack(DespawnedIcon) + on_closed);
    }
    private void DespawnedIcon()
    {
      foreach (Transform trs in spawn_list_)
      {
        // Icons are moved out of the grid before going back to the pool.
        trs.SetParent(grid_.transform.parent);
        game_system.pool_system.Despawn("Memoria", trs);
      }
      spawn_list_.Clear();
    }

    protected override void OnBackKey()
    {
      Close(0);
    }

    protected override ButtonState state_on_completely_opened
    {
      get
      {
        return ButtonState.Window;
      }
    }
  }
}

/*
 * Loads preview models for a memoria onto scene objects: costumes through a
 * CharacterResourcesManager added to costume_object_, weapons through a ModelPrefabLoader added to
 * weapon_object_, whose parts are instantiated onto per-kind attach points. Init must run before
 * any load, since it fetches the data system and creates both loaders. Every load stores its
 * coroutine in the shared load_coroutine_, and the release methods stop it and despawn the
 * character or destroy the weapon parts. character_load_end and weapon_loadding expose the
 * loaders' flags.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MenuMemoria
{
  public class MemoriaModelInitializer : MonoBehaviour
  {

    /// <summary>
    /// Assigned in Init and used by every dictionary lookup.
    /// </summary>
    private DataSystem data_system_ = null;

    /// <summary>
    /// 読込み終了
    /// </summary>
    public bool character_load_end
    {
      get
      {
        return resources_manager_.is_load;
      }
    }


    /// <summary>
    /// 武器ロード中
    /// </summary>
    public bool weapon_loadding
    {
      get
      {
        return model_prefab_loader_.is_loading;
      }
    }

    /// <summary>
    /// 更新してるコルーチン
    /// </summary>
    private IEnumerator load_coroutine_ = null;

    /// <summary>
    /// Added once in Init and reused afterwards; stays null if Init finds the matching object
    /// unassigned.
    /// </summary>
    private CharacterResourcesManager resources_manager_ = null;
    private ModelPrefabLoader model_prefab_loader_ = null;

    [SerializeField]
    private Camera target_camera_ = null;

    [SerializeField]
    private GameObject costume_object_ = null;

    [SerializeField]
    private GameObject weapon_object_ = null;

    /// <summary>
    /// Each list holds the attach points for one weapon kind; WeaponCoroutine parents the n-th part
    /// to the n-th entry, so a list needs at least as many entries as that kind has parts.
    /// </summary>
    [Header("大剣")]
    [SerializeField]
    private List<Transform> sword_ = null;

    [Header("刀")]
    [SerializeField]
    private List<Transform> katana_ = null;

    [Header("槍")]
    [SerializeField]
    private List<Transform> spear_ = null;

    [Header("ハンマー")]
    [SerializeField]
    private List<Transform> hammer_ = null;

    [SerializeField]
    [Header("ナックル")]
    private List<Transform> knuckle_ = null;

    [Header("２丁拳銃")]
    [SerializeField]
    private List<Transform> w_handgun_ = null;

    /// <summary>
    /// 武器 装備済・リスト
    /// </summary>
    private List<Transform> set_weapon_ = new List<Transform>();

    /// <summary>
    /// 初期化
    /// </summary>
    public void Init()
    {
      data_system_ = GameSystem.instance.data_system;

      load_coroutine_ = null;

      if (resources_manager_ == null && costume_object_ != null)
      {
        resources_manager_ = costume_object_.AddComponent<CharacterResourcesManager>();
      }

      if (model_prefab_loader_ == null && weapon_object_ != null)
      {
        model_prefab_loader_ = weapon_object_.AddComponent<ModelPrefabLoader>();
      }
    }

    /// <summary>
    /// メモリア モデル読込み
    /// </summary>
    /// <param name="param"></param>
    public void LoadMemoriaModel(UserEquipParam param)
    {
      // load_coroutine_ is cleared only by the release methods, not when a coroutine ends, so
      // after any earlier load both parts are released here; kinds other than Costume and Weapon
      // then load nothing.
      if (load_coroutine_ != null)
      {
        Release();
      }

      switch (param.kind_)
      {
        case MemoriaKind.Costume:
          ReleaseCostume();
          LoadCostumeOnly(param.id);
          break;

        case MemoriaKind.Weapon:
          ReleaseWeapon();
          LoadWeaponOnly(param.id);
          break;
      }
    }

    /// <summary>
    /// マルチメモリア
    /// </summary>
    /// <param name="costume"></param>
    /// <param name="weapon"></param>
    public void LoadMemoriaModel(UserEquipParam costume, UserEquipParam weapon)
    {
      Release();

      // A weapon whose instance_id is 0 takes the costume-only path, which uses the Normal control
      // type.
      if (weapon.instance_id == 0)
      {
        LoadCostumeOnly(costume.id);
        return;
      }

      //マルチメモリア
      LoadMultiMemoria(costume.id, weapon.id);
    }

    /// <summary>
    /// マルチメモリア読込み(装備解除可能)
    /// </summary>
    /// <param name="costume"></param>
    /// <param name="weapon"></param>
    public void LoadMultiMemoria(int costume_id, int weapon_id)
    {
      // Here costume_id is used directly as a costume-set key, and the character is loaded with
      // the Battle control type with the weapon's dictionary data passed to the loader.
      AvatarParam avatar = data_system_.dictionary_data_system.GetCostumesetDictionary(costume_id).GetAvatarParam();
      load_coroutine_ = MultiMemoriaCoroutine(avatar, weapon_id);
      StartCoroutine(load_coroutine_);
    }

    /// <summary>
    /// ユーザーアバター設定
    /// </summary>
    /// <param name="character_id"></param>
    /// <param name="weapon"></param>
    public void LoadUserAvatar(int character_id, UserEquipParam weapon)
    {
      // The body id from the user's avatar data is passed on as the costume id.
      AvatarParam user_avatar = data_system_.user_param.get_avatar_data(character_id);
      if (weapon.instance_id == 0)
      {
        LoadCostumeOnly(user_avatar.body_id);
        return;
      }
      LoadMultiMemoria(user_avatar.body_id, weapon.id);
    }

    public void Release()
    {
      ReleaseCostume();
      ReleaseWeapon();
    }

    #region Costume
    /// <summary>
    /// Costume 読込開始
    /// </summary>
    public void LoadCostumeOnly(int id)
    {
      // The costume entry's avatar_id_ becomes the costume-set key inside CostumeCoroutine.
      DictionaryCostume d = data_system_.dictionary_data_system.GetCostumeDictionary(id);
      load_coroutine_ = CostumeCoroutine(d.avatar_id_);
      StartCoroutine(load_coroutine_);
    }

    private IEnumerator CostumeCoroutine(int body_id)
    {
      AvatarParam avatar = data_system_.dictionary_data_system.GetCostumesetDictionary(body_id).GetAvatarParam();
      // The load runs as its own coroutine while this one polls is_load each frame; stopping
      // load_coroutine_ stops only the polling.
      StartCoroutine(resources_manager_.loadCoroutine(avatar, CharacterResourcesManager.ControlType.Normal, null));
      while (!resources_manager_.is_load)
      {
        yield return null;
      }
      // Initialization runs only after loading, and HeadLook is set only when a camera is
      // assigned.
      resources_manager_.CharacterInitialize(CharacterResourcesManager.ControlType.Normal, true, false);
      if (target_camera_ != null)
      {
        resources_manager_.HeadLook(target_camera_.transform);
      }
      yield return null;
    }

    private IEnumerator MultiMemoriaCoroutine(AvatarParam avatar, int weapon_id)
    {
      DictionaryWeapon weapon_data = data_system_.dictionary_data_system.GetWeaponDictionary(weapon_id);
      StartCoroutine(resources_manager_.loadCoroutine(avatar, CharacterResourcesManager.ControlType.Battle, weapon_data));
      while (!resources_manager_.is_load)
      {
        yield return null;
      }
      resources_manager_.CharacterInitialize(CharacterResourcesManager.ControlType.Battle, true, false);
      if (target_camera_ != null)
      {
        resources_manager_.HeadLook(target_camera_.transform);
      }
    }

    /// <summary>
    /// 読込済み解放
    /// </summary>
    private void ReleaseCostume()
    {
      if (load_coroutine_ != null)
      {
        StopCoroutine(load_coroutine_);
        load_coroutine_ = null;
      }

      // Called on every release, so resources_manager_ must exist; Init creates it only when
      // costume_object_ is set.
      resources_manager_.CharacterDespawn();
    }
    #endregion Costume

    #region Weapon
    /// <summary>
    /// 武器抜き出し
    /// </summary>
    /// <param name="id"></param>
    private void LoadWeaponOnly(int id)
    {

      DictionaryWeapon d = data_system_.dictionary_data_system.GetWeaponDictionary(id);

      // 装備　リストを作る
      AvatarEquipmentClass equipment = new AvatarEquipmentClass(data_system_.resources_data_system.GetWeaponAvaterData(id));

      load_coroutine_ = WeaponCoroutine(equipment, d.weapon_kind);
      StartCoroutine(load_coroutine_);
    }

    private IEnumerator WeaponCoroutine(AvatarEquipmentClass equipment, Weapon kind)
    {
      // Same pattern as the costume load: start the loader, then wait while is_loading stays true.
      StartCoroutine(
        model_prefab_loader_.LoadAvatarModel(equipment)
        );

      while (model_prefab_loader_.is_loading)
      {
        yield return null;
      }

      // 装備　プレハブからオブジェクトを生成
      int cnt = 0;
      // cnt counts parts in order, so part 0 goes to entry 0 of the kind's list; a kind outside
      // the switch leaves the part unparented.
      foreach (SetObject obj_param in equipment.setObjectList)
      {
        Transform set_trs = Instantiate(obj_param.set_gameobject).transform;

        switch (kind)
        {
          case Weapon.LargeSword:
            set_trs.SetParent(sword_[cnt]);
            break;
          case Weapon.Katana:
            set_trs.SetParent(katana_[cnt]);
            break;
          case Weapon.Spear:
            set_trs.SetParent(spear_[cnt]);
            break;
          case Weapon.Hammer:
            set_trs.SetParent(hammer_[cnt]);
            break;
          case Weapon.Knuckle:
            set_trs.SetParent(knuckle_[cnt]);
            break;
          case Weapon.TwoHandGun:
            set_trs.SetParent(w_handgun_[cnt]);
            break;
        }

        // Resetting the local transform puts the part exactly on its attach point.
        set_trs.localPosition = Vector3.zero;
        set_trs.localRotation = Quaternion.identity;
        set_trs.localScale = Vector3.one;

        // レイヤ設定
        Utility.SetLayerAllChildren(set_trs, weapon_object_.layer);
        // シェーダー差し替え
        Utility.FindSetShader(set_trs);

        // Tracked so ReleaseWeapon can destroy it.
        set_weapon_.Add(set_trs);

        ++cnt;
      }

      // モデルデータリリース
      equipment.Release();

      yield return null;
    }

    /// <summary>
    /// 武器読込み解放
    /// </summary>
    void ReleaseWeapon()
    {
      // This coroutine field is shared with the costume, so releasing the weapon also stops a
      // pending costume coroutine.
      if (load_coroutine_ != null)
      {
        StopCoroutine(load_coroutine_);
        load_coroutine_ = null;
      }

      foreach (Transform trs in set_weapon_)
      {
        Destroy(trs.gameObject);
      }
      set_weapon_.Clear();
    }
    #endregion Weapon
  }
}

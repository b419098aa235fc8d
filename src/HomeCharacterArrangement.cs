/*
 * Lays out the home classroom: it loads the classroom background from the pool, spawns character
 * models with their resources, and tracks which cells of an 8 by 6 grid are taken. Initialization
 * must run first, because it sets main_ and pool_system_, which most methods use.
 * BackGroundLoadCoroutine must finish before any chair method runs, because chair_manaegr_ is set
 * only there. Spawning reserves a grid cell, the movement helpers move that cell within
 * used_pos_list, and AllCharacterDespawn clears the list and the grid together. ChangeShadowAlpha
 * makes shadow strength follow the volume animation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HomeCharacterArrangement : MonoBehaviour {
  public const int pos_x_count = 8;
  public const int pos_y_count = 6;
  private const int desk_x_count = 5;
  private const int desk_y_count = 3;
  private const int root_x_count = 3;
  
  /// <summary>
  /// Becomes true only once the background has been spawned; ClassRoomDespawn checks it before
  /// despawning the chair manager.
  /// </summary>
  public bool bg_load_ = false;
  public int update_count = 0;
  private PoolSystem pool_system_ = null;
  private HomeMain main_ = null;
  /// <summary>
  /// Is 0 while no character is selected; ExitAdvState resets it to 0.
  /// </summary>
  private int select_character_id_ = 0;

  [SerializeField] private GameObject model_collider_ = null;
  [SerializeField] private Transform model_parent_ = null;
  [SerializeField] private List<HomeWaitProbabilityParam> probability_params_ = new List<HomeWaitProbabilityParam>();
  public List<HomeCharacterControl> character_list = new List<HomeCharacterControl>();
  private ClassRoomChairManager chair_manaegr_ = null;
  [SerializeField] private VolumAnimation volum_animation_ = null;

  /// <summary>
  /// The 0.7 alpha is multiplied by the volume value to give each shadow's alpha; for example, a
  /// volume of 0.5 gives 0.35.
  /// </summary>
  private Color shadow_color_ = new Color(0.6f, 0.5f, 0.4f, 0.7f);

  /// <summary>
  /// Pool tag for the background, and the default tag for character resources; HomeResourcesManager
  /// despawns the same "Home" tag.
  /// </summary>
  private string pool_tag_ = "Home";

  /// <summary>配列の定義</summary>
  private bool[,] used_pos_list = new bool[pos_x_count, pos_y_count];
  /// <summary>
  /// 初期化
  /// </summary>
  /// <param name="main">メインコントローラー</param>
  public void Initialization(HomeMain main) {
    this.main_ = main;
    pool_system_ = GameSystem.instance.pool_system;
    // The tag must exist before GetPoolPrefab or Spawn use it below.
    pool_system_.CreateTag(pool_tag_);
    foreach (var item in this.probability_params_) {
      item.Init();
    }
    // From now on, every volume tween updates the shadows of characters already in character_list.
    volum_animation_.OnTween += ChangeShadowAlpha;
  }
  /// <summary>
  /// 背景の読み込み
  /// </summary>
  public IEnumerator BackGroundLoadCoroutine() {
    bg_load_ = false;
    string resources_name = "bg_classroom_00";
    // Tries the pool first; only if it holds no prefab is the asset loaded asynchronously from
    // Resources, polled once per frame.
    Transform bg_ = pool_system_.GetPoolPrefab(pool_tag_, resources_name);
    if (bg_ == null) {
      ResourceRequest reg = Resources.LoadAsync("Prefabs/Home/" + resources_name);
      while (!reg.isDone) {
        yield return null;
      }
      bg_ = (reg.asset as GameObject).transform;
    }
    // The spawned background is kept only as its ClassRoomChairManager, which the chair methods
    // index into.
    chair_manaegr_ = pool_system_.Spawn(pool_tag_, bg_, Vector3.zero, Quaternion.identity, null).GetComponent<ClassRoomChairManager>();
    bg_load_ = true;
  }
  /// <summary>
  /// 選択状態
  /// </summary>
  /// <param name="character_id">キャラクターID</param>
  public void SetAdvState(int character_id) {
    // Each character is told whether it is the selected one, so only the matching ID enters the
    // adv state.
    main_.view_control.AngleReset(true);
    foreach (var item in character_list) {
      item.SetAdvState(item.character_id == character_id);
    }
    main_.home_room_camera.PlayCameraIn();
    select_character_id_ = character_id;
  }
  /// <summary>
  /// ノーマルに戻す
  /// </summary>
  public void ExitAdvState() {
    main_.view_control.AngleReset(false);
    foreach (var item in character_list) {
      item.ExitAdvState();
    }
    main_.home_room_camera.PlayCameraOut();
    select_character_id_ = 0;
  }
  /// <summary>
  /// ログイン
  /// </summary>
  public HomeCharacterControl SetLoginState(int character_id) {
    // StartCoroutine runs CreateCharacter up to its first yield, which comes after
    // character_list.Add, so character_list[0] already exists on the next lines; it is the new
    // character only if the list was empty before this call.
    StartCoroutine(CreateCharacter(character_id, false));
    main_.view_control.AngleReset(true);
    // The login state is applied only after the control reports on_start, because the model is
    // still loading at this point.
    StartCoroutine(wait_login(character_list[0]));
    return character_list[0];
  }
  /// <summary>
  /// 挨拶
  /// </summary>
  public HomeCharacterControl SetIntroduceState(int character_id) {
    StartCoroutine(CreateCharacter(character_id, false, "introduce"));
    main_.view_control.AngleReset(true);
    StartCoroutine(wait_introduce(character_list[0]));
    return character_list[0];
  }
  /// <summary>
  /// 挨拶アニメーションのスタート待ち
  /// </summary>
  private IEnumerator wait_introduce(HomeCharacterControl ctrl) {
    // Polls once per frame and does not time out.
    while (!ctrl.on_start) {
      yield return null;
    }
    ctrl.SetIntroduceState();
  }
  /// <summary>
  /// ログイン時のスタート待ち
  /// </summary>
  private IEnumerator wait_login(HomeCharacterControl ctrl) {
    while (!ctrl.on_start) {
      yield return null;
    }
    ctrl.SetLogInState(true);
  }
  /// <summary>
  /// すべてを破棄
  /// </summary>
  public void AllCharacterDespawn() {
    // Each character loses its colliders, gets its renderers re-enabled, has its resources
    // despawned and then its object destroyed.
    foreach (var item in character_list) {
      foreach (var col in item.colliders_) {
        Destroy(col.gameObject);
      }
      foreach(var ren in item.renderes) {
        ren.enabled = true;
      }
      item.character_resources_manager_.CharacterDespawn();
      Destroy(item.gameObject);
    }
    // Frees every grid cell so that the next spawns can draw from the whole grid again.
    for (var i = 0; pos_x_count > i; i++) {
      for (var j = 0; pos_y_count > j; j++) {
        SetPosList(i, j, false);
      }
    }
    character_list.Clear();
  }
  /// <summary>
  /// 教室の破棄
  /// </summary>
  public void ClassRoomDespawn() {
    // Clears the "sound_menu" sound data before the characters are removed.
    GameSystem.instance.sound_ctrl.SoundDataClear("sound_menu");
    AllCharacterDespawn();
    // chair_manaegr_ is assigned only after the background has loaded, so despawning it is skipped
    // otherwise.
    if (bg_load_) {
      pool_system_.Despawn(pool_tag_, chair_manaegr_.transform, 0f);
    }
  }
  /// <summary>
  /// すべてのキャラクターを読み込む。
  /// </summary>
  public IEnumerator AllCreateCharacter(List<int> list) {
    // Spawns at most pos_x_count (8) characters, chosen in random order, and removes each chosen
    // ID from the caller's list; a list of 10 spawns 8 and keeps 2.
    for (var i = 0; pos_x_count > i; i++) {
      if (list.Count > 0) {
        var rand = Random.Range(0, list.Count);
        StartCoroutine(CreateCharacter(list[rand], true));
        list.RemoveAt(rand);
      }
    }
    // Waits until every control in character_list has started, including any that were there
    // before this call; an empty list ends the wait at once.
    while (true) {
      var load = true;
      foreach (var ctrl in character_list) {
        if (!ctrl.on_start) {
          load = false;
          break;
        }
      }
      if (load) {
        break;
      }
      yield return null;
    }
  }
  /// <summary>
  /// 挨拶に使用するリソースの読み込み
  /// </summary>
  public IEnumerator AllIntroduceResourcesLoad() {
    // Loads introduce voices in batches of four. With 6 new IDs, the first pass takes indices 0 to
    // 3, and the second takes 4 and 5 while count reaches 8, which ends the loop.
    List<int> result_introduce_list_ = new List<int>();
    // The downloading indicator brackets the whole batch loop and ends after the last batch.
    GameSystem.instance.downloading.play();
    result_introduce_list_ = new List<int>(GameSystem.instance.home_resources_manager.GetNewCharacterList());
    var id_list = new List<int>();
    var count = 0;
    while (result_introduce_list_.Count > count) {
      for (int i = 0; 4 > i; i++) {
        if (result_introduce_list_.Count > count) {
          id_list.Add(result_introduce_list_[count]);
        }
        count++;
      }
      // Each batch is loaded fully before the next starts, and two empty frames separate batches.
      yield return StartCoroutine(IntroduceResourcesLoad(id_list));
      id_list.Clear();
      yield return null;
      yield return null;
    }
    GameSystem.instance.downloading.end();
  }

  /// <summary>
  /// 挨拶のリソースだけ読み込む
  /// </summary>
  private IEnumerator IntroduceResourcesLoad(List<int> id_list) {
    // Makes one temporary GameObject with a HomeVoiceLoader per ID and starts all the loads. It
    // waits until every loader reports is_load, then destroys the temporary objects.
    var voice_load_list_ = new List<HomeVoiceLoader>();
    foreach (var item in id_list) {
      var id = item;
      GameObject obj = new GameObject("resources_load_" + id);
      obj.transform.parent = this.transform;
      var loader = obj.AddComponent<HomeVoiceLoader>();
      voice_load_list_.Add(loader);
      loader.character_id = id;
    }
    if (voice_load_list_.Count > 0) {
      foreach (var loader in voice_load_list_) {
        loader.load(main_);
      }

      while (true) {
        var is_load = true;
        foreach (var loader in voice_load_list_) {
          if (!loader.is_load) {
            is_load = false;
          }
        }
        if (is_load) {
          break;
        }
        yield return null;
      }

      foreach (var loader in voice_load_list_) {
        Destroy(loader.gameObject);
      }
      voice_load_list_.Clear();
    }
  }
  /// <summary>
  /// 削除
  /// </summary>
  public void DeleteCharacter(HomeCharacterControl chara) {
    // Removes one character in the same order of steps as AllCharacterDespawn: colliders, then
    // resources, then the list entry and the object.
    foreach (var col in chara.colliders_) {
      Destroy(col.gameObject);
    }
    chara.character_resources_manager_.CharacterDespawn();
    character_list.Remove(chara);
    Destroy(chara.gameObject);
  }
  /// <summary>
  /// キャラクター生成
  /// </summary>
  /// <param name="id">キャラクターID</param>
  private IEnumerator CreateCharacter(int id, bool use_postion, string tag = null) {
    GameObject obj = null;
    
    // Instantiates the collider prefab under model_parent_; the model itself is loaded later by
    // CharacterResourcesManager.
    obj = UnityEngine.Object.Instantiate(model_collider_) as GameObject;
    obj.transform.parent = model_parent_;
    obj.name = "model_" + id;

    var ctrl = obj.GetComponent<HomeCharacterControl>();
    ctrl.character_arrangement = this;
    ctrl.character_id = id;
    
    // With grid placement, the character takes a random free cell. Otherwise it sits at the adv
    // anchor, turned 180 degrees about Y, with VoiceLoad set.
    if (use_postion) {
      // Reserves the cell in used_pos_list at once, so characters spawned at the same time never
      // share one.
      var pos = GetDontUsePosition();
      var room_pos = new HomeCharacterControl.HomeRoomPositionManager();
      room_pos.SetPositionIndex(pos);
      ctrl.position_manager = room_pos;
      obj.transform.localPosition = room_pos.GetPostion();
      // Height type scales move_time (low 1.1, middle 1.0, high 0.9) and sets height_ to 0, 1 or
      // 2.
      switch (GameSystem.instance.data_system.resources_data_system.GetCharacterAvatarDictionary(id).height_type) {
      case ResourcesAvatar.ModelType.kLow:
        room_pos.move_time *= 1.1f;
        ctrl.height_ = 0;
        break;
      case ResourcesAvatar.ModelType.kMiddle:
        room_pos.move_time *= 1.0f;
        ctrl.height_ = 1;
        break;
      case ResourcesAvatar.ModelType.kHight:
        room_pos.move_time *= 0.9f;
        ctrl.height_ = 2;
        break;
      }
    }
    else {
      ctrl.transform.parent = adv_anchor_transform_;
      ctrl.transform.localPosition = Vector3.zero;
      ctrl.transform.localEulerAngles = Vector3.up*180;
      ctrl.VoiceLoad = true;
    }
    // Added before the first yield, so callers see the character in character_list straight after
    // StartCoroutine.
    character_list.Add(ctrl);

    var chara_manager = obj.AddComponent<CharacterResourcesManager>();
    // An explicit tag such as "introduce" replaces the default pool tag for this character's
    // resources.
    if (tag != null) {
      chara_manager.SetTagName(tag);
    }
    else {
      chara_manager.SetTagName(pool_tag_);
    }
    ctrl.character_resources_manager_ = chara_manager;
    // Loading runs in its own coroutine; this one polls is_load each frame, and the setup below
    // runs only once the model exists.
    StartCoroutine(chara_manager.loadCoroutine(id, CharacterResourcesManager.ControlType.Normal));
    while (!chara_manager.is_load) {
      yield return null;
    }
    chara_manager.CharacterInitialize(CharacterResourcesManager.ControlType.Normal, true, false);
    chara_manager.body_tf.localEulerAngles = new Vector3(0, 180, 0);
    ctrl.motion_ctrl = chara_manager.motion_control as MotionControl;
    ctrl.motion_ctrl.animator = chara_manager.animator;
    ctrl.model_ctrl = ctrl.gameObject.AddComponent<ModelControl>();
    ctrl.model_ctrl.motion_ctrl = chara_manager.motion_control as MotionControl;
    ctrl.model_ctrl.resources_manager = chara_manager;
    var personality = GameSystem.instance.data_system.dictionary_data_system.GetCharacterDictionary(id).personality;
    // Picks the wait-probability parameters whose personality matches the character's; Find gives
    // null when none match.
    ctrl.Initializ(probability_params_.Find(item => item.personality_ == personality));
    Utility.SetLayerAllChildren(chara_manager.ShadowCtrl.transform, LayerMask.NameToLayer("Background"));
    chara_manager.ShadowCtrl.shadow_color = shadow_color_;
    // The starting alpha uses the current volume, so a new character matches the ones
    // ChangeShadowAlpha has already updated.
    chara_manager.ShadowCtrl.shadow_alpha = shadow_color_.a * volum_animation_.vol_param;
    // Renderers are collected after the model has loaded, so the list includes the model's own
    // renderers.
    ctrl.renderes = new List<Renderer>(ctrl.gameObject.GetComponentsInChildren<Renderer>());
    foreach (var col in ctrl.colliders_) {
      col.gameObject.layer = LayerMask.NameToLayer("Character");
    }
    chara_manager.SetIconLayer("Effect");
    chara_manager.SetEmotionalIconBillbordTarget(main_.home_room_camera.GetEyeLineAnchor(Anchor.Centor));
  }
  /// <summary>
  /// 椅子を押す
  /// </summary>
  /// <param name="x_pos">x座標</param>
  /// <param name="y_pos">y座標</param>
  /// <param name="push">押す・離す</param>
  public void ChairPush(int x_pos, int y_pos, bool push) {
    // Two grid rows share one chair row: y 0 to 1 map to chair row 0, 2 to 3 to row 1, and 4 to 5
    // to row 2.
    chair_manaegr_.chars_list_[x_pos][y_pos/2].PlayChair(push);
  }
  /// <summary>
  /// 椅子を引く
  /// </summary>
  /// <param name="x_pos">X位置</param>
  /// <param name="y_pos">Y位置</param>
  public void ChairPull(int x_pos, int y_pos) {
    chair_manaegr_.chars_list_[x_pos][y_pos/2].SetPullChair();
  }
  /// <summary>
  /// 椅子に座った時のAnchor
  /// </summary>
  /// <param name="x_pos">X位置</param>
  /// <param name="y_pos">Y位置</param>
  /// <param name="height">基礎身長</param>
  public Vector3 GetChairAnchorPosition(int x_pos, int y_pos, int height) {
    // Converts the chair anchor into model_parent_ local space, so it can serve as the
    // localPosition of a character under model_parent_.
    return model_parent_.InverseTransformPoint(chair_manaegr_.chars_list_[x_pos][y_pos/2].GetAnchor(height).position);
  }
  /// <summary>
  /// すでに別のキャラクターが使っている座標以外の座標を取得する
  /// </summary>
  public bool ChangeDontUsePosition(HomeCharacterControl.HomeRoomPositionManager current_pos) {
    // The old indices are kept so that the direction can be worked out once the cell has changed.
    var x_pos = current_pos.GetPositionIndex[0];
    var y_pos = current_pos.GetPositionIndex[1];

    // A desk cell always tries an x move and a pathway cell always tries a z move. Other cells
    // pick an axis at random, never the same as the previous move.
    if (current_pos.is_desk) {
      if (!SetDontUsePosition(current_pos, HomeCharacterControl.HomeRoomPositionManager.previous_move.xAxis)) {
        return false;
      }
    }
    else if (current_pos.is_pathway) {
      if (!SetDontUsePosition(current_pos, HomeCharacterControl.HomeRoomPositionManager.previous_move.zAxis)) {
        return false;
      }
    }
    else if (UnityEngine.Random.Range(0, 2) > 0 && current_pos.previous_move_ != HomeCharacterControl.HomeRoomPositionManager.previous_move.xAxis) {
      if (!SetDontUsePosition(current_pos, HomeCharacterControl.HomeRoomPositionManager.previous_move.xAxis)) {
        return false;
      }
    }
    else if (current_pos.previous_move_ != HomeCharacterControl.HomeRoomPositionManager.previous_move.zAxis) {
      if (!SetDontUsePosition(current_pos, HomeCharacterControl.HomeRoomPositionManager.previous_move.zAxis)) {
        return false;
      }
    }
    else {
      // Reached only when the last move was along z and the random draw was 0.
      return false;
    }
    // A lower x means left and a higher x means right; a lower y means back and a higher y means
    // front.
    if (x_pos > current_pos.GetPositionIndex[0]) {
      current_pos.to_move = HomeCharacterControl.HomeRoomPositionManager.move.left;
    }
    else if (x_pos < current_pos.GetPositionIndex[0]) {
      current_pos.to_move = HomeCharacterControl.HomeRoomPositionManager.move.right;
    }
    else if (y_pos > current_pos.GetPositionIndex[1]) {
      current_pos.to_move = HomeCharacterControl.HomeRoomPositionManager.move.back;
    }
    else if (y_pos < current_pos.GetPositionIndex[1]) {
      current_pos.to_move = HomeCharacterControl.HomeRoomPositionManager.move.front;
    }
    return true;
  }
  /// <summary>
  /// 指定した座標が使われているか？
  /// </summary>
  /// <returns>使われているならtrue</returns>
  /// <param name="pos">指定した座標</param>
  public bool GetPositionUsed(int[] pos) {
    // Both indices must lie within 0 to 7 and 0 to 5, or the array access throws.
    return used_pos_list[pos[0], pos[1]];
  }
  /// <summary>
  /// 上下左右に使われていない空間のリストを取得する
  /// </summary>
  /// <returns>リスト</returns>
  /// <param name="horizontal">横向きならtrue</param>
  /// <param name="fix_num_X">横列ナンバー</param>
  /// <param name="fix_num_Y">縦列ナンバー</param>
  public List<int> GetDontUse(bool horizontal, int fix_num_X, int fix_num_Y) {
    // Walks outward from the fixed cell in both directions, along its row or its column, and
    // collects free indices until the first taken cell on each side. For example, from x 3 with x
    // 6 taken, it collects 4 and 5, then 2 and 1.
    List<int> result = new List<int>();
    int scan_pos = horizontal ? fix_num_X + 1 : fix_num_Y + 1;
    while (scan_pos < (horizontal ? pos_x_count : pos_y_count)) {
      if (!(horizontal ? used_pos_list[scan_pos, fix_num_Y] : used_pos_list[fix_num_X, scan_pos])) {
        result.Add(scan_pos);
      }
      else {
        break;
      }
      scan_pos++;
    }
    scan_pos = horizontal ? fix_num_X - 1 : fix_num_Y - 1;
    // The loop stops above 0, so index 0 is never collected.
    while(scan_pos > 0) {
      if (!(horizontal ? used_pos_list[scan_pos, fix_num_Y] : used_pos_list[fix_num_X, scan_pos])) {
        result.Add(scan_pos);
      }
      else {
        break;
      }
      scan_pos--;
    }
      
    return result;
  }
  /// <summary>
  /// クラスルーム 椅子に座れない人用
  /// </summary>
  /// <returns>座標</returns>
  public int[] GetDontUsePosition() {
    // y is drawn from 0, 2 and 4, and x from 0 to 7. At least one such cell must be free, because
    // the loop keeps drawing until it finds one.
    int x_pos = 0;
    int y_pos = 0;
    do {
      y_pos = UnityEngine.Random.Range(0, desk_y_count);
      y_pos *= 2;
      if (y_pos == pos_y_count - 1) {
        x_pos = UnityEngine.Random.Range(1, pos_x_count - 2);
      }
      else {
        x_pos = UnityEngine.Random.Range(0, pos_x_count);
      }
    }while (used_pos_list[x_pos, y_pos]);
    SetPosList(x_pos, y_pos, true);
    return new int[]{ x_pos, y_pos};
  }
  /// <summary>
  /// 情報の交換
  /// </summary>
  /// <param name="current_pos">現在の座標</param>
  /// <param name="goto_pos">移動後の座標</param>
  public void SetDontUsePosition(HomeCharacterControl.HomeRoomPositionManager current_pos, int[] goto_pos) {
    // Frees the current cell, marks the target and moves the position manager there, with no check
    // on the target.
    SetPosList(current_pos.GetPositionIndex[0], current_pos.GetPositionIndex[1], false);
    SetPosList(goto_pos[0], goto_pos[1], true);
    current_pos.SetPositionIndex(goto_pos);
  }
  /// <summary>
  /// 指定した向きで使われていないところを探す
  /// </summary>
  /// <returns>見つかったならtrue</returns>
  /// <param name="current_pos">現在の座標</param>
  /// <param name="move">移動向き</param>
  private bool SetDontUsePosition(HomeCharacterControl.HomeRoomPositionManager current_pos, HomeCharacterControl.HomeRoomPositionManager.previous_move move) {
    // Fails when no free cell lies along the axis or when the axis repeats the previous move; on
    // success it moves the character's cell.
    var x_pos = current_pos.GetPositionIndex[0];
    var y_pos = current_pos.GetPositionIndex[1];
    var dont_use_param = GetDontUse(move == HomeCharacterControl.HomeRoomPositionManager.previous_move.xAxis, x_pos, y_pos);

    if (dont_use_param.Count == 0 || current_pos.previous_move_ == move) {
      dont_use_param = null;
      return false;
    }
    do {
      if (move == HomeCharacterControl.HomeRoomPositionManager.previous_move.xAxis) {
        if (y_pos != pos_y_count - 1) {
          // List.Remove removes by value, so this drops the indices 0 and pos_x_count wherever
          // they sit in the list.
          dont_use_param.Remove(0);
          dont_use_param.Remove(pos_x_count);
          if (dont_use_param.Count <= 0) {
            return false;
          }
        }
        // The int upper bound is exclusive, so with candidates 4, 5 and 2 the index is 0 or 1;
        // with a single candidate, Range(0, 0) returns 0.
        x_pos = dont_use_param[UnityEngine.Random.Range(0, dont_use_param.Count -1)];
      }
      else {
        y_pos = dont_use_param[UnityEngine.Random.Range(0, dont_use_param.Count -1)];
      }
    }while(used_pos_list[x_pos, y_pos]);
    dont_use_param.Clear();
    dont_use_param = null;
    // Recording the axis makes the next call choose the other axis.
    current_pos.previous_move_ = move;
    // The old cell is freed before the new one is marked, so the grid changes in a single step.
    SetPosList(current_pos.GetPositionIndex[0], current_pos.GetPositionIndex[1], false);
    SetPosList(x_pos, y_pos, true);
    current_pos.SetPositionIndex(new int[]{x_pos, y_pos});
    return true;
  }

  /// <summary>Xの最大値</summary>
  public int GetMaxPositionx {
    get {
      return pos_x_count;
    }
  }
  /// <summary>指定した座標の使用値を変更する</summary>
  /// <param name="x">X 座標</param>
  /// <param name="y">Y 座標</param>
  /// <param name="set">任意の使用値</param>
  private void SetPosList(int x, int y, bool set) {
    used_pos_list[x, y] = set;
  }

  /// <summary>
  /// Handles volume tweens by scaling the base alpha of 0.7 by the tween value, and skips
  /// characters that have no shadow controller.
  /// </summary>
  private void ChangeShadowAlpha(float alpha) {
    foreach (var item in character_list) {
      if (item.character_resources_manager_.ShadowCtrl != null) {
        item.character_resources_manager_.ShadowCtrl.shadow_alpha = shadow_color_.a * alpha;
      }
    }
  }

  public Transform model_parent {
    get {
      return model_parent_;
    }
  }
  public Transform camera_transform_ {
    get {
      return main_.home_room_camera.GetEyeLineAnchor(Anchor.Centor);
    }
  }
  public Transform adv_anchor_transform_ {
    get {
      return main_.home_room_camera.adv_anchor_transform;
    }
  }
  public Transform login_anchor_transform_ {
    get {
      return main_.home_room_camera.login_adv_anchor_transform;
    }
  }
  public HomeMain home_main {
    get {
      return main_;
    }
  }
  public int select_character_id {
    get {
      return select_character_id_;
    }
  }
  /// <summary>
  /// Returns the live array rather than a copy, so writes through it change the grid used here.
  /// </summary>
  public bool[,] get_used_pos_list { get { return used_pos_list;}}
}

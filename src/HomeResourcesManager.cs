/*
 * Chooses which character IDs the home screen uses, drawn from the user's character parameters:
 * new-flagged IDs, the top four by feeling_point, main characters, and a lobby list capped by
 * image quality. The favorability and lobby lists are cached and reused until HomeResourcesReset
 * clears them. Every getter returns a fresh list, so callers cannot change the cache.
 * GetUseCharacterList reads new_list_, so GetNewCharacterList must run before it for new
 * characters to come first in the lobby.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class HomeResourcesManager : MonoBehaviour
{
    private List<int> use_character_list_ = new List<int>();
    private List<int> new_list_ = new List<int>();

    private List<int> favorability_list_ = new List<int>();

    /// <summary>
    /// 初期化
    /// </summary>
    public void HomeResourcesReset()
    {
        // Also despawns every pooled object under the "Home" tag, which HomeCharacterArrangement
        // uses for its background.
        GameSystem.instance.pool_system.DespawnAll("Home");
        new_list_.Clear();
        favorability_list_.Clear();
        use_character_list_.Clear();
    }

    /// <summary>キャラクタークリア</summary>
    public void CharacterListClear() {
    }

    /// <summary>
    /// 新しいキャラクターID
    /// </summary>
    public List<int> GetNewCharacterList() {
      // Rebuilds new_list_ on every call from the characters whose new_flag_ is set.
      List<UserCharacterParam> param = GameSystem.instance.data_system.user_param.character_param.FindAll(
        item => {
          return item.new_flag_;
        }
      );
      new_list_.Clear();
      foreach(var user in param) {
        new_list_.Add(user.character_id);
      }

      return new List<int>(new_list_);
    }
    /// <summary>
    /// 好感度の高い順 4人
    /// </summary>
    public List<int> GetFavorabilityList() {
      // Worked out only while the cache is empty. The sort is by feeling_point from high to low,
      // so points of 30, 80 and 50 give the order 80, 50, 30, and up to four IDs are kept.
      if (favorability_list_.Count == 0) {
        var list = new List<UserCharacterParam>(GameSystem.instance.data_system.user_param.character_param);
        list.Sort((a, b) => {
          return b.feeling_point - a.feeling_point;
        });
        var count = list.Count >= 4 ? 4 : list.Count;
        for (var i = 0; count > i; i++) {
          favorability_list_.Add(list[i].character_id);
        }
      }
      return new List<int>(favorability_list_);
    }
    /// <summary>
    /// 主要キャラクターのIDをランダムに最大7つ取得する
    /// </summary>
    public List<int> GetMainCharacterList() {
      // Sorts by ID, looks at only the first seven, and keeps those at or below the fixed ID
      // limit, so the result can hold fewer than seven.
      var list = new List<UserCharacterParam>(GameSystem.instance.data_system.user_param.character_param);
      List<int> result = new List<int>();
      list.Sort((a, b) => {
        return a.character_id - b.character_id;
      });
      var count = list.Count > 7 ? 7 : list.Count;
      for (int i = 0; count > i; i++) {
        if (list[i].character_id <= 10000007) {
          result.Add(list[i].character_id);
        }
      }
      GenericUtility.RandomizeSelf<int>(result);
      return result;
    }
    /// <summary>
    /// ロビーに表示する最大８人のキャラクターを取得する
    /// </summary>
    public List<int> GetUseCharacterList() {
      const int pos_x_count = 8;
      var capacity = pos_x_count;
      // New characters go first. The others exclude the new IDs and fill the remaining places up
      // to eight.
      if (use_character_list_.Count == 0) {
        var create_list = new List<int>();
        UserParam user_param = GameSystem.instance.data_system.user_param;
        var all_use_character_list = new List<UserCharacterParam>(user_param.character_param);
        var new_list = new List<int>(new_list_);
        create_list.AddRange(new_list);
        all_use_character_list.RemoveAll(item => create_list.Contains(item.character_id));
        GenericUtility.RandomizeSelf<UserCharacterParam>(all_use_character_list);
        all_use_character_list.Sort((a, b) => {
          return b.feeling_point - a.feeling_point;
        });
        all_use_character_list.Reverse();
        GenericUtility.RandomizeSelf<UserCharacterParam>(all_use_character_list);
        var total = capacity - create_list.Count;
        if (total > 0 && all_use_character_list.Count > 0) {
          // Takes candidates from index picks_left - 1 downwards. With 3 new IDs and 10 others,
          // total is 5, so it takes indices 4, 3, 2, 1 and 0.
          for (int picks_left = (total <= all_use_character_list.Count ? total : all_use_character_list.Count); 0 < picks_left; picks_left--) {
            create_list.Add(all_use_character_list[picks_left - 1].character_id);
            all_use_character_list.Remove(all_use_character_list[picks_left - 1]);
            if (all_use_character_list.Count <= 0) {
              use_character_list_ = new List<int>(create_list);
              return SetUseCharacterList();
            }
            if(create_list.Count >= capacity) {
              use_character_list_ = new List<int>(create_list);
              return SetUseCharacterList();
            }
          }
        }
        // With eight or more new IDs, total is not above zero and the cache holds only the new
        // IDs.
        use_character_list_ = new List<int>(create_list);
      }
      return SetUseCharacterList();
    }
    private List<int> SetUseCharacterList() {
      var result_list = new List<int>();
      var count = 0;
      var capacity = 8;
      switch (GameSystem.instance.data_system.user_param.image_quality) {
        case ImageQuality.High:
          capacity = 8;
          break;
        case ImageQuality.Medium:
          capacity = 6;
          break;
        case ImageQuality.Low:
          capacity = 4;
          break;
      }
      // Keeps the first min(capacity, cached count) IDs, where capacity is 8, 6 or 4 by image
      // quality. Low quality with 7 cached gives the first 4, so new characters are kept before
      // the others.
      for (int i = (capacity <= use_character_list_.Count) ? capacity : use_character_list_.Count; i > count; count++) {
        result_list.Add(use_character_list_[count]);
      }
      return result_list;
    }
}

/*
 * Draws the player's status bar: name, rank, summed item counts, stamina and arena gauges with
 * refill timers, and an experience gauge. It also sends a button press to the Menu_Shop scene.
 * SetParam does the full refresh and stores the user. Update returns early until that has
 * happened, then redraws both timers and both gauges every frame from menu_system. SetParam,
 * SetStamina, SetArena and Update check each widget for null, so a prefab may leave any of them
 * out.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MenuStatusBar : MenuPrefabBase
{
    /// <summary>
    /// Set only by SetParam, and used by Update as the sign that the bar has been filled.
    /// </summary>
    UserParam user_;

    [UnityEngine.SerializeField] UILabel rank_text_;
    [UnityEngine.SerializeField] UILabel player_name_;
    [UnityEngine.SerializeField] UILabel jem_text_;
    [UnityEngine.SerializeField] UILabel friend_point_text_;
    [UnityEngine.SerializeField] UILabel medal_text_;
    [UnityEngine.SerializeField] UILabel exp_text_;
    [UnityEngine.SerializeField] UILabel stamina_text_;
    [UnityEngine.SerializeField] UILabel stamina_time_text_;
    [UnityEngine.SerializeField] UILabel arena_text_;
    [UnityEngine.SerializeField] UILabel arena_time_text_;
    [UnityEngine.SerializeField] UISprite stamina_gauge_;
    [UnityEngine.SerializeField] UISprite exp_gauge_;
    [UnityEngine.SerializeField] UISprite arena_gauge_;
    [UnityEngine.SerializeField] GameObject button_obj_;

    void OnSpawned()
    {
        SetParam(GameSystem.instance.data_system.user_param);
    }

    public void SetName(string name)
    {
        player_name_.text = name;
    }

    /// <summary>
    /// Writes "current / max" and a fill of current over max, e.g. 30 and 60 give "30 / 60" and
    /// 0.5; SetArena works the same way for arena points.
    /// </summary>
    public void SetStamina(int in_stamina, int in_max_stamina)
    {
        if (stamina_text_ != null)
        {
            stamina_text_.text = string.Format("{0:D1} / {1:D1}", in_stamina, in_max_stamina);
        }

        if (stamina_gauge_ != null)
        {
            stamina_gauge_.fillAmount = (float)in_stamina / (float)in_max_stamina;
        }
    }

    public void SetArena(int in_arena_point, int in_max_arena_point)
    {
        if (arena_text_ != null)
        {
            arena_text_.text = string.Format("{0:D1} / {1:D1}", in_arena_point, in_max_arena_point);
        }

        if (arena_gauge_ != null)
        {
            arena_gauge_.fillAmount = (float)in_arena_point / (float)in_max_arena_point;
        }
    }

    /// <summary>
    /// Name, rank and the two item-list counts come from the passed user, but jemcount reads the
    /// global user_param and the gauges read menu_system, so both must be loaded before this runs.
    /// </summary>
    public void SetParam(UserParam user)
    {
        GameSystem system = GameSystem.instance;
        user_ = user;

        if (player_name_ != null)
        {
            player_name_.text = user.user_name;
        }
        int jemcount = system.data_system.user_param.get_item_data(70100001).item_count +
            system.data_system.user_param.get_item_data(70100002).item_count;

        if (rank_text_ != null)
        {
            rank_text_.text = user.level.ToString();
        }

        if (jem_text_ != null)
        {
            // #,0 inserts group separators and keeps at least one digit, e.g. 12345 shows as
            // 12,345 where the culture groups with commas.
            jem_text_.text = string.Format("{0:#,0}", jemcount);
        }

        if (friend_point_text_ != null)
        {
            friend_point_text_.text = string.Format("{0:#,0}", user.item_list.Find(s_ => s_.id == 70600001).item_count);
        }

        if (medal_text_ != null)
        {
            medal_text_.text = string.Format("{0:#,0}", user.item_list.Find(s_ => s_.id == 70800001).item_count);
        }

        MenuSystem menu = GameSystem.instance.data_system.menu_system;
        SetStamina(menu.stamina, menu.max_stamina);
        SetArena(menu.arena_point, menu.max_arena_point);

        // Each timer label is visible only while its value is below the maximum; Update writes the
        // text either way.
        if (stamina_time_text_ != null)
        {
            if (menu.stamina < menu.max_stamina)
            {
                stamina_time_text_.gameObject.SetActive(true);
            }
            else
            {
                stamina_time_text_.gameObject.SetActive(false);
            }
        }

        if (arena_time_text_ != null)
        {
            if (menu.arena_point < menu.max_arena_point)
            {
                arena_time_text_.gameObject.SetActive(true);
            }
            else
            {
                arena_time_text_.gameObject.SetActive(false);
            }
        }

        if (exp_text_ == null || exp_gauge_ == null)
        {
            return;
        }

        DictionaryUserRank now_rank = system.data_system.dictionary_data_system.GetUserRankDictionary(user.level);
        DictionaryUserRank next_rank = null;

        // The next rank is looked up only below the top rank, so at the top next_rank stays null
        // and the branch below shows "--" with an empty gauge.
        if (user.level < system.data_system.dictionary_data_system.GetMaxUserRank())
        {
            next_rank = system.data_system.dictionary_data_system.GetUserRankDictionary((user.level + 1));
        }

        // An empty DictionaryUserRank keeps now_rank.exp readable when the lookup finds nothing.
        if (now_rank == null)
        {
            now_rank = new DictionaryUserRank();
        }

        if (next_rank == null)
        {
            exp_gauge_.fillAmount = 0;
            exp_text_.text = "--";
        }
        else if (exp_gauge_ != null)
        {
            float gauge_point = 0;

            // 次の経験値から現在の経験値を引いた値が必要経験値
            // 現在の経験値から今のランクの現在値を引いたものをゲージのパーセンテージとする
            if (user.level != 1)
            {
                // Progress within the current rank, e.g. thresholds 1000 and 1500 with user.exp
                // 1200 give 200 / 500 = 0.4, shown as "40%"; the int cast truncates, so 0.456
                // shows "45%".
                gauge_point = (float)(user.exp - now_rank.exp) / (float)(next_rank.exp - now_rank.exp);
            }
            else
            {
                // Level 1 counts from zero, e.g. 30 exp against a next-rank value of 100 gives
                // 0.3.
                gauge_point = (float)user.exp / (float)next_rank.exp;
            }

            exp_gauge_.fillAmount = gauge_point;
            exp_text_.text = string.Format("{0}%", (int)(gauge_point * 100));
        }
    }

    void Update()
    {
        if (user_ == null)
        {
            return;
        }

        MenuSystem menu = GameSystem.instance.data_system.menu_system;

        if (stamina_time_text_ != null)
        {
            // Seconds are split into two-digit minutes and seconds, e.g. 125 shows as "02:05".
            stamina_time_text_.text = string.Format("{0:00}:{1:00}", Math.Floor(menu.stamina_time / 60), Math.Floor(menu.stamina_time % 60));
        }

        if (arena_time_text_ != null)
        {
            arena_time_text_.text = string.Format("{0:00}:{1:00}", Math.Floor(menu.arena_point_time / 60), Math.Floor(menu.arena_point_time % 60));
        }

        SetStamina(menu.stamina, menu.max_stamina);
        SetArena(menu.arena_point, menu.max_arena_point);
    }

    public void SetButtonVisible(bool visible)
    {
        if (button_obj_ != null)
        {
            button_obj_.SetActive(visible);
        }
        else
        {
            Debug.LogWarning("This status doesn't have a button.");
        }
    }

    /// <summary>
    /// Only warns if the bar has no button. Otherwise it acts only outside Menu_Shop and once
    /// Fade.instance.is_end is true: it switches input off, chooses the Payment_Gem shop page and
    /// changes scene.
    /// </summary>
    public void PushGem()
    {
        if (button_obj_ == null)
        {
            Debug.LogWarning("This status doesn't have a button.");
            return;
        }

        // This flag is cleared before the scene and fade checks, so it is reset even when the
        // press goes no further.
        GameSystem.instance.data_system.menu_system.is_buck_comprehensive_menu_ = false;

        SceneCtrl.SceneInformation current_scene = GameSystem.instance.scene_ctrl.current_scene;
        if (current_scene.name_ != "Menu_Shop")
        {
            if (Fade.instance.is_end)
            {
                GameSystem.instance.button_system.state = ButtonState.Off;
                GameSystem.instance.data_system.menu_system.select_shop_manage_id_ = ManageShopIDs.Payment_Gem;

                // The first route is the inherited state_control_. In Home, the main state
                // controller of each root object carrying a HomeScene is used instead. Failing
                // both, EndFadeWait switches the scene by hand.
                if (state_control_ != null)
                {
                    state_control_.NextScene("Menu_Shop", 1, 2030);
                }
                else if (GameSystem.instance.scene_ctrl.current_scene.name_ == "Home")
                {
                    foreach (GameObject obj in Utility.RootObjectsOfScene)
                    {
                        HomeScene home_scene = obj.GetComponent<HomeScene>();
                        if (home_scene != null)
                        {
                            home_scene.home_instance.state_manager_.main_state_controller.NextScene("Menu_Shop", 1, 2030);
                        }
                    }
                }
                else
                {
                    StartCoroutine(EndFadeWait());
                }
            }
        }
    }

    /// <summary>
    /// Fades out and waits for the fade, starts the loading-tips overlay and waits until it plays,
    /// and only then ends the current scene main and loads Menu_Shop.
    /// </summary>
    private IEnumerator EndFadeWait()
    {
        GameSystem system = GameSystem.instance;
        Fade fade = system.fade;

        fade.fade_out(0);
        while (!fade.is_end)
        {
            yield return null;
        }

        LoadingTipsCtrl loading_tips_ctrl = system.loading_tips_ctrl;

        loading_tips_ctrl.play(Color.black, 2030, true);
        while (!loading_tips_ctrl.is_play)
        {
            yield return null;
        }

        MenuMainBase.current_scene_main.SceneEnd();
        system.scene_ctrl.setScene("Menu_Shop", false);
        yield break;
    }
}

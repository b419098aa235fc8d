/*
 * Gathers the memoria menu's fixed limits, shared confirmation text keys and sound calls.
 * MemoriaSettings holds limits such as the rarity from which material use needs confirmation, and
 * derives the maximum level from rarity. MemoriaSoundManager wraps GameSystem's sound controller.
 * Menu SE are loaded and cleared as one set, and common voices are loaded as a numbered batch
 * whose names are kept for release. PlayVoice chooses a voice from a costume's character id.
 */
using System.Collections;
using System.Collections.Generic;

namespace MenuMemoria
{
	/// <summary>
	/// 記憶強化の仕様に関する定義をまとめているクラス
	/// </summary>
	public class MemoriaSettings
	{
		/// <summary>
		/// スキルがレベルアップできる上限
		/// </summary>
		public const int k_max_skill_level		= 5;
		/// <summary>
		/// ラックの上限
		/// </summary>
		public const int k_max_rack				= 10;

        /// <summary>
        /// 記憶キャラの最高レア度
        /// </summary>
        public const int k_max_rarity           = 6;

		/// <summary>
		/// スキルが複数個つくときの上限
		/// </summary>
		public const int k_max_earnable_skill 	= 4;

		/// <summary>
		/// 警告を出す開始レア度
		/// </summary>
		public const int k_notifiy_rarity 		= 3;

		/// <summary>
		/// 育成演出中数を最大いくつにするか
		/// </summary>
		public const int k_max_levelup_unit = 10;

		/// <summary>
		/// 1つのレベルアップで必要になる素材の種類数の上限
		/// </summary>
		public const int k_max_kinds_of_cost = 4;

		/// <summary>
		/// 最大ラック数まで育成したときに消費する魔石のラック
		/// </summary>
		public const int k_rack_of_magicstone = 1;

        /// <summary>
        /// 記憶キャラの最大レベルを取得します
        /// </summary>
		/// <param name="symbol_rarity">記号のレア度</param>
		/// <returns>最大レベル</returns>
        public static int k_max_symbol_level(int symbol_rarity)
        {
            // The level cap grows linearly with rarity, e.g. rarity 6 (k_max_rarity) gives 6 × 5 =
            // 30, and rarity 1 gives 5.
            return symbol_rarity * k_max_skill_level;
        }

	}

    /// <summary>
    /// Key constants for agreement popups; header_material and agreement_high_rare hold the same
    /// strings MemoriaAwakeState passes as literals.
    /// </summary>
    public class MemoriaTextKeys
    {
        public class LostAgreement
        {
            public const string header_sell = "memoria_header_agreement_sell";
            public const string header_material = "memoria_header_agreement_material";
            public const string agreement_high_rare = "memoria_agreement_high_rare";
            public const string agreement_high_rack = "memoria_agreement_high_rack";
            public const string agreement_high_skill = "memoria_agreement_high_skill";
            public const string agreement_rack_overflow = "memoria_agreement_rack_overflow";
            public const string agreement_awaken = "memoria_agreement_awaken";
        }
    }

    public class MemoriaSoundManager
    {
        /// <summary>
        /// Fades in the menu BGM with looping and the given fade argument; MemoriaMain.Init calls
        /// this when the menu starts.
        /// </summary>
        public static void PlayBgm()
        {
            GameSystem.instance.sound_ctrl.FadeBGMIn(
                "bgm",
                "bgm/",
                "bgm_menu_0001", true, 15);
        }
        
        /// <summary>
        /// LoadSe and ReleaseSe act on the same sound_menu set; MemoriaMain.Init loads it and
        /// EndCallBack clears it.
        /// </summary>
        public static void LoadSe()
        {
            GameSystem.instance.sound_ctrl.SoundDataLoadList(
                "se/",
                "sound_menu",
                null);
        }

        public static void ReleaseSe()
        {
            GameSystem.instance.sound_ctrl.SoundDataClear(
                "sound_menu");
        }


        public static void PlaySeSelect()
        {
            GameSystem.instance.sound_ctrl.PlaySE("se_co_0001", false);
        }

        public static void PlaySeCancel()
        {
            GameSystem.instance.sound_ctrl.PlaySE("se_co_0003", false);
        }

        public static void PlaySeBeep()
        {
            GameSystem.instance.sound_ctrl.PlaySE("se_co_0005", false);
        }

        public static void PlaySeTraining()
        {
            GameSystem.instance.sound_ctrl.PlaySE("se_mm_0044", false);
        }
        public static void PlaySeEvolution()
        {
            GameSystem.instance.sound_ctrl.PlaySE("se_mm_0008", false);
        }
        /// <summary>
        /// Plays one SE at once and a second one 1.8 seconds later through the coroutine manager,
        /// so the caller does not wait for the second.
        /// </summary>
        public static void PlaySeArosal()
        {
            GameSystem.instance.sound_ctrl.PlaySE("se_mm_0032", false);
            // 連続再生
            GameSystem.instance.coroutine_manager.Run(PlaySeArosalCoroutine());
        }
        private static IEnumerator PlaySeArosalCoroutine()
        {
            yield return new UnityEngine.WaitForSeconds(1.8f);
            GameSystem.instance.sound_ctrl.PlaySE("se_mm_0033", false);
        }
        public static void PlaySeSkill()
        {
            GameSystem.instance.sound_ctrl.PlaySE("se_mm_0034", false);
        }
        public static void PlaySeEmblemSuccess()
        {
            GameSystem.instance.sound_ctrl.PlaySE("se_mm_0010", false);
        }
        public static void PlaySeEmblemFailure()
        {
            GameSystem.instance.sound_ctrl.PlaySE("se_mm_0011", false);
        }

        /// <summary>
        /// Records each voice suffix LoadVoice requested, so ReleaseVoice clears those names and
        /// then empties the list.
        /// </summary>
        private static List<string> voice_list_ = new List<string>();
        public static void LoadVoice()
        {
            for (int i = 0; i < 20; i++)
            {
                // Suffixes run from 0001 to 0020: i + 1 zero-padded to four digits.
                var indexCommon = string.Format("{0:D4}", 1 + i);
                GameSystem.instance.sound_ctrl.SoundDataLoadList(
                    "voice/common/",
                    "vo_common_" + indexCommon,
                    null);
                voice_list_.Add(indexCommon);
            }
        }

        public static void ReleaseVoice()
        {
            foreach (var indexCommon in voice_list_) {
                GameSystem.instance.sound_ctrl.SoundDataClear(
                    "vo_common_" + indexCommon);
            }
            voice_list_.Clear();
        }

        /// <summary>
        /// Builds a voice name from the last two digits of the costume's character_id_ and a
        /// five-digit voice_id. For example, character_id_ 1037 with voice_id 12 gives
        /// vo_common_0037_00012. Master ids whose dictionary kind is not 2, and characters whose id
        /// ends in 00, play the select SE instead.
        /// </summary>
        public static void PlayVoice(int master_id, int voice_id)
        {
            var index = 0;
            if (Seven.GetDictionaryKind(master_id) == 2) {
                var dictionary_data_system
                    = GameSystem.instance.data_system.dictionary_data_system;
                var master
                    = dictionary_data_system.GetCostumeDictionary(master_id);
                // IdToNumber
                index = master.character_id_ % 100; // 最後の2桁
            }
            if (index == 0) {
                PlaySeSelect();
                return;
            }
            var indexCommon = string.Format("{0:D4}", index);
            var index2 = string.Format("{0:D5}", voice_id);
            GameSystem.instance.sound_ctrl.PlayVoice(
                "vo_common_" + indexCommon + "_" + index2, false);
        }
    }
}

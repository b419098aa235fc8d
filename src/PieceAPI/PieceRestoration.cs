/*
 * Restores an item from a recipe id. On success, the returned items are added to the locally held
 * user data: type 2 goes into costume_list with new_flag set, type 3 goes into weapon_list, and
 * other types are skipped. When a costume belongs to a character the user does not own, a
 * character-list request is started. base.Success runs first, and the loop reads the inherited
 * response member.
 */
using UnityEngine;
using WebClient;
using WebClient.API.memoria;
using WebClient.Enum;
using WebClient.Struct;

namespace PieceAPI
{
    public class PieceRestoration : MenuAPIBase<WebClient.API.memoria.restorationMemoriaResponse, WebClient.API.memoria.restorationMemoriaAPI>
    {
        public PieceRestoration() { }

        public void Request(int restoration_id)   // レシピID
        {
            GameSystem.instance.request_check_intimacy = true;
            GameSystem.instance.request_get_all_inventory = true;
            GameSystem.instance.request_get_package_list = true;
            GameSystem.instance.request_get_user_data = true;

            Initialize();
            API_.Request(session_id, restoration_id);
        }

        protected override void Success(WebClient.API.memoria.restorationMemoriaResponse res)
        {
            // Runs before the local user data is synced.
            base.Success(res);

            // データを同期
            UserParam user_param = GameSystem.instance.data_system.user_param;
            foreach (WebClient.Struct.EquipData item_data in response.memoria_list)
            {
                UserEquipParam equip_param = new UserEquipParam(item_data);

                //アイテムタイプによってアイテムリストの登録位置が異なる (2:コスチューム, 3:武器)
                if (item_data.item_type == 2)
                {
                    equip_param.new_flag = true;
                    user_param.costume_list.Add(equip_param);

                    //所持していないキャラクターのコスチュームの場合、
                    //所有データの更新が必要
                    DictionaryDataSystem dictionary_data_system = GameSystem.instance.data_system.dictionary_data_system;

                    DictionaryCostume costume_data = dictionary_data_system.GetCostumeDictionary(item_data.master_id);

                    // List.Find yields null when no owned character has this costume's character
                    // id, and only then is the character list refetched.
                    if (user_param.character_param.Find(_s => _s.id == costume_data.character_id_) == null)         //characterを持っていないならば
                    {
                        // The request is started and not awaited here; the loop goes on to the
                        // next item straight away.
                        getAllCharacterListAPI api_ = new getAllCharacterListAPI();
                        api_.Request();  //キャラクターパラメータを更新
                    }

                }
                else if (item_data.item_type == 3)
                    GameSystem.instance.data_system.user_param.weapon_list.Add(equip_param);
            }
        }
    }
}

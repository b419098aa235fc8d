/*
 * A component that runs when it is spawned. It starts the loading indicator and fetches the
 * restoration list through a PieceGetRestorationList. It then fills PieceMain.recipe_list_ with
 * one PieceRecipeData per entry and moves to the "Success" state; a failure moves to "Failure"
 * instead. The loading indicator is ended from the on_end callback.
 */
using UnityEngine;

namespace PieceAPI
{
    public class PieceGetRecipeAPI : MenuPrefabBase
    {
        PieceGetRestorationList api_ = new PieceGetRestorationList();

        public PieceGetRecipeAPI()
        {

        }

        void OnSpawned()    //ComponentManager のメソッド呼び出しに合わせて記述
        {
            Loading loading = GameSystem.instance.loading;

            loading.play(); //Loading開始

            // The handlers are attached before Request is called, so they are in place when the
            // reply arrives.
            api_.on_succeeded += this.OnSuccess;
            api_.on_failed += delegate (WebClient.API.ErrorClass in_error) {
                NextState("Failure");
            };
            api_.on_end += delegate () {
                loading.end();  //Loading終了
            };

            api_.Request();
        }


        void OnSuccess(WebClient.API.memoria.getRestorationListResponse res)
        {
            //メインオブジェクト参照
            GameObject find_piece_main_object = GameObject.Find("PieceMain");
            PieceMain main = find_piece_main_object.GetComponent<PieceMain>();
            // Counts the entries, so the first recipe gets 0 and the second gets 1, which matches
            // each recipe's position in the response.
            int select_id = 0; //表示のためのid

            foreach (WebClient.Struct.RestorationData recipe_data in res.restoration_list)
            {
                PieceRecipeData in_recipe_data = new PieceRecipeData();
                in_recipe_data.recipe_id_ = recipe_data.restoration_id; //レシピのIDをセットする
                in_recipe_data.piece_id_ = recipe_data.use_item_id; // 素材のID　リストにつまる
                in_recipe_data.need_count = recipe_data.comp_val; //復元に必要な個数 レシピリストにつまる 
                in_recipe_data.exchange_item_id_ = recipe_data.change_item_id; //交換できるアイテムのID
                in_recipe_data.select_id_ = select_id;
                // Appends to recipe_list_ without clearing it.
                main.recipe_list_.Add(in_recipe_data);

                select_id += 1;
            }
            NextState("Success");
        }
    }
} //名前空間終端

/*
 * A component that runs when it is spawned. It finds PieceMain, starts the loading indicator, sets
 * the four GameSystem request_ flags, and sends a restoration request for
 * main_.recipe_data_.recipe_id_. On success it stores the returned memoria_list in
 * main_.Restoration_res_list and moves to "Success"; on failure it moves to "Failure".
 * PieceRestoration.Request sets the same flags again.
 */
using UnityEngine;

namespace PieceAPI
{
    public class PieceRestorationAPI : MenuPrefabBase
    {
        private PieceMain main_;
        private PieceRestoration api_ = new PieceRestoration();

        public PieceRestorationAPI()
        {

        }

        void OnSpawned()    //ComponentManager のメソッド呼び出しに合わせて記述
        {
            GameObject find_piece_main_object = GameObject.Find("PieceMain");
            // main_ has to be set here, because both the request's recipe id and OnSuccess read
            // it.
            main_ = find_piece_main_object.GetComponent<PieceMain>();

            Loading loading = GameSystem.instance.loading;

            loading.play(); //Loading開始

            GameSystem.instance.request_check_intimacy = true;
            GameSystem.instance.request_get_all_inventory = true;
            GameSystem.instance.request_get_package_list = true;
            GameSystem.instance.request_get_user_data = true;

            // Replaces the instance made by the field initializer, so handlers from an earlier
            // spawn are not carried over.
            api_ = new PieceRestoration();
            api_.on_succeeded += this.OnSuccess;
            api_.on_failed += delegate (WebClient.API.ErrorClass in_error) {
                NextState("Failure");
            };
            api_.on_end += delegate () {
                loading.end();  //Loading終了
            };

            api_.Request(this.main_.recipe_data_.recipe_id_);
        }

        private void OnSuccess(WebClient.API.memoria.restorationMemoriaResponse res)
        {
            main_.Restoration_res_list = res.memoria_list;

            NextState("Success");
        }
    }
} //名前空間終端

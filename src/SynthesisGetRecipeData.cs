/*
 * Copies every exchange recipe from the dictionary data into SynthesisMain's recipe list, then
 * advances to the "End" state. SynthesisMain is found by the object name "SynthesisMain", and
 * entries are appended to whatever the list already holds.
 */
using UnityEngine;

/// <summary>
/// getRecipeDataで取ってきたデータから、レシピを探し
/// 合成画面で使うデータを作る
/// </summary>
public class SynthesisGetRecipeData : MenuPrefabBase
{
    // Use this for initialization
    void Start () {

        var syn_main = GameObject.Find("SynthesisMain");
        var main= syn_main.GetComponent<SynthesisMain>();

        GameSystem game_sys = GameSystem.instance;
        var sys_data = game_sys.data_system;
        var dict_data = sys_data.dictionary_data_system;

        //レシピの件数を取得
        int max = dict_data.GetExchangerecipeDictionaryNum();

        // Walks indexes 0 to max - 1 of the exchange dictionary, adding one RecipeData per entry.
        for(int i = 0; i < max; ++i)
        {
            var recipe_data  = dict_data.GetExchangeDictionaryData(i);

            //合成に必要なレシピのデータを
            //SynthesisMainのレシピデータを保存するlistに保存
            RecipeData data = new RecipeData();
            data.recipe_id_ = recipe_data.recipe_id;
            data.material_id_ = recipe_data.material_id;
            data.material_num_ = recipe_data.material_num;
            data.result_id_ = recipe_data.result_id;
            data.result_num_ = recipe_data.result_num;
            main.recipe_data_.Add(data);
        }

        // Runs only after every recipe has been copied.
        NextState("End");

    }
}

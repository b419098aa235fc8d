/*
 * Spawns a menu header from the pooled "Menu" group. The name board goes to the top-left anchor,
 * and the home button and three status bars go to the top-right anchor. Each CreateBoard call
 * spawns a new set of five objects. Nothing here keeps references to them or despawns earlier
 * sets.
 */
using UnityEngine;

public class CreateNameBoard : MonoBehaviour {
    [SerializeField]
    private MenuNameBoard   name_board_;
    [SerializeField]
    private MenuHomeButton  home_button_;
    [SerializeField]
    private MenuStatusBar   stamina_;
    [SerializeField]
    private MenuStatusBar   battle_point_;
    [SerializeField]
    private MenuStatusBar   jem_;
    
    /// <summary>
    /// board_text and need_back_button are passed to the spawned board's SetNameBoard, and
    /// guidance_id is stored on that board afterwards.
    /// </summary>
    public void CreateBoard(string board_text, bool need_back_button, int guidance_id)
    {
        PoolSystem pool = GameSystem.instance.pool_system;
        Transform  obj;
        
        // Board Create.
        obj = pool.Spawn("Menu", name_board_.transform,
            MenuMainBase.current_scene_main.prefab_manager_.GetAnchor(Anchor.TopLeft));
        // Position and scale are reset after each spawn, so every pooled instance sits exactly on
        // its anchor whatever transform it had last time it was used.
        obj.localPosition = Vector3.zero;
        obj.localScale    = Vector3.one;
        MenuNameBoard name_board = obj.GetComponent<MenuNameBoard>();
        name_board.SetNameBoard(board_text, need_back_button);
        name_board.guidance_id = guidance_id;
        
        // Button Create.
        obj = pool.Spawn("Menu", home_button_.transform,
            MenuMainBase.current_scene_main.prefab_manager_.GetAnchor(Anchor.TopRight));
        obj.localPosition = Vector3.zero;
        obj.localScale    = Vector3.one;
        
        // Stamina Create.
        obj = pool.Spawn("Menu", stamina_.transform,
            MenuMainBase.current_scene_main.prefab_manager_.GetAnchor(Anchor.TopRight));
        // The three bars share one row 75 units below the top-right anchor. Counting left from the
        // anchor, stamina sits at -650, battle point at -450 and jem at -300.
        obj.localPosition = new Vector3(-650.0f, -75.0f, 0.0f);
        obj.localScale    = Vector3.one;
        
        // Battle Point Create.
        obj = pool.Spawn("Menu", battle_point_.transform,
            MenuMainBase.current_scene_main.prefab_manager_.GetAnchor(Anchor.TopRight));
        obj.localPosition = new Vector3(-450.0f, -75.0f, 0.0f);
        obj.localScale    = Vector3.one;
        
        // Jem Create.
        obj = pool.Spawn("Menu", jem_.transform,
            MenuMainBase.current_scene_main.prefab_manager_.GetAnchor(Anchor.TopRight));
        obj.localPosition = new Vector3(-300.0f, -75.0f, 0.0f);
        obj.localScale    = Vector3.one;
        
    }
}

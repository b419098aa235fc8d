/*
 * Damage UI base that exposes the battle's cameras and damage spawn pool, and pulls a world
 * position back inside a margin of the UI camera's view.
 */
using UnityEngine;

//-- Manager用
using PathologicalGames;

//-- System用

public class BattleDamageBase : BattleUIBase {
    //-- メンバー
    [SerializeField]
    private SpawnPool damage_pool_;

    //-- プロパティ
    public BattleMain main { get { return ui_control.battle_main; } }
    /// <summary>
    /// These properties go through ui_control.battle_main, so they work only once ui_control has
    /// been assigned.
    /// </summary>
    public MayaCamera maya_camera { get { return main.maya_camera; } }
    public Camera ui_camera { get { return main.ui_camera; } }
    public SpawnPool damage_pool { get { return damage_pool_; } }

    #region PublicMethod
    /// <summary>
        /// 描画するスプライトの座標が
        /// カメラに映っているかどうかを調べ
        /// 境界外だった場合カメラに映る範囲で
        /// 最大な座標を算出し返す
        /// 0.1f～0.9fの間に
        /// 描画座標が含まれているかを調べている
        /// 0.1f～0.9fで渡す場合は引数でビューポート指定しなくて良い
        /// </summary>
        /// <returns></returns>
        public Vector3 CheckOutScreenPosition ( Vector3 pos_num_sprite ,float inner_margin_min = 0.1f,float inner_margin_max = 0.9f) {
            Vector3 view_pos = ui_camera.WorldToViewportPoint( pos_num_sprite );

            // Only a position outside the margin takes the round trip through viewport space; a
            // position inside it is returned unchanged.
            if (view_pos.x < inner_margin_min || view_pos.x > inner_margin_max || view_pos.y < inner_margin_min || view_pos.y > inner_margin_max)
            {
                float reset_pos_x = view_pos.x;
                if (view_pos.x < inner_margin_min) {
                    reset_pos_x  = inner_margin_min;
                }
                if (view_pos.x > inner_margin_max) {
                    reset_pos_x = inner_margin_max;
                }

                float reset_pos_y = view_pos.y;
                if (view_pos.y < inner_margin_min) {
                    reset_pos_y = inner_margin_min;
                }
                if (view_pos.y > inner_margin_max) {
                    reset_pos_y = inner_margin_max;
                }
                // Example with the default margins: viewport (1.2, 0.5) becomes (0.9, 0.5). The
                // original depth z is kept, so the point stays at the same distance from the
                // camera.
                return ui_camera.ViewportToWorldPoint(new Vector3(reset_pos_x,reset_pos_y,view_pos.z));
            }

            return pos_num_sprite;
        }
    #endregion PublicMethod
}

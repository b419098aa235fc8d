/*
 * Restricts a battle command panel to one button. A negative slot re-enables every button and drag
 * scrolling, while slot 2, for example, leaves only the button with button_index 2 touchable and
 * locks scrolling for all of them.
 */
using UnityEngine;

namespace Tutorial
{
    public class TutorialBattleCommandController
        : MonoBehaviour
    {
        #region -* UTILITY *-
        public void ForceSelect( int target_slot )
        {
            foreach( var button in this.GetComponentsInChildren<CommandBattleButtonControl>() )
            {
                bool normal_judge = target_slot < 0 || button.button_index == target_slot;

                button.GetComponent<BoxCollider>().enabled = normal_judge;
                button.GetComponent<Common.UI.ButtonObj>().function_state = normal_judge;
                button.GetComponent<MenuDragScrollView>().enabled = target_slot < 0;
            }
        }
        #endregion
    }
}

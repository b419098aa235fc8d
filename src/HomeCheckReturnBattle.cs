/*
 * Picks the next home state from data_param.return_mission_: 1 goes to "Mission", 2 to "Speedrun",
 * and any other value to "Next". During the newbie tutorial the value is set to 0 and the state
 * goes to "Next".
 */
using UnityEngine;

public class HomeCheckReturnBattle : MenuPrefabBase {

	// Use this for initialization
	void Start () 
    {
        if(GameSystem.instance.tutorial_system.is_newbie_tutorial){
            GameSystem.instance.data_system.data_param.return_mission_ = 0;
            NextState("Next");
        }else{
            switch(GameSystem.instance.data_system.data_param.return_mission_)
            {
                case 1:
                    NextState("Mission");
                    break;
                case 2:
                    NextState("Speedrun");
                    break;
                default:
                    NextState("Next");
                    break;
            }
        }
	}
}

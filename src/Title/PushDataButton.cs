/*
 * A title-screen button that calls push_info.DataStore on GameSystem when the base Button accepts
 * a press. Unlike the other title buttons, it plays no click sound.
 */
using UnityEngine;
using Common.UI;

namespace Title
{
    public class PushDataButton : Button
    {
        public override void Awake()
        {
            base.Awake();
        }

        public override void Start()
        {
            base.Start();
        }

        public override void Update()
        {
            base.Update();
        }

        public override bool push()
        {
            Debug.Log("Title.PushDataButton.push");

            bool is_ret = base.push();
            if (is_ret)
            {
                GameSystem game_system = GameSystem.instance;
                game_system.push_info.DataStore();
            }

            return is_ret;
        }
    }
}

/*
 * A title-screen start button that only records an accepted press in is_push for other code to
 * poll; it plays no sound and changes no scene itself.
 */
using UnityEngine;
using Common.UI;

namespace Title
{
    public class StartButton : Button
    {
        /// <summary>
        /// Stays true after a press until other code resets it through the setter.
        /// </summary>
        bool is_push_ = false;
        public bool is_push
        {
            get { return is_push_; }
            set { is_push_ = value; }
        }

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
            bool is_ret = base.push();

            if (is_ret)
            {
                Debug.Log(this.GetType().ToString() + ".push");

                is_push_ = true;
            }

            return is_ret;
        }
    }
}

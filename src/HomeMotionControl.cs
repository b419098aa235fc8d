/*
 * Subclass of MotionControlBase whose Init runs the base Initialization with true.
 */
using UnityEngine;
public class HomeMotionControl : MotionControlBase
{
    public HomeMotionControl()
    {
    }

    //  --------------------------------------------------------
    // @brief   初期化 
    //  --------------------------------------------------------
    public void Init()
    {
        Initialization(true);
    }
}

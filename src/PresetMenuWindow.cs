/*
 * Menu select window that sets its window base depth to 10 on Start.
 */
using UnityEngine;

public class PresetMenuWindow : MenuSelectWindow
{
    [SerializeField]
    private MenuWindowBase window_base_;

	public PresetMenuWindow()
	{

	}
		public void Start(){
				window_base_.Depth(10);
		}
}

/*
 * Runs a script command that fades one figure's color from its current value to a target over a
 * given number of frames. commandCoroutine reads the figure index, frame count and RGBA target
 * from the command, waits on coroutine, then sets is_end true.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AdventureFigureColChangeCommand
{
	//==============================================================
	//  public
	//==============================================================
	public AdventureFigureColChangeCommand()
	{
	}
	
	public IEnumerator commandCoroutine( AdventureData.Command in_command, AdventureCtrl in_adventure_ctrl )
	{
		in_adventure_ctrl.adventure_command.is_end = false;
		
		
		int figure_id				= in_command.param_int_[ 0 ];
		int frame					= in_command.param_int_[ 1 ];
		Color end_col				= new Color( 
												in_command.param_float_[ 0 ],
												in_command.param_float_[ 1 ],
												in_command.param_float_[ 2 ],
												in_command.param_float_[ 3 ]
												);
		
		
		//	コルーチン
		yield return in_adventure_ctrl.StartCoroutine( coroutine( 
																in_adventure_ctrl,
																figure_id,
																frame,
																end_col ));
																
		in_adventure_ctrl.adventure_command.is_end = true;
		
		yield return null;
	}

	
	public IEnumerator coroutine( 
									AdventureCtrl in_adventure_ctrl, 
									int in_figure_id,
									int in_frame,
									Color in_end_col
									)
	{
		Color col = in_adventure_ctrl.figure_ctrl.figure_model_list[ in_figure_id ].getColor();
		
		// Per-frame step; e.g. alpha 0 to 1 over 4 frames gives 0.25 each frame, reaching 1 on the
		// fourth.
		Color move_col = ( in_end_col - col ) / ( float )in_frame;
		
		
		while( true )
		{
			in_frame--;
			
			// A frame count of 0 or less leaves the loop before any setColor, so the color stays
			// unchanged.
			if( in_frame < 0 )
			{
				break;
			}
			
			col += move_col;
			
			in_adventure_ctrl.figure_ctrl.figure_model_list[ in_figure_id ].setColor( col );
			
			yield return null;
		}
		
		
		yield return null;
	}
}

/*
 * Two adventure commands that animate the cameras over a frame count. The cross command steps
 * camera_viewport's rect width or height evenly toward a target and snaps to it at the end; the
 * shake command jitters the main camera, the sub camera or both around their starting positions
 * and then restores them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using static AdventureData;

public class AdventureCameraCrossCommand
{
	public IEnumerator commandCoroutine( Command in_command, AdventureCtrl in_adventure_ctrl )
	{
		in_adventure_ctrl.adventure_command.is_end = false;

		int type							= in_command.param_int_[ 0 ];
		int frame							= in_command.param_int_[ 1 ];
		float rate							= in_command.param_float_[ 0 ];

		yield return in_adventure_ctrl.StartCoroutine( coroutine( in_adventure_ctrl, type, frame, rate ) );

		in_adventure_ctrl.adventure_command.is_end = true;

		yield return null;
	}

	/// <summary>
	/// Types 0 and 1 drive width, 2 and 3 height; any other type leaves size at 0, never sets the
	/// rect and only waits in_frame frames.
	/// </summary>
	public IEnumerator coroutine( AdventureCtrl in_adventure_ctrl, int in_type, int in_frame, float in_rate )
	{
		float size			= 0.0f;

		switch( in_type )
		{
		case 0:
			size			= in_adventure_ctrl.camera_viewport.rect.width;

			break;
		case 1:
			size			= in_adventure_ctrl.camera_viewport.rect.width;

			break;
		case 2:
			size			= in_adventure_ctrl.camera_viewport.rect.height;

			break;
		case 3:
			size			= in_adventure_ctrl.camera_viewport.rect.height;

			break;
		}

		// Example: width 1.0 to 0.5 over 5 frames gives -0.1 per step, so 0.9 down to 0.5; with
		// in_frame 0 the step is not finite but unused, and the final switch applies in_rate.
		float move					= ( in_rate - size ) / in_frame;
		while( true )
		{
			-- in_frame;
			if( in_frame < 0 )
			{
				break;
			}

			size += move;

			switch( in_type )
			{
			case 0:
				// The rect is rebuilt at origin 0,0 with the other axis at 1.0, replacing any
				// earlier offset.
				in_adventure_ctrl.camera_viewport.rect = new Rect( 0.0f, 0.0f, size, 1.0f );

				break;
			case 1:
				in_adventure_ctrl.camera_viewport.rect = new Rect( 0.0f, 0.0f, size, 1.0f );

				break;
			case 2:
				in_adventure_ctrl.camera_viewport.rect = new Rect( 0.0f, 0.0f, 1.0f, size );

				break;
			case 3:
				in_adventure_ctrl.camera_viewport.rect = new Rect( 0.0f, 0.0f, 1.0f, size );

				break;
			}

			yield return null;
		}

		switch( in_type )
		{
		case 0:
			in_adventure_ctrl.camera_viewport.rect = new Rect( 0.0f, 0.0f, in_rate, 1.0f );

			break;
		case 1:
			in_adventure_ctrl.camera_viewport.rect = new Rect( 0.0f, 0.0f, in_rate, 1.0f );

			break;
		case 2:
			in_adventure_ctrl.camera_viewport.rect = new Rect( 0.0f, 0.0f, 1.0f, in_rate );

			break;
		case 3:
			in_adventure_ctrl.camera_viewport.rect = new Rect( 0.0f, 0.0f, 1.0f, in_rate );

			break;
		}
	}
}

public class AdventureCameraShakeCommand
{
	public IEnumerator commandCoroutine( Command in_command, AdventureCtrl in_adventure_ctrl )
	{
		in_adventure_ctrl.adventure_command.is_end = false;

		int type							= in_command.param_int_[ 0 ];
		int frame							= in_command.param_int_[ 1 ];
		Vector3 vec							= new Vector3( in_command.param_float_[ 0 ], in_command.param_float_[ 1 ], in_command.param_float_[ 2 ] );

		yield return in_adventure_ctrl.StartCoroutine( coroutine( in_adventure_ctrl, type, frame, vec ) );

		in_adventure_ctrl.adventure_command.is_end = true;

		yield return null;
	}

	/// <summary>
	/// Type 0 shakes the main camera, 1 the sub camera, 2 both; other values only wait. Offsets are
	/// drawn fresh from the saved positions each frame, so the shake never drifts.
	/// </summary>
	public IEnumerator coroutine( AdventureCtrl in_adventure_ctrl, int in_type, int in_frame, Vector3 in_vec )
	{
		GameObject camera_main		= in_adventure_ctrl.camera_main;
		GameObject camera_sub		= in_adventure_ctrl.camera_sub;

		Vector3 pos_main			= camera_main.transform.localPosition;
		Vector3 pos_sub				= camera_sub.transform.localPosition;

		while( true )
		{
			-- in_frame;

			if( in_frame < 0 )
			{
				break;
			}

			float ran_x				= Random.Range( -in_vec.x, in_vec.x );
			float ran_y				= Random.Range( -in_vec.y, in_vec.y );
			float ran_z				= Random.Range( -in_vec.z, in_vec.z );

			if( in_type == 0 || in_type == 2 )
			{
				camera_main.transform.localPosition = new Vector3( pos_main.x + ran_x, pos_main.y + ran_y, pos_main.z + ran_z );
			}
			if( in_type == 1 || in_type == 2 )
			{
				camera_sub.transform.localPosition = new Vector3( pos_sub.x + ran_x, pos_sub.y + ran_y, pos_sub.z + ran_z );
			}

			yield return null;
		}

		// Both cameras return to their saved positions whatever the type.
		camera_main.transform.localPosition = pos_main;
		camera_sub.transform.localPosition = pos_sub;
	}
}

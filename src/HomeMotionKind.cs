/// <summary>
/// A home character's motion, set per idle pattern in HomeCharacterStateData; its name is the animator state that
/// is played.
/// </summary>
public enum HomeMotionKind
{
	idle,		//!< 待機
}

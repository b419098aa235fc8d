using UnityEngine;

/// <summary>
/// インターフェースのコンテナの基底: holds the object set in the inspector, and checks what may be
/// set (InterfaceContainer&lt;T&gt; takes only a T).
/// </summary>
[System.Serializable]
public abstract class InterfaceContainerBase
{
	[SerializeField]
	protected MonoBehaviour holding_interface_;		//!< 実際のオブジェクト

	protected abstract bool Validate( Object asset );
	protected abstract Object GetValidComponent( Object asset );
}

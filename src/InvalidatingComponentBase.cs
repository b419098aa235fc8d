/*
 * Defers property updates to the next Update and batches them. InvalidateProperties swaps the
 * commitProperties delegate to InnerCommitProperties, which resets it to empty and then calls
 * CommitProperties. Several invalidations in one frame therefore commit once. An invalidation made
 * during CommitProperties schedules another commit for the next frame.
 */
using UnityEngine;

/// <summary>
/// 指定された更新処理にかかるランニングコストの軽減機構を提供します。
/// </summary>
public abstract class InvalidatingComponentBase : MonoBehaviour {
    System.Action commitProperties;

    /// <summary>
    /// <see cref="InvalidatingComponentBase"/>クラスの新しいインスタンスを
    /// 初期化します。
    /// </summary>
    protected InvalidatingComponentBase() {
        // Invalidating in the constructor guarantees a first commit on the first Update.
        this.InvalidateProperties();
    }

    /// <summary>
    /// 更新対象にするプロパティを初期化します。
    /// </summary>
    public void InvalidateProperties() {
        this.commitProperties = this.InnerCommitProperties;
    }

    /// <summary>
    /// 毎フレーム時に、更新対象にされたプロパティのみを更新します。
    /// </summary>
    protected virtual void Update() {
        this.commitProperties();
    }

    /// <summary>
    /// 現在のプロパティをデプロイします。
    /// </summary>
    protected abstract void CommitProperties();

    void InnerCommitProperties() {
        // Reset happens before the commit so that a subclass calling InvalidateProperties inside
        // CommitProperties is not overwritten.
        this.commitProperties = DelegateHelper.Empty;
        this.CommitProperties();
    }
}

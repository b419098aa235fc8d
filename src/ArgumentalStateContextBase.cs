/*
 * Runs a state machine as a MonoBehaviour whose states are nested StateBase subclasses, each
 * handed the concrete context as T_This. SetState only queues a change. After Awake, Start,
 * Update, LateUpdate and FixedUpdate, DoTransition exits the old state and starts the queued one.
 * Until Start runs, a new state gets OnAwake instead of OnEnter, and Start then calls OnEnter on
 * whichever state is current.
 */
using UnityEngine;


public abstract class ArgumentalStateContextBase<T_This> : MonoBehaviour
	where T_This : ArgumentalStateContextBase<T_This>
{
	public abstract class StateBase
	{
		protected StateBase() {}

		/// <summary>
		/// Set by the context before the state's first hook runs: by Awake for the first state and
		/// by SetState for later ones.
		/// </summary>
		public T_This owner { get; set; }

		public virtual void OnAwake(T_This context) {}
		public virtual void OnEnter(T_This context) {}
		public virtual void OnUpdate(T_This context) {}
		public virtual void OnFixedUpdate(T_This context) {}
		public virtual void OnExit(T_This context) {}
		public virtual void OnPause(T_This context) {}
		public virtual void OnResume(T_This context) {}
		public virtual void OnLateUpdate(T_This context) {}

		protected void SetState(StateBase next_state)
		{
			var context = owner as T_This;
			context.SetState(next_state);
		}

		protected GameSystem game_system { get { return GameSystem.instance; } }
	}

	[SerializeField] private string current_state_name_;
	[SerializeField] private string prev_state_name_;

	public string current_state_name { get { return current_state_name_; } }
	public string prev_state_name { get { return prev_state_name_; } }

	/// <summary>
	/// Compares only the simple type name, so namespace and enclosing type are ignored.
	/// </summary>
	public bool StateIs<T_State>() where T_State : StateBase { return typeof(T_State).Name == current_state_name_; }
	public bool PreviousStateIs<T_State>() where T_State : StateBase { return typeof(T_State).Name == prev_state_name_; }
	/// <summary>
	/// True only while a change is queued, from SetState until the next DoTransition.
	/// </summary>
	public bool NextStateIs<T_State>() where T_State : StateBase
	{
		if(next_state == null) return false;
		return typeof(T_State).Name == next_state.GetType().Name;
	}

	protected StateBase prev_state_;
	protected StateBase current_state_;
	private bool is_awake_ = true;

	protected StateBase prev_state
	{
		get { return prev_state_; }
		// A null value keeps the old name, so after DoTransition resets prev_state to null,
		// prev_state_name still holds the state just exited.
		private set
		{
			prev_state_ = value;
			if(prev_state_ != null)
				prev_state_name_ = value.GetType().Name;
		}
	}
	protected StateBase current_state
	{
		get { return current_state_; }
		private set
		{
			var name = value == null ? string.Empty : value.GetType().Name;
			current_state_ = value;
			current_state_name_ = name;
		}
	}
	protected StateBase next_state { get; private set; }

	/// <summary>
	/// Overwrites any change already queued, so the last call before DoTransition wins. The
	/// argument must not be null, as its owner is set here.
	/// </summary>
	protected void SetState(StateBase next_state) { this.next_state = next_state; next_state.owner = this_; }

	protected abstract StateBase CreateFirstState();

	private T_This this_;
	protected virtual void Awake()
	{
		this_ = this as T_This;
		current_state = CreateFirstState();
		current_state.owner = this_;
		current_state.OnAwake(this_);
		DoTransition();
	}
	protected virtual void Start()
	{
		is_awake_ = false;
		current_state.OnEnter(this_);
		DoTransition();
	}
	protected virtual void Update() { current_state.OnUpdate(this_); DoTransition(); }
	protected virtual void LateUpdate() { current_state.OnLateUpdate(this_); DoTransition(); }
	protected virtual void FixedUpdate() { current_state.OnFixedUpdate(this_); DoTransition(); }
	protected virtual void OnDestroy() { current_state.OnExit(this_); }
	protected virtual void OnPause() { current_state.OnPause(this_); }
	protected virtual void OnResume() { current_state.OnResume(this_); }

	// update の最後はもちろん、start/awake の最後でも呼ぶ事にする。
	// 最初の状態の start によって状態が遷移した場合の対応
	private void DoTransition()
	{
		if(next_state == null) return;

		current_state.OnExit(this_);
		prev_state = current_state;
		current_state = next_state;
		next_state = null;

		// awake 呼び出し中、又は OnExit 終了後の状態が急に変わっていた場合。
		if(is_awake_) current_state.OnAwake(this_);
		else
		{
			GameSystem.instance.tutorial_system.Call_OnCommunicationEnded(current_state_name_);
			current_state.OnEnter(this_);
		}
		prev_state = null;

		// Recursing handles a state that queues another change from its own OnAwake or OnEnter,
		// stopping once nothing is pending.
		DoTransition();
	}
}

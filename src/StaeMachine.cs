/*
 * Drives each home-room character through a generic finite state machine. A StateMachine holds one
 * current State, notifies its listeners, exits the old state, enters the new one, and runs the
 * current state's Execute on every Update. HomeCharacterControl is the per-character context, and
 * its nested state classes switch to one another through SetState<T>. Control flows from
 * initialization into a wait state, which picks talk, move, sit-down or another wait by a weighted
 * roll; adventure-event states return through an end state. States share data through context
 * fields such as the timeline event lists, the seated flag is_desc and the rotation flag that
 * coroutines poll. HomeRoomPositionManager maps integer grid cells to local positions and records
 * the current and previous facing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

#region State Machine
#region IStateMachineListener Interface
/// <summary>
/// Callback interface for observers of transitions. StateMachine.SetState calls it before the old
/// state is exited, so during the call sm.CurrentState is still the outgoing state.
/// </summary>
public interface IStateMachineListener<ContextType>
{
    /// <summary>
    /// Notifies that the specified state machine
    /// is about to transition to the specified state.
    /// </summary>
    void StateMachineOnTransition(StateMachine<ContextType> sm, State<ContextType> state);
}
#endregion //IStateMachineListener Interface

#region StateMachine Class
/// <summary>
/// "StateMachine" is a simple class for controlling game states such as Play, Pause, etc.
/// Only the "Current" state is updated.  There can only be one active state in the
/// machine at any one time, so the previous state is exited when the new state
/// becomes active.
/// </summary>
public class StateMachine<ContextType>
{
    #region SetState Member Function
    /// <summary>
    /// SetState function is used to set the new "Current" state in the state machine. 
    /// Once the new state is set, all state transitions are detected and processed by the
    /// specified handler.
    /// </summary>
    /// <param name="state">New "Current" state</param>
    public void SetState(State<ContextType>state)
    {        
        // A null target is ignored entirely: no listener is told and the current state stays
        // active.
        if (state != null)
        {
            // Instruct all Listeners that we are transitioning to
            // a new state...
            if (this.mListenerList != null)
            {
                // Listeners are notified in registration order, before any exit or enter hook
                // runs.
                for (int i = 0; this.mListenerList.Count > i; i++)
                {
                    IStateMachineListener<ContextType> iStateMachineListener = this.mListenerList[i];
                    iStateMachineListener.StateMachineOnTransition(this, state);
                }
            }
            // If we have a current state, exit it
            if (this.mCurrentState != null)
            {
                // The outgoing state's OnExit runs first, then its machine link is cleared, so a
                // later SetState call made through that state object does nothing.
                this.mCurrentState.TransitionOut();
                this.mCurrentState.mStateMachine = null;
            }
            // Update the current state with the passed state
            this.mCurrentState = state;
            // The new state becomes current and gets its machine link before TransitionIn, so its
            // OnEnter can already call SetState; such a nested call exits this new state and
            // replaces it before TransitionIn returns.
            this.mCurrentState.mStateMachine = this;
            // Execute the remaining start transition functionality
            this.mCurrentState.TransitionIn();
        }
    }
    #endregion //SetState Member Function

    #region RegisterListener Member Function
    /// <summary>
    /// RegisterListener maintains a collection of Listener objects via an
    /// IStateMachineListener interface.  Listeners can register for
    /// state machine events by calling this function.  "Listener" is the
    /// object that will listen for the state machine events.
    /// </summary>
    /// <param name="listener">Specified State Machine Listener Class</param>
    public void RegisterListener(IStateMachineListener<ContextType> listener)
    {
        // Null listeners are ignored, and a listener already in the list is not added twice, so
        // each one is notified once per transition.
        if (listener != null)
        {
            // The listener list must be formed
            if (this.mListenerList == null)
            {
                // The list is created lazily on the first registration.
                this.mListenerList = new List<IStateMachineListener<ContextType>>();
            }
            // The listener object must not be in the list already
            if (!this.mListenerList.Contains(listener))
            {
                this.mListenerList.Add(listener);
            }
        }
    }
    #endregion //RegisterListener Member Function

    #region UnregisterListener Member Function
    /// <summary>
    /// UnregisterListener notifies the State Machine not to update the 
    /// object pointed to by "Listener" if the attached event occurs..
    /// </summary>
    /// <param name="listener">Specified State Machine Listener Class</param>
    public void UnregisterListener(IStateMachineListener<ContextType> listener)
    {
        if (listener != null)
        {
            // Listener list must exist
            if (this.mListenerList != null)
            {
                // The listener object must be in the list
                if (this.mListenerList.Contains(listener))
                {
                    // Once the last listener leaves, the list drops back to null, which matches
                    // the lazy creation in RegisterListener and the null check in SetState.
                    this.mListenerList.Remove(listener);
                    if (this.mListenerList.Count == 0)
                    {
                        this.mListenerList = null;
                    }
                }
            }
        }
    }
    #endregion //UnregisterListener Member Function

    #region Update Member Function
    /// <summary>
    /// Update calls the Current state's Execute Function.
    /// This function should be called to update the state machine's status.
    /// </summary>
    /// <param name="ElapsedTime">Elapsed time in milliseconds</param>
    public void Update(UInt32 ElapsedTime)
    {
        // Until a first state is set, Update does nothing.
        if (this.mCurrentState != null)
        {
            // ElapsedTime is passed through unchanged; the state only runs OnUpdate if it is still
            // the machine's current state.
            this.mCurrentState.Execute(ElapsedTime);
        }
    }
    #endregion //Update Member Function

    /// <summary>
    /// Read-only view; the current state changes only through SetState.
    /// </summary>
    public State<ContextType> CurrentState { get { return this.mCurrentState; } }
    private State<ContextType> mCurrentState;

    #region Variables
    /// <summary>
    /// Null until the first listener registers, and null again after the last one leaves.
    /// </summary>
    private List<IStateMachineListener<ContextType>> mListenerList;
    #endregion //Variables
}
#endregion //StateMachine Class
#endregion //State Machine

#region State Class
/// <summary>
/// "State" is an object to manage the current state of its 
/// context.  The "State" is generally found in the state machine object 
/// that is in a specific context object. There can only be one active 
/// state in the machine at any one time, so the previous state is 
/// exited when the new state becomes active.
/// </summary>
public class State<ContextType>
{
    #region SetState Member Function
    /// <summary>
    /// The SetState function is used to set the new state in 
    /// the State Machine.
    /// </summary>
    /// <param name="state">New State</param>
    public void SetState(State<ContextType> state)
    {
        // Only a state that is attached to a machine can switch it; after TransitionOut detaches
        // the state, calls here are ignored.
        if (this.mStateMachine != null)
        {
            this.mStateMachine.SetState(state);
        }
    }
    #endregion //SetState Member Function

    #region TransitionIn Member Function
    /// <summary>
    /// TransitionIn should be called once when the new state is set.
    /// TransitionIn will call the OnEnter function of the derived class which is
    /// normally where start state tasks are instantiated.
    /// </summary>
    public void TransitionIn()
    {
        // OnEnter runs before the bookkeeping below, so inside OnEnter the flags and CurrentTime
        // still hold values from any earlier activation of this object.
        this.OnEnter(this.Owner);
        // After entry the clock restarts at zero, and the first Execute sees IsFirstRun as true.
        this.IsFirstRun = true;
        this.CurrentTime = 0;
        this.TransitionInOccurred = true;
        this.TransitionOutOccurred = false;
    }
    #endregion //TransitionIn Member Function

    #region Execute Member Function
    /// <summary>
    /// Execute calls the derived class' OnUpdate function while this state is the
    /// current state of its state machine.
    /// Execute also keeps track of a running clock for the state.
    /// </summary>
    /// <param name="ElapsedTime">Elapsed time in milliseconds</param>
    public void Execute(UInt32 ElapsedTime)
    {
        // Skips the update when another state has replaced this one. It needs mStateMachine to be
        // set, which SetState ensures for the current state.
        if ( this == this.mStateMachine.CurrentState )
        {
            this.OnUpdate(this.Owner);

            // The clock advances after OnUpdate, so the first OnUpdate sees CurrentTime 0; frames
            // of 16 and 17 ms give 33 after the second Execute. UInt32 milliseconds wrap after
            // about 49.7 days in one state.
            this.CurrentTime += (UInt32)ElapsedTime;
            this.IsFirstRun = false;
        }
    }
    #endregion //Execute Member Function

    #region TransitionOut Member Function
    /// <summary>
    /// TransitionOut should be called once when the new state is set.
    /// TransitionOut will call the OnExit function of the derived class which is
    /// normally where end state tasks are executed.
    /// </summary>
    public void TransitionOut()
    {
        // OnExit runs before the flags change, so during OnExit TransitionInOccurred is still
        // true.
        this.OnExit(this.Owner);
        this.TransitionInOccurred = false;
        this.TransitionOutOccurred = true;
    }
    #endregion //TransitionOut Member Function

    #region Constructor and Destructors
    /// <summary>
    /// Stores the owner given at construction. StateBase passes a default value, and
    /// StateContextBase.SetState later assigns the real owner through the internal setter.
    /// </summary>
    public State(ContextType parent)
    {
        this.Owner = parent;
    }
    #endregion //Constructor and Destructors

    #region Update, Enter and Exit Functions
    /// <summary>
    /// Hooks for derived states: OnEnter runs from TransitionIn, OnUpdate from Execute while the
    /// state is current, and OnExit from TransitionOut; each receives Owner as its context.
    /// </summary>
    public virtual void OnEnter(ContextType context)
    {}

    public virtual void OnUpdate(ContextType context)
    {}

    public virtual void OnExit(ContextType context)
    {}
    #endregion //Update, Enter and Exit Functions

    #region Variables
    /// <summary>
    /// The finite state machine object which holds this state.
    /// This member is used to "Set" a new state from within
    /// a state object.
    /// </summary>
    public StateMachine<ContextType> mStateMachine { get; set; }
    /// <summary>
    /// The internal setter lets StateContextBase attach the owner after parameterless construction.
    /// </summary>
    public ContextType Owner { get; internal set; }
    /// <summary>
    /// Milliseconds accumulated while this state was current, counted since its last TransitionIn.
    /// </summary>
    public UInt32 CurrentTime { get; private set; }
    public bool IsFirstRun { get; private set; }
    #endregion //Variables

    // transtion variables
    public bool TransitionInOccurred { get; private set; }
    /// <summary>
    /// TransitionOut sets this and TransitionIn clears it; after either call the two flags hold
    /// opposite values.
    /// </summary>
    public bool TransitionOutOccurred { get; private set; }
}
#endregion //State Class

#region StateBase
/// <summary>
/// Parameterless base for states, so they can be built with Activator.CreateInstance and given
/// their owner afterwards.
/// </summary>
public class StateBase<ContextType> : State<ContextType>
{
    public StateBase() : base(default(ContextType))
    {}

    /// <summary>
    /// Redeclares Owner as protected; it returns the same value as the base property.
    /// </summary>
    protected new ContextType Owner { get { return base.Owner; } }
}
#endregion //StateBase

/// <summary>
/// Per-character context for the home room. The second generic argument makes
/// HomeCharacterInitializationState the first state entered from Start.
/// </summary>
public class HomeCharacterControl : StateContextBase<HomeCharacterControl, HomeCharacterControl.HomeCharacterInitializationState> {
  public bool body_touched;
  /// <summary>
  /// One-shot gate for the event states: cleared when an event view starts, and set once the
  /// character has been revealed.
  /// </summary>
  public bool render_active_ = true;
  /// <summary>
  /// Seconds per rotation target change; it is also the rotate-phase duration in the move and
  /// sit-down states.
  /// </summary>
  public float rotation_time = 0.25f;
  private HomeCharacterArrangement character_arrangement_;
  /// <summary>
  /// Renderers toggled as a group to hide or show the model and to set its outline width.
  /// </summary>
  public List<Renderer> renderes = new List<Renderer>();
  public HomeCharacterControl.HomeRoomPositionManager position_manager;
  /// <summary>
  /// Height step: it scales the colliders by (100 + 5·height_)/100 and is passed along when chair
  /// anchors are looked up.
  /// </summary>
  public int height_;
  public int character_id;
  /// <summary>
  /// True while seated at a desk. Seated characters are skipped as talk partners, and they keep
  /// their loop motion when a wait state exits.
  /// </summary>
  public bool is_desc;
  /// <summary>
  /// Set by the event load coroutine once every load step and the voice are ready.
  /// </summary>
  public bool adv_load_;
  private HomeWaitProbabilityParam probability_param_;
  /// <summary>
  /// True only while in HomeCharacterWaitState; the talk state searches for neighbours that have it
  /// set.
  /// </summary>
  public bool is_wait;
  /// <summary>
  /// Set at the end of Initializ; the initialization state's coroutine polls it before it starts
  /// the wait cycle.
  /// </summary>
  private bool on_started_;
  private bool voice_load_;
  /// <summary>
  /// Icon ids shown by PlayEmotional, kept so that a wait state's OnExit can switch them off.
  /// </summary>
  private List<int> emotional_list = new List<int>();
  public MotionControl motion_ctrl;
  /// <summary>
  /// Target for angle-based head and eye looks: PlayLookAt rotates head_look_root_ and then aims at
  /// this anchor.
  /// </summary>
  [SerializeField]
  private Transform head_look_anchor_;
  [SerializeField]
  private Transform head_look_root_;
  /// <summary>
  /// Cached transform, assigned in the initialization state's OnEnter; members that move the model
  /// need that to have happened first.
  /// </summary>
  private Transform thisTransform;
  public CharacterResourcesManager character_resources_manager_;
  public ModelControl model_ctrl;
  private bool adv_state;
  private bool is_rotation;
  /// <summary>
  /// Per-timeline event lists. They are filled from one HomeCharacterStateData when a wait state
  /// enters and drained as the events fire.
  /// </summary>
  private List<HomeCharacterStateData.FacialData> facial_data = new List<HomeCharacterStateData.FacialData>();
  private List<HomeCharacterStateData.MotionData> motion_data = new List<HomeCharacterStateData.MotionData>();
  private List<HomeCharacterStateData.LookData> lookat_data = new List<HomeCharacterStateData.LookData>();
  private List<HomeCharacterStateData.EmotionalData> emotional_data = new List<HomeCharacterStateData.EmotionalData>();
  private List<HomeCharacterStateData.CheekData> cheek_data = new List<HomeCharacterStateData.CheekData>();
  [SerializeField]
  public HomeCharacterCollider[] colliders_;
  /// <summary>
  /// Partner set by SetListenerState; Rotation and its helpers turn toward it.
  /// </summary>
  private HomeCharacterControl talk_target_;

  public bool on_start {
    get {
      return this.on_started_;
    }
  }

  public HomeCharacterArrangement character_arrangement {
    set {
      this.character_arrangement_ = value;
    }
  }

  public bool AdvState {
    get {
      return this.adv_state;
    }
  }

  /// <summary>
  /// True from RotateControl until the RotWait coroutine finishes; the move, sit-down and talk
  /// states poll it.
  /// </summary>
  public bool is_Rotation {
    get {
      return this.is_rotation;
    }
  }

  /// <summary>
  /// Chair anchor for a chair column and row. Callers pass the cell x index halved, so cell x 3
  /// gives column 1.
  /// </summary>
  public Vector3 GetChairAnchorPosition(int x_pos, int y_pos) {
    return this.character_arrangement_.GetChairAnchorPosition(x_pos, y_pos, this.height_);
  }

  public bool IsPlay(string in_name) {
    return this.motion_ctrl.IsPlay(in_name);
  }

  /// <summary>
  /// Writes the _BaseOutline float through Renderer.material, which gives each renderer its own
  /// material instance. The states use 1 while an event is shown and 1.5 after it ends.
  /// </summary>
  public void SetOutLineSize(float size) {
    using (List<Renderer>.Enumerator enumerator = this.renderes.GetEnumerator()) {
      while (enumerator.MoveNext())
        enumerator.Current.material.SetFloat("_BaseOutline", size);
    }
  }

  /// <summary>
  /// Seats the character directly at the chair of its current cell with no walking. The end state
  /// uses it for a character that was seated before an event.
  /// </summary>
  private void SetSitDownLoopState() {
    Vector3 chairAnchorPosition = this.GetChairAnchorPosition(this.position_manager.GetPositionIndex[0] / 2, this.position_manager.GetPositionIndex[1]);
    this.character_arrangement_.ChairPull(this.position_manager.GetPositionIndex[0] / 2, this.position_manager.GetPositionIndex[1]);
    this.thisTransform.localPosition = chairAnchorPosition;
    // Euler y 180 matches GetAngle(front).
    this.thisTransform.localEulerAngles = Vector3.up * 180f;
    this.motion_ctrl.Play("classroom_loop");
    this.SetState<HomeCharacterControl.HomeCharacterSitDownWaitState>();
  }

  public void Play(string in_name, float in_fade) {
    this.motion_ctrl.AnimatorCrossFade(in_name, in_fade);
  }

  /// <summary>
  /// The speaker is stored first because the listener state's OnEnter calls Rotation, which reads
  /// talk_target_.
  /// </summary>
  public void SetListenerState(HomeCharacterControl speaker) {
    this.talk_target_ = speaker;
    this.SetState<HomeCharacterControl.HomeCharacterTalkListenerState>();
  }

  public void VoiceLoaded() {
    // The id is taken modulo 10000000 and formatted with at least four digits, so id 10000123
    // gives vo_home_0123; that sound data is cleared and the flag is set.
    string voice_name = "vo_home_" + (this.character_id % 10000000).ToString("D4");
    GameSystem.instance.sound_ctrl.SoundDataClear(voice_name);
    this.voice_load_ = true;
  }

  public bool VoiceLoad {
    get {
      return this.voice_load_;
    }
    set {
      this.voice_load_ = value;
    }
  }

  /// <summary>
  /// Uses thisTransform, which is assigned only when the initialization state enters from Start, so
  /// it must be called after that. It sets on_started_ last, which releases the initialization
  /// state into the wait cycle.
  /// </summary>
  public void Initializ(HomeWaitProbabilityParam probability_param) {
    this.probability_param_ = probability_param;
    HomeCharacterCollider[] characterColliderArray = this.colliders_;
    for (int index = 0; index < characterColliderArray.Length; ++index) {
      HomeCharacterCollider characterCollider = characterColliderArray[index];
      // For example, height_ 2 gives a scale of 1.1.
      characterCollider.SetHeight(((float) (100 + this.height_ * 5) / 100f));
      if (characterCollider.GetBody) {
        // The body collider is moved under the Chest bone with zero rotation and a 0.9 unit
        // downward offset, so it follows the torso.
        characterCollider.transform.SetParent(Utility.GetChildTrans(this.character_resources_manager_.body_tf, "Chest"));
        characterCollider.transform.localEulerAngles = Vector3.zero;
        characterCollider.transform.localPosition = Vector3.up * -0.9f;
      }
    }
    // Random.Range(int, int) excludes the maximum, so the initial facing is right, left or front
    // (1 to 3), never back.
    HomeCharacterControl.HomeRoomPositionManager.move move = (HomeCharacterControl.HomeRoomPositionManager.move) UnityEngine.Random.Range(1, 4);
    this.thisTransform.localEulerAngles = this.GetAngle(move);
    this.position_manager.to_move = move;
    this.on_started_ = true;
  }

  /// <summary>
  /// Yaw in degrees that faces from p1 to p2 on the XZ plane, in GetAngle's convention: a target
  /// along +x gives 90 (right), along -z gives 180 (front), and along +z gives 0 (back). 57.29578
  /// converts radians to degrees.
  /// </summary>
  public float GetAimAngle(Vector3 p1, Vector3 p2) {
    float dx = p2.x - p1.x;
    float dz = p2.z - p1.z;
    float yaw_rad = Mathf.Atan2(-dz, dx);
    return yaw_rad * 57.29578f + 90f;
  }

  public void AdvCharacterMouthTalk() {
    // Switches the mouth only when not already talking; the off and reset variants below act only
    // while talking.
    if (this.model_ctrl.is_talk)
      return;
    this.model_ctrl.SetFaceMoiton("399", 0, 0.0f);
  }

  public void AdvCharacterMouthTalkOff() {
    if (!this.model_ctrl.is_talk)
      return;
    // Restores the mouth to the id that model_ctrl reports as currently playing.
    this.model_ctrl.SetFaceMoiton(this.model_ctrl.PlayMouthId.ToString(), 0, 0.0f);
  }

  public void AdvCharacterMouthReset() {
    if (!this.model_ctrl.is_talk)
      return;
    // The last argument is 0.3 divided by the length of the current state on animator layer 2, so
    // a 1.5 s clip gives 0.2.
    this.model_ctrl.SetFaceMoiton("300", 0, 0.3f / this.character_resources_manager_.f_anim.GetCurrentAnimatorStateInfo(2).length);
  }

  /// <summary>
  /// Ends any loop animation, clears all icons, points head and eyes at the camera transform and
  /// resets the mouth.
  /// </summary>
  public void AdvCharacterReset() {
    this.motion_ctrl.PlayEndLoopAnimation();
    this.character_resources_manager_.SetCharaIconAllOff();
    this.character_resources_manager_.HeadLook(this.character_arrangement_.camera_transform_);
    this.character_resources_manager_.EyeLook(this.character_arrangement_.camera_transform_);
    this.AdvCharacterMouthReset();
  }

  /// <summary>
  /// Turns the cheek off and fades the three facial groups to the same base ids that FacialReset
  /// uses.
  /// </summary>
  public void CharacterFacialReset() {
    this.character_resources_manager_.SetFaceCheekPower(0.0f);
    this.model_ctrl.SetFaceMoiton("100", 0, 5f);
    this.model_ctrl.SetFaceMoiton("200", 0, 5f);
    this.model_ctrl.SetFaceMoiton("300", 0, 5f);
  }

  /// <summary>
  /// Marks adv_state and enters the introduction event state, which hides the model while the event
  /// loads.
  /// </summary>
  public void SetIntroduceState() {
    this.adv_state = true;
    this.motion_ctrl.AnimatorPlay("idle", true);
    this.SetState<HomeCharacterControl.HomeCharacterAdvIntroduceState>();
  }

  /// <summary>
  /// Both branches mark adv_state. With active true, the model is hidden, moved under the event
  /// anchor, faced front, and the home event loads. With false, only the base event state is
  /// entered: it hides the model and colliders and loads nothing.
  /// </summary>
  public void SetAdvState(bool active = true) {
    this.adv_state = true;
    if (active) {
      this.render_active_ = false;
      this.model_ctrl.StopPlayCoroutine();
      this.thisTransform.parent = this.character_arrangement_.adv_anchor_transform_;
      this.thisTransform.localPosition = Vector3.zero;
      this.thisTransform.localEulerAngles = Vector3.up * 180f;
      this.motion_ctrl.AnimatorPlay("idle", true);
      this.SetState<HomeCharacterControl.HomeCharacterAdvMainState>();
    }
    else
      this.SetState<HomeCharacterControl.HomeCharacterAdvState>();
  }

  /// <summary>
  /// Same as SetAdvState, but anchored at the login anchor and loading the login event.
  /// </summary>
  public void SetLogInState(bool active = true) {
    this.adv_state = true;
    if (active) {
      this.render_active_ = false;
      this.model_ctrl.StopPlayCoroutine();
      this.thisTransform.parent = this.character_arrangement_.login_anchor_transform_;
      this.thisTransform.localPosition = Vector3.zero;
      this.thisTransform.localEulerAngles = Vector3.up * 180f;
      this.motion_ctrl.AnimatorPlay("idle", true);
      this.SetState<HomeCharacterControl.HomeCharacterAdvLoginState>();
    }
    else
      this.SetState<HomeCharacterControl.HomeCharacterAdvState>();
  }

  /// <summary>
  /// Does nothing unless an event state was entered. Otherwise it returns the model to the room
  /// grid and starts the end state, which reveals the model after a delay.
  /// </summary>
  public void ExitAdvState() {
    if (!this.adv_state)
      return;
    bool reparented = false;
    if (this.thisTransform.parent != this.character_arrangement_.model_parent) {
      reparented = true;
      this.thisTransform.parent = this.character_arrangement_.model_parent;
    }
    // Position comes from the grid, with jitter on non-desk cells; only the yaw of the current
    // rotation is kept.
    this.thisTransform.localPosition = this.position_manager.GetPostion();
    this.thisTransform.localEulerAngles = new Vector3(0.0f, this.thisTransform.localEulerAngles.y, 0.0f);
    this.character_resources_manager_.HeadLook((Transform) null);
    this.character_resources_manager_.EyeLook((Transform) null);
    this.motion_ctrl.AnimatorPlay("idle", true);
    this.SetState<HomeCharacterControl.HomeCharacterAdvEndState>();
    // Spring bones are reset only when the model actually changed parent, and only after the state
    // switch.
    if (!reparented)
      return;
    this.character_resources_manager_.SpringBonePositionReset();
  }

  public bool ChangeDontUsePosition() {
    return this.character_arrangement_.ChangeDontUsePosition(this.position_manager);
  }

  /// <summary>
  /// Assigns to_move only when it changes, because the setter copies the old value into bf_move and
  /// RotWait measures the turn from bf_move. Skipping equal values keeps bf_move at the last
  /// different facing.
  /// </summary>
  public void RotateControl(HomeCharacterControl.HomeRoomPositionManager.move to_rot, float rot_time) {
    this.is_rotation = true;
    if (this.position_manager.to_move != to_rot)
      this.position_manager.to_move = to_rot;
    this.StartCoroutine(this.RotWait(this.GetAngle(to_rot), rot_time));
  }

  /// <summary>
  /// Overload with an explicit yaw, used to face a talk partner; to_move still records an axis
  /// direction.
  /// </summary>
  public void RotateControl(HomeCharacterControl.HomeRoomPositionManager.move to_rot, float angle, float rot_time) {
    this.is_rotation = true;
    if (this.position_manager.to_move != to_rot)
      this.position_manager.to_move = to_rot;
    this.StartCoroutine(this.RotWait(new Vector3(0.0f, angle, 0.0f), rot_time));
  }

  /// <summary>
  /// A partner with a smaller x index means a left turn, otherwise a right turn; the exact yaw
  /// comes from the two positions.
  /// </summary>
  private void RotHorizontal() {
    HomeCharacterControl.HomeRoomPositionManager.move to_rot = HomeCharacterControl.HomeRoomPositionManager.move.left;
    if (this.talk_target_.position_manager.GetPositionIndex[0] < this.position_manager.GetPositionIndex[0])
      to_rot = HomeCharacterControl.HomeRoomPositionManager.move.left;
    else
      to_rot = HomeCharacterControl.HomeRoomPositionManager.move.right;
    float aimAngle = this.GetAimAngle(this.thisTransform.position, this.talk_target_.thisTransform.position);
    this.RotateControl(to_rot, aimAngle, this.rotation_time);
  }

  /// <summary>
  /// A partner with a smaller row index means back, otherwise front.
  /// </summary>
  private void RotVertical() {
    HomeCharacterControl.HomeRoomPositionManager.move to_rot = HomeCharacterControl.HomeRoomPositionManager.move.left;
    if (this.talk_target_.position_manager.GetPositionIndex[1] < this.position_manager.GetPositionIndex[1])
      to_rot = HomeCharacterControl.HomeRoomPositionManager.move.back;
    else
      to_rot = HomeCharacterControl.HomeRoomPositionManager.move.front;
    float aimAngle = this.GetAimAngle(this.thisTransform.position, this.talk_target_.thisTransform.position);
    this.RotateControl(to_rot, aimAngle, this.rotation_time);
  }

  /// <summary>
  /// Decides whether turning toward talk_target_ is needed. If the headings differ by 175 to 185
  /// degrees and the partner sits in the next cell in this character's facing direction, the two
  /// already face each other, so only the rotation flag is cleared.
  /// </summary>
  public void Rotation() {
    int tolerance = 5;
    Vector3 localEulerAngles = this.talk_target_.thisTransform.localEulerAngles;
    // Floor of the difference of local yaws, made absolute. For example, 270 and 90 give 180, and
    // 92.4 minus 270 gives floor(-177.6) = -178, so 178.
    float heading_gap = (float) System.Math.Abs(System.Math.Floor((double) (localEulerAngles.y - this.thisTransform.localEulerAngles.y)));
    if (heading_gap >= 180 - tolerance && heading_gap <= 180 + tolerance) {
      // Subtracting one packs the direction into two bits: right 0, left 1, front 2, back 3. Bit 2
      // selects the z axis and bit 1 a negative step, so back (3) means z axis with step -1.
      int move_bits = (int) this.position_manager.to_move - 1;
      int z_axis = move_bits & 2;
      int negative = move_bits & 1;
      int step = 1;
      if (negative > 0)
        step *= -1;
      int[] own_index = this.position_manager.GetPositionIndex;
      int[] target_index = this.talk_target_.position_manager.GetPositionIndex;
      if (z_axis > 0) {
        if (own_index[0] == target_index[0] && own_index[1] + step == target_index[1]) {
          this.is_rotation = false;
          return;
        }
      }
      else if (own_index[0] + step == target_index[0] && own_index[1] == target_index[1]) {
        this.is_rotation = false;
        return;
      }
    }
    // In the same row the turn is along x; otherwise it is along z, even when x also differs.
    if (this.talk_target_.position_manager.GetPositionIndex[1] == this.position_manager.GetPositionIndex[1])
      this.RotHorizontal();
    else
      this.RotVertical();
  }

  /// <summary>
  /// Maps a direction to local yaw: right 90, left -90, front 180, back 0. The value non leaves
  /// zero.
  /// </summary>
  public Vector3 GetAngle(HomeCharacterControl.HomeRoomPositionManager.move to_move) {
    Vector3 angle = Vector3.zero;
    switch (to_move) {
      case HomeCharacterControl.HomeRoomPositionManager.move.right:
        angle.y = 90f;
        break;
      case HomeCharacterControl.HomeRoomPositionManager.move.left:
        angle.y = -90f;
        break;
      case HomeCharacterControl.HomeRoomPositionManager.move.front:
        angle.y = 180f;
        break;
      case HomeCharacterControl.HomeRoomPositionManager.move.back:
        angle.y = 0.0f;
        break;
    }
    return angle;
  }

  /// <summary>
  /// Plays 90 degree turn clips until the heading reaches rot.y, measuring from the facing before
  /// the last change. From back (0) to front (180), DeltaAngle is 180, giving two right turns: the
  /// first aims at 180 - 90 = 90 and the last at 180. A zero difference skips the loop.
  /// </summary>
  private IEnumerator RotWait(Vector3 rot, float rot_time) {
    float difference = Mathf.DeltaAngle(this.GetAngle(this.position_manager.bf_move).y, rot.y);
    bool right = difference > 0.0f;
    // Number of turns is the difference divided by 90, rounded up, so 30 degrees gives 1 and 100
    // gives 2.
    for (int rot_count = Mathf.CeilToInt(Mathf.Abs(difference) / 90f); rot_count > 0; --rot_count) {
      this.motion_ctrl.AnimatorCrossFade(!right ? "turn_L_90" : "turn_R_90", 0.01f);
      // Each turn clip gets 0.15 s before the rotation target is set.
      yield return new WaitForSeconds(0.15f);
      if (rot_count == 1)
        this.model_ctrl.SetCharaRotTarget(rot, this.rotation_time);
      else
        this.model_ctrl.SetCharaRotTarget(new Vector3(0.0f, rot.y - difference / 2f, 0.0f), this.rotation_time);
    }
    // After turning, the model blends into walk and clears is_rotation 0.15 s later, which
    // releases the states that poll it.
    this.motion_ctrl.AnimatorCrossFade("walk", 0.5f);
    yield return new WaitForSeconds(0.15f);
    this.is_rotation = false;
  }

  /// <summary>
  /// Keeps the model hidden for 0.75 s after an event, then shows it once and hands control back to
  /// the room cycle.
  /// </summary>
  public class HomeCharacterAdvEndState : StateBase<HomeCharacterControl> {
    private bool active;
    private float time;

    public HomeCharacterAdvEndState() {
      this.time = 0.75f;
    }

    public override void OnEnter(HomeCharacterControl context) {
      // Colliders and renderers are switched off at once, so the model is neither visible nor
      // collidable during the delay.
      foreach (HomeCharacterCollider component in context.colliders_)
        component.EnableCllider = false;
      using (List<Renderer>.Enumerator enumerator = context.renderes.GetEnumerator()) {
        while (enumerator.MoveNext())
          enumerator.Current.enabled = false;
      }
    }

    public override void OnUpdate(HomeCharacterControl context) {
      // active makes the reveal below run only once.
      if (this.active)
        return;
      // Counts down in seconds from Time.deltaTime, not from the machine's millisecond argument.
      this.time -= Time.deltaTime;
      if (this.time >= 0.0f)
        return;
      this.active = true;
      foreach (HomeCharacterCollider component in context.colliders_)
        component.EnableCllider = true;
      using (List<Renderer>.Enumerator enumerator = context.renderes.GetEnumerator()) {
        while (enumerator.MoveNext())
          enumerator.Current.enabled = true;
      }
      context.SetOutLineSize(1.5f);
      context.character_resources_manager_.HeadLook((Transform) null);
      context.character_resources_manager_.EyeLook((Transform) null);
      context.character_resources_manager_.SetShadarQuality(CharacterResourcesManager.ShadarQuality.kBase);
      // Clearing adv_state makes ExitAdvState do nothing until another event starts.
      context.adv_state = false;
      // A seated character goes straight back into the seated loop. Others restart from
      // initialization, which waits a random 0 to 2 s before entering the wait state.
      if (context.is_desc)
        context.SetSitDownLoopState();
      else
        context.SetState<HomeCharacterControl.HomeCharacterInitializationState>();
    }
  }

  /// <summary>
  /// Introduction event: hides the model, loads the event, then reveals the model facing the camera
  /// transform once loading finishes.
  /// </summary>
  public class HomeCharacterAdvIntroduceState : HomeCharacterControl.HomeCharacterAdvState {
    public override void OnEnter(HomeCharacterControl context) {
      base.OnEnter(context);
      context.render_active_ = false;
      context.StartCoroutine(this.load(context));
    }

    /// <summary>
    /// No voice list is loaded for this event, so CallBack is called at once to release the voice
    /// wait in load. The file uses character_id % 100 with three digits, so 10000123 gives
    /// introduce_event_023.
    /// </summary>
    protected override string GetFileName(int character_id) {
      this.CallBack();
      return "introduce_event_" + (character_id % 100).ToString("D3");
    }

    public override void OnUpdate(HomeCharacterControl context) {
      // render_active_ was cleared on entry, so the reveal below runs once, on the first update
      // after adv_load_ becomes true.
      if (context.render_active_ || !context.adv_load_)
        return;
      context.render_active_ = true;
      foreach (HomeCharacterCollider component in context.colliders_)
        component.EnableCllider = true;
      context.character_resources_manager_.HeadLook(context.character_arrangement_.camera_transform_);
      context.character_resources_manager_.EyeLook(context.character_arrangement_.camera_transform_);
      context.character_resources_manager_.SetShadarQuality(CharacterResourcesManager.ShadarQuality.kTalk);
      // Resets the local position to the parent's origin and the yaw to 180.
      context.thisTransform.localPosition = Vector3.zero;
      context.thisTransform.localEulerAngles = Vector3.up * 180f;
      context.character_resources_manager_.SpringBonePositionReset();
      using (List<Renderer>.Enumerator enumerator = context.renderes.GetEnumerator()) {
        while (enumerator.MoveNext())
          enumerator.Current.enabled = true;
      }
      context.SetOutLineSize(1f);
    }
  }

  /// <summary>
  /// Login bonus event. It relies on SetLogInState having cleared render_active_ before entry,
  /// since its OnEnter does not clear it.
  /// </summary>
  public class HomeCharacterAdvLoginState : HomeCharacterControl.HomeCharacterAdvState {
    public override void OnEnter(HomeCharacterControl context) {
      base.OnEnter(context);
      context.StartCoroutine(this.load(context));
    }

    protected override string GetFileName(int character_id) {
      // Loads the common voice list, whose completion callback sets the voice flag that load waits
      // for. For id 10000123 the names are vo_common_0123 and loginbonus_event_023.
      string voice_name = "vo_common_" + (character_id % 10000000).ToString("D4");
      GameSystem.instance.sound_ctrl.SoundDataLoadList("voice/common/", voice_name, new Action(this.CallBack));
      return "loginbonus_event_" + (character_id % 100).ToString("D3");
    }

    public override void OnUpdate(HomeCharacterControl context) {
      if (context.render_active_ || !context.adv_load_)
        return;
      context.render_active_ = true;
      foreach (HomeCharacterCollider component in context.colliders_)
        component.EnableCllider = true;
      context.character_resources_manager_.HeadLook(context.character_arrangement_.camera_transform_);
      context.character_resources_manager_.EyeLook(context.character_arrangement_.camera_transform_);
      context.character_resources_manager_.SetShadarQuality(CharacterResourcesManager.ShadarQuality.kTalk);
      context.thisTransform.localPosition = Vector3.zero;
      context.thisTransform.localEulerAngles = Vector3.up * 180f;
      using (List<Renderer>.Enumerator enumerator = context.renderes.GetEnumerator()) {
        while (enumerator.MoveNext())
          enumerator.Current.enabled = true;
      }
      context.SetOutLineSize(1f);
    }
  }

  /// <summary>
  /// Home event: the same load as the other event states, plus a minimum of 0.75 s before the
  /// reveal.
  /// </summary>
  public class HomeCharacterAdvMainState : HomeCharacterControl.HomeCharacterAdvState {
    private float time;

    public HomeCharacterAdvMainState() {
      this.time = 0.75f;
    }

    public override void OnEnter(HomeCharacterControl context) {
      base.OnEnter(context);
      context.render_active_ = false;
      context.StartCoroutine(this.load(context));
    }

    protected override string GetFileName(int character_id) {
      string voice_name = "vo_home_" + (character_id % 10000000).ToString("D4");
      GameSystem.instance.sound_ctrl.SoundDataLoadList("voice/home/", voice_name, new Action(this.CallBack));
      // The name uses character_id % 10000000 with at least three digits, plus a suffix from the
      // intimacy rank of the character's feeling points: 35 or more gives _c, 15 to 34 gives _b,
      // lower gives _a. For example, id 10000123 at rank 20 gives home_event_123_b.
      string file_name = "home_event_" + (character_id % 10000000).ToString("D3");
      string suffix = "_a";
      int feelingPoint = GameSystem.instance.data_system.user_param.get_character_data(character_id).feeling_point;
      int intimacyRank = GameSystem.instance.data_system.dictionary_data_system.IntimacyRank.GetIntimacyRank(feelingPoint);
      if (intimacyRank >= 35)
        suffix = "_c";
      else if (intimacyRank >= 15)
        suffix = "_b";
      return file_name + suffix;
    }

    public override void OnUpdate(HomeCharacterControl context) {
      if (context.render_active_)
        return;
      this.time -= Time.deltaTime;
      // Both the 0.75 s delay and the load must be done; the delay keeps counting down while
      // loading runs.
      if (this.time >= 0.0f || !context.adv_load_)
        return;
      context.render_active_ = true;
      foreach (HomeCharacterCollider component in context.colliders_)
        component.EnableCllider = true;
      context.character_resources_manager_.HeadLook(context.character_arrangement_.camera_transform_);
      context.character_resources_manager_.EyeLook(context.character_arrangement_.camera_transform_);
      context.character_resources_manager_.SetShadarQuality(CharacterResourcesManager.ShadarQuality.kTalk);
      context.thisTransform.localPosition = Vector3.zero;
      context.thisTransform.localEulerAngles = Vector3.up * 180f;
      using (List<Renderer>.Enumerator enumerator = context.renderes.GetEnumerator()) {
        while (enumerator.MoveNext())
          enumerator.Current.enabled = true;
      }
      context.SetOutLineSize(1f);
      context.character_resources_manager_.SpringBonePositionReset();
    }
  }

  /// <summary>
  /// Base for the event states. Entry hides the model and colliders and clears adv_load_;
  /// subclasses start the load pipeline from their OnEnter.
  /// </summary>
  public class HomeCharacterAdvState : StateBase<HomeCharacterControl> {
    private bool voice_load_;

    public override void OnEnter(HomeCharacterControl context) {
      context.adv_load_ = false;
      using (List<Renderer>.Enumerator enumerator = context.renderes.GetEnumerator()) {
        while (enumerator.MoveNext())
          enumerator.Current.enabled = false;
      }
      foreach (HomeCharacterCollider component in context.colliders_)
        component.EnableCllider = false;
    }

    /// <summary>
    /// Subclasses return the event script name and must make CallBack run, either directly or
    /// through a loader callback, or load never finishes.
    /// </summary>
    protected virtual string GetFileName(int character_id) {
      return string.Empty;
    }

    protected void CallBack() {
      this.voice_load_ = true;
    }

    /// <summary>
    /// Runs the event steps in a fixed order, polling each step's completion flag once per frame:
    /// reset, lua_load with the name from GetFileName, make, download, end, load. It then waits for
    /// the voice flag and sets adv_load_. GetFileName runs only after reset completes, so voice
    /// loading started there overlaps the remaining steps.
    /// </summary>
    protected IEnumerator load(HomeCharacterControl context) {
      HomeMain home_main = context.character_arrangement_.home_main;
      AdventureCtrl adv_ctrl = home_main.adventure_main.adv_ctrl;
      // The message UI is initialized only once; its menu, skip and log buttons are then hidden.
      if (!adv_ctrl.message_ctrl.is_init)
        adv_ctrl.message_ctrl.init(0, "UIMain", 1, true);
      adv_ctrl.message_ctrl.message_obj.button_obj.state = ButtonState.Popup;
      adv_ctrl.message_ctrl.menu_button.gameObject.SetActive(false);
      adv_ctrl.message_ctrl.message_button_skip.gameObject.SetActive(false);
      adv_ctrl.message_ctrl.message_button_log.gameObject.SetActive(false);
      // Hands this character's model control to the home scene controller before the event script
      // is loaded.
      home_main.adventure_main.home_scene_ctrl.model_ctrl_ = context.model_ctrl;
      HomeEventCtrl home_event_ctrl = home_main.adventure_main.home_event_ctrl;
      home_event_ctrl.reset();
      while (!home_event_ctrl.is_reset)
        yield return null;
      string load_lua_file = this.GetFileName(context.character_id);
      home_event_ctrl.lua_load(load_lua_file);
      while (!home_event_ctrl.is_lua_load)
        yield return null;
      home_event_ctrl.make();
      while (!home_event_ctrl.is_make)
        yield return null;
      home_event_ctrl.download();
      while (!home_event_ctrl.is_download)
        yield return null;
      home_event_ctrl.end();
      while (!home_event_ctrl.is_end)
        yield return null;
      home_event_ctrl.load();
      while (!home_event_ctrl.is_load)
        yield return null;
      while (!this.voice_load_)
        yield return null;
      context.adv_load_ = true;
    }
  }

  /// <summary>
  /// First state entered from Start: it caches the transform, waits for Initializ, and after a
  /// random delay enters the wait state.
  /// </summary>
  public class HomeCharacterInitializationState : StateBase<HomeCharacterControl> {
    private IEnumerator start_col;

    public override void OnEnter(HomeCharacterControl context) {
      context.thisTransform = context.transform;
      context.StartCoroutine(this.wait(context));
    }

    private IEnumerator wait(HomeCharacterControl context) {
      while (!context.on_start)
        yield return null;
      // The delay coroutine is kept so that OnExit can stop it.
      this.start_col = this.start_waite(context);
      context.StartCoroutine(this.start_col);
    }

    private IEnumerator start_waite(HomeCharacterControl context) {
      // A random delay of 0 to 2 s spreads out the characters' first waits.
      yield return new WaitForSeconds(UnityEngine.Random.Range(0.0f, 2f));
      this.Owner.SetState<HomeCharacterControl.HomeCharacterWaitState>();
    }

    /// <summary>
    /// Stops the pending delay, if one has started, so it cannot switch state after another state
    /// has taken over.
    /// </summary>
    public override void OnExit(HomeCharacterControl context) {
      if (this.start_col == null)
        return;
      this.Owner.StopCoroutine(this.start_col);
      this.start_col = null;
    }
  }

  /// <summary>
  /// Walks to a new cell, rotating first when the direction changes, and may take one more cell
  /// before returning to the wait state.
  /// </summary>
  public class HomeCharacterMoveState : StateBase<HomeCharacterControl> {
    private HomeCharacterControl.HomeCharacterMoveState.State current_state;
    private float wait_time;
    private int move_count;

    public override void OnEnter(HomeCharacterControl context) {
      context.position_manager.previous_move_ = HomeCharacterControl.HomeRoomPositionManager.previous_move.Non;
      // Direction before the cell change, used to detect whether ChangeDontUsePosition changed the
      // facing.
      HomeCharacterControl.HomeRoomPositionManager.move toMove = context.position_manager.to_move;
      this.move_count = 0;
      // A false result sends the character straight back to waiting.
      if (context.ChangeDontUsePosition()) {
        ++this.move_count;
        if (context.position_manager.to_move != toMove) {
          this.wait_time = context.rotation_time;
          context.RotateControl(context.position_manager.to_move, this.wait_time);
          this.current_state = HomeCharacterControl.HomeCharacterMoveState.State.rot;
        } else {
          context.motion_ctrl.AnimatorCrossFade("walk", 0.1f);
          // Walk duration is the grid distance from the previous cell to the current one times
          // move_time, so 2 cells at 0.75 give 1.5 s; the same value times the position tween.
          this.wait_time = context.position_manager.GetNextMoveTime();
          context.model_ctrl.SetCharaPosTarget(context.position_manager.GetPostion(), this.wait_time, 0.0f);
          this.current_state = HomeCharacterControl.HomeCharacterMoveState.State.move;
        }
      } else
        this.Owner.SetState<HomeCharacterControl.HomeCharacterWaitState>();
    }

    public override void OnUpdate(HomeCharacterControl context) {
      // One countdown serves both phases; the rotate phase ignores it and waits for is_Rotation
      // instead.
      this.wait_time -= Time.deltaTime;
      switch (this.current_state) {
        case HomeCharacterControl.HomeCharacterMoveState.State.move:
          if (this.wait_time >= 0.0f)
            break;
          // Random.Range(0, 2) yields 0 or 1, so after an arrival another cell is tried half the
          // time, and only while fewer than two cells have been taken in this state.
          if (this.move_count < 2 && UnityEngine.Random.Range(0, 2) > 0) {
            if (context.ChangeDontUsePosition()) {
              ++this.move_count;
              this.wait_time = context.rotation_time;
              // A chained move always enters the rotate phase; with no direction change, RotWait
              // only blends to walk and waits 0.15 s.
              context.RotateControl(context.position_manager.to_move, this.wait_time);
              this.current_state = HomeCharacterControl.HomeCharacterMoveState.State.rot;
              break;
            }
            this.NextState();
            break;
          }
          this.NextState();
          break;
        case HomeCharacterControl.HomeCharacterMoveState.State.rot:
          // Once the turn coroutine finishes, the walk to the current cell starts.
          if (context.is_Rotation)
            break;
          this.wait_time = context.position_manager.GetNextMoveTime();
          context.model_ctrl.SetCharaPosTarget(context.position_manager.GetPostion(), this.wait_time, 0.0f);
          this.current_state = HomeCharacterControl.HomeCharacterMoveState.State.move;
          break;
      }
    }

    /// <summary>
    /// Blends to idle before the switch, so the wait state starts from idle.
    /// </summary>
    private void NextState() {
      this.Owner.motion_ctrl.AnimatorCrossFade("idle", 0.1f);
      this.Owner.SetState<HomeCharacterControl.HomeCharacterWaitState>();
    }

    private enum State {
      rot = 0,
      move = 1,
      wait = 2,
    }
  }

  /// <summary>
  /// Stands up from the chair if the cell at x + 1 is free; otherwise the character stays seated
  /// for another seated wait.
  /// </summary>
  public class HomeCharacterSitDownEndState : StateBase<HomeCharacterControl> {
    private int[] left_pos;
    private IEnumerator stand_up_;

    public override void OnEnter(HomeCharacterControl context) {
      this.left_pos = new int[2]{ this.Owner.position_manager.GetPositionIndex[0], this.Owner.position_manager.GetPositionIndex[1] };
      // The stand-up cell is one x index higher.
      ++this.left_pos[0];
      if (!context.character_arrangement_.GetPositionUsed(this.left_pos)) {
        context.is_desc = false;
        // The chair column is the cell x halved, so x 2 or x 3 gives column 1.
        this.Owner.character_arrangement_.ChairPush(this.Owner.position_manager.GetPositionIndex[0] / 2, this.Owner.position_manager.GetPositionIndex[1], false);
        this.Owner.character_arrangement_.SetDontUsePosition(this.Owner.position_manager, this.left_pos);
        Vector3 localPosition = context.thisTransform.localPosition;
        localPosition.y = 0.0f;
        // Lowers the model to floor height over 0.5 s while the stand-up clip plays.
        this.Owner.model_ctrl.SetCharaPosTarget(localPosition, 0.5f, 0.0f, false);
        context.motion_ctrl.AnimatorCrossFade("classroom_ed", 0.5f);
        this.stand_up_ = this.StandUpWait(context);
        context.StartCoroutine(this.stand_up_);
      } else
        context.SetState<HomeCharacterControl.HomeCharacterSitDownWaitState>();
    }

    /// <summary>
    /// Stops the idle poll if the state is left before standing up has finished.
    /// </summary>
    public override void OnExit(HomeCharacterControl context) {
      if (this.stand_up_ == null)
        return;
      context.StopCoroutine(this.stand_up_);
    }

    private IEnumerator StandUpWait(HomeCharacterControl context) {
      // Checks each frame until animator layer 0 is in the idle state, then records idle as the
      // previous play state.
      while (!context.motion_ctrl.animator.GetCurrentAnimatorStateInfo(0).IsName("idle"))
        yield return null;
      context.motion_ctrl.pre_play_state_name = "idle";
      context.SetState<HomeCharacterControl.HomeCharacterWaitState>();
    }
  }

  /// <summary>
  /// Sits at the desk on the x - 1 side: reserves that cell, walks to the chair anchor, turns to
  /// the front, plays the sit clip and waits for the seated loop.
  /// </summary>
  public class HomeCharacterSitDownStartState : StateBase<HomeCharacterControl> {
    private int[] right_pos;
    private IEnumerator col;

    public override void OnEnter(HomeCharacterControl context) {
      this.right_pos = new int[2]{ this.Owner.position_manager.GetPositionIndex[0], this.Owner.position_manager.GetPositionIndex[1] };
      --this.right_pos[0];
      // If the x - 1 cell is already used, the character goes back to waiting.
      if (!context.character_arrangement_.GetPositionUsed(this.right_pos)) {
        context.character_arrangement_.SetDontUsePosition(this.Owner.position_manager, this.right_pos);
        context.motion_ctrl.AnimatorCrossFade("walk", 0.1f);
        this.col = this.RotateWait(context, context.rotation_time);
        context.StartCoroutine(this.col);
      } else
        this.Owner.SetState<HomeCharacterControl.HomeCharacterWaitState>();
    }

    public override void OnExit(HomeCharacterControl context) {
      if (this.col == null)
        return;
      context.StopCoroutine(this.col);
    }

    private IEnumerator RotateWait(HomeCharacterControl context, float wait_time) {
      // The chair column comes from the current x halved. At x 3 the reserved cell is x 2, and
      // both give column 1. The anchor height is saved so the walk happens at floor level.
      Vector3 chairAnchorPosition = context.GetChairAnchorPosition(context.position_manager.GetPositionIndex[0] / 2, this.right_pos[1]);
      float y = chairAnchorPosition.y;
      chairAnchorPosition.y = 0.0f;
      // Walks only when more than 0.05 units away on the floor plane. Setting to_move to left
      // makes the following turn be measured from left.
      if (Vector3.Distance(chairAnchorPosition, context.transform.localPosition) > 0.05f) {
        context.position_manager.to_move = HomeCharacterControl.HomeRoomPositionManager.move.left;
        context.model_ctrl.SetCharaPosTarget(chairAnchorPosition, 0.8f, 0.0f);
        yield return new WaitForSeconds(0.8f);
      }
      // Turns to face front, then waits for RotWait to clear is_rotation.
      context.RotateControl(HomeCharacterControl.HomeRoomPositionManager.move.front, wait_time);
      while (context.is_rotation)
        yield return null;
      yield return new WaitForSeconds(0.4f);
      chairAnchorPosition.y = y;
      // is_desc is set before the sit clip, so from here on the character no longer counts as a
      // talk partner.
      context.is_desc = true;
      context.motion_ctrl.AnimatorCrossFade("classroom_st", 0.1f);
      context.character_arrangement_.ChairPush(this.Owner.position_manager.GetPositionIndex[0] / 2, this.right_pos[1], true);
      yield return new WaitForSeconds(1f);
      // After 1 s the model rises to the anchor's saved height over 0.5 s.
      context.model_ctrl.SetCharaPosTarget(chairAnchorPosition, 0.5f, 0.0f, false);
      // The seated wait begins only once animator layer 0 is in classroom_loop.
      while (!context.motion_ctrl.animator.GetCurrentAnimatorStateInfo(0).IsName("classroom_loop"))
        yield return null;
      context.SetState<HomeCharacterControl.HomeCharacterSitDownWaitState>();
    }
  }

  /// <summary>
  /// Seated timeline of 16 to 25 s, using the SitDown probability entry; motion events are dropped
  /// so the seated loop keeps playing.
  /// </summary>
  public class HomeCharacterSitDownWaitState : HomeCharacterControl.HomeCharacterWaitStateBase {
    public override void OnEnter(HomeCharacterControl context) {
      // state_ and the random window must be set before base.OnEnter, which reads them.
      this.state_ = HomeWaitProbabilityParam.HomeState.SitDown;
      context.is_desc = true;
      this.random_start_time = 16f;
      this.random_end_time = 25f;
      base.OnEnter(context);
    }

    /// <summary>
    /// Discards motion events on each update instead of playing them.
    /// </summary>
    protected override void PlayMotion(float delta_time) {
      this.Owner.motion_data.Clear();
    }

    /// <summary>
    /// Overrides the base without calling MotionReset, so the seated loop is not ended here.
    /// </summary>
    protected override void OnNextState() {
      this.FacialReset();
      if (UnityEngine.Random.Range(0, 1) == 1)
        this.Owner.SetState<HomeCharacterControl.HomeCharacterSitDownWaitState>();
      else
        this.Owner.SetState<HomeCharacterControl.HomeCharacterSitDownEndState>();
    }
  }

  /// <summary>
  /// Turns toward the speaker, waits for the turn and a short idle, then runs the Reply timeline
  /// until it returns to waiting.
  /// </summary>
  public class HomeCharacterTalkListenerState : HomeCharacterControl.HomeCharacterWaitStateBase {
    /// <summary>
    /// Blocks the base update, and with it the timeline, until the turn coroutine has run the base
    /// entry.
    /// </summary>
    private bool wait_listener = true;

    public override void OnEnter(HomeCharacterControl context) {
      this.state_ = HomeWaitProbabilityParam.HomeState.Reply;
      // Rotation reads talk_target_, which SetListenerState set before switching state.
      context.Rotation();
      context.StartCoroutine(this.RotWait(context));
    }

    public override void OnUpdate(HomeCharacterControl context) {
      if (this.wait_listener)
        return;
      base.OnUpdate(context);
    }

    private IEnumerator RotWait(HomeCharacterControl context) {
      // Waits 0.8 s before polling is_rotation, then idles for 1 s before base.OnEnter selects the
      // timeline.
      yield return new WaitForSeconds(0.8f);
      while (context.is_rotation)
        yield return null;
      context.Play("idle", 0.5f);
      yield return new WaitForSeconds(1f);
      base.OnEnter(context);
      this.wait_listener = false;
    }

    protected override void OnNextState() {
      base.OnNextState();
      this.Owner.SetState<HomeCharacterControl.HomeCharacterWaitState>();
    }
  }

  public class HomeCharacterTalkState : HomeCharacterControl.HomeCharacterWaitStateBase {
    private HomeCharacterControl target_;
    private HomeCharacterArrangement arrangement;
    private bool on_enter;
    private int[] right_pos;
    private int[] left_pos;
    private int[] top_pos;
    private int[] under_pos;

    public override void OnEnter(HomeCharacterControl context) {
      // Neighbour cells: right_pos is x - 1, left_pos is x + 1, top_pos is z - 1 and under_pos is
      // z + 1.
      this.right_pos = new int[2]{ this.Owner.position_manager.GetPositionIndex[0], this.Owner.position_manager.GetPositionIndex[1] };
      --this.right_pos[0];
      this.left_pos = new int[2]{ this.Owner.position_manager.GetPositionIndex[0], this.Owner.position_manager.GetPositionIndex[1] };
      ++this.left_pos[0];
      this.top_pos = new int[2]{ this.Owner.position_manager.GetPositionIndex[0], this.Owner.position_manager.GetPositionIndex[1] };
      --this.top_pos[1];
      this.under_pos = new int[2]{ this.Owner.position_manager.GetPositionIndex[0], this.Owner.position_manager.GetPositionIndex[1] };
      ++this.under_pos[1];
      List<HomeCharacterControl> characterControlList = new List<HomeCharacterControl>();
      this.arrangement = context.character_arrangement_;
      // target_ serves as scratch for each lookup; only non-null results are collected.
      this.target_ = this.GetSamePositionHomeCharacterControl(this.right_pos);
      if (this.target_ != null)
        characterControlList.Add(this.target_);
      this.target_ = this.GetSamePositionHomeCharacterControl(this.left_pos);
      if (this.target_ != null)
        characterControlList.Add(this.target_);
      this.target_ = this.GetSamePositionHomeCharacterControl(this.top_pos);
      if (this.target_ != null)
        characterControlList.Add(this.target_);
      this.target_ = this.GetSamePositionHomeCharacterControl(this.under_pos);
      if (this.target_ != null)
        characterControlList.Add(this.target_);
      // Seated characters are dropped, and one remaining candidate is chosen uniformly at random;
      // with no candidates target_ is null from the last lookup.
      characterControlList.RemoveAll(item => item.is_desc);
      if (characterControlList.Count > 0)
        this.target_ = characterControlList[UnityEngine.Random.Range(0, characterControlList.Count)];
      if (this.target_ != null) {
        this.state_ = HomeWaitProbabilityParam.HomeState.Talk;
        // Both characters enter the listener state, each with the other as talk_target_.
        this.target_.SetListenerState(context);
        context.SetListenerState(this.target_);
        context.Rotation();
        context.StartCoroutine(this.RotWait(context));
      } else
        context.SetState<HomeCharacterControl.HomeCharacterWaitState>();
    }

    /// <summary>
    /// Returns the first character in the arrangement that is waiting, not seated and in exactly
    /// this cell, or null if there is none.
    /// </summary>
    private HomeCharacterControl GetSamePositionHomeCharacterControl(int[] pos) {
      return this.arrangement.character_list.Find(item =>
      {
        if (item.is_wait && !item.is_desc && item.position_manager.GetPositionIndex[0] == pos[0])
          return item.position_manager.GetPositionIndex[1] == pos[1];
        else
          return false;
      });
    }

    /// <summary>
    /// After the turn, the state waits 0.5 s, then idles for 1 s; only then is the Talk timeline
    /// selected and updates begin.
    /// </summary>
    private IEnumerator RotWait(HomeCharacterControl context) {
      while (context.is_rotation)
        yield return null;
      yield return new WaitForSeconds(0.5f);
      context.Play("idle", 0.5f);
      yield return new WaitForSeconds(1f);
      this.on_enter = true;
      base.OnEnter(context);
    }

    public override void OnUpdate(HomeCharacterControl context) {
      if (!this.on_enter)
        return;
      base.OnUpdate(context);
    }

    protected override void OnNextState() {
      base.OnNextState();
      this.Owner.SetState<HomeCharacterControl.HomeCharacterWaitState>();
    }
  }

  public class HomeCharacterWaitState : HomeCharacterControl.HomeCharacterWaitStateBase {
    public override void OnEnter(HomeCharacterControl context) {
      this.state_ = HomeWaitProbabilityParam.HomeState.Wait;
      // is_wait makes the character available to a neighbour's talk search until OnExit clears it.
      context.is_wait = true;
      base.OnEnter(context);
    }

    public override void OnExit(HomeCharacterControl context) {
      context.is_wait = false;
      base.OnExit(context);
    }

    protected override void OnNextState() {
      Dictionary<HomeWaitProbabilityParam.HomeState, HomeWaitProbabilityParam.WatiProbability> probabilityDic = this.Owner.probability_param_.probability_dic_;
      // The base resets face and motion before the next state is chosen.
      base.OnNextState();
      // roll runs from 0 to 98 because Random.Range excludes the maximum. The probabilities form
      // consecutive bands: with talk 20, move 30 and sit-down 10, 0-19 is talk, 20-49 is move,
      // 50-59 is sit-down, and anything else is another wait.
      int roll = UnityEngine.Random.Range(0, 99);
      int talk_end = 0 + probabilityDic[HomeWaitProbabilityParam.HomeState.Talk].probability_;
      if (roll < talk_end) {
        this.Owner.SetState<HomeCharacterControl.HomeCharacterTalkState>();
      } else {
        int move_end = talk_end + probabilityDic[HomeWaitProbabilityParam.HomeState.Move].probability_;
        if (roll < move_end) {
          this.Owner.SetState<HomeCharacterControl.HomeCharacterMoveState>();
        } else {
          // Sit-down is possible only on a cell with odd x (not desk) and even z (not pathway);
          // elsewhere its band falls through to waiting.
          if (!this.Owner.position_manager.is_desk && !this.Owner.position_manager.is_pathway) {
            int sit_down_end = move_end + probabilityDic[HomeWaitProbabilityParam.HomeState.SitDown].probability_;
            if (roll < sit_down_end) {
              this.Owner.SetState<HomeCharacterControl.HomeCharacterSitDownStartState>();
              return;
            }
          }
          this.Owner.SetState<HomeCharacterControl.HomeCharacterWaitState>();
        }
      }
    }
  }

  /// <summary>
  /// Shared timeline runner. On entry it picks one HomeCharacterStateData by weight and copies its
  /// events into the context's lists. Updates then fire each event once its delay is reached, and
  /// OnNextState is called when the state's time runs out.
  /// </summary>
  public class HomeCharacterWaitStateBase : StateBase<HomeCharacterControl> {
    /// <summary>
    /// Overwritten on entry: first by a random time in the subclass window, then by the picked
    /// entry's end time.
    /// </summary>
    protected float wait_time = 5f;
    protected float random_start_time = 2f;
    protected float random_end_time = 15f;
    /// <summary>
    /// Elapsed timeline time in seconds, starting at -0.1 on entry.
    /// </summary>
    protected float current_time;
    protected HomeWaitProbabilityParam.HomeState state_;
    private float start_wait;
    private bool is_play_motion_;
    private bool is_play_facial_;
    /// <summary>
    /// Cached on entry for the facial, motion, cheek and look events; emotional events check again
    /// on every update.
    /// </summary>
    private bool foreground_character;

    public override void OnEnter(HomeCharacterControl context) {
      this.start_wait = 0.0f;
      // Starting at -0.1 means events with delay 0 fire after about 0.1 s of running time.
      this.current_time = -0.1f;
      // The subclass window: 2 to 15 s by default, or 16 to 25 s when seated.
      this.wait_time = UnityEngine.Random.Range(this.random_start_time, this.random_end_time);
      List<HomeCharacterStateData> stateDataList = context.probability_param_.probability_dic_[this.state_].state_data_list_;
      this.foreground_character = this.ForegroundCharacterCheck();
      context.facial_data.Clear();
      context.lookat_data.Clear();
      context.motion_data.Clear();
      context.cheek_data.Clear();
      context.emotional_data.Clear();
      List<HomeCharacterStateData> homeCharacterStateDataList = new List<HomeCharacterStateData>();
      // Weighted pick: each entry is added probability_ratio times. Ratios 1 and 3 give a 4-item
      // list in which the second entry is chosen 3 times in 4; entries with a ratio of 0 or less
      // are never chosen.
      using (List<HomeCharacterStateData>.Enumerator enumerator = stateDataList.GetEnumerator()) {
        while (enumerator.MoveNext()) {
          HomeCharacterStateData current = enumerator.Current;
          if (current.probability_ratio > 0) {
            for (int index = 0; index < current.probability_ratio; ++index)
              homeCharacterStateDataList.Add(current);
          }
        }
      }
      // With no weighted entries the lists stay empty and only the random window time applies.
      if (homeCharacterStateDataList.Count <= 0)
        return;
      int pick = UnityEngine.Random.Range(0, homeCharacterStateDataList.Count);
      HomeCharacterStateData homeCharacterStateData = homeCharacterStateDataList[pick];
      // Random.Range(float, float) includes both ends, so the time is the end time plus 0 to
      // state_random_add_time_ seconds.
      this.wait_time = UnityEngine.Random.Range(homeCharacterStateData.state_end_time_, homeCharacterStateData.state_end_time_ + homeCharacterStateData.state_random_add_time_);
      context.facial_data.AddRange((IEnumerable<HomeCharacterStateData.FacialData>) homeCharacterStateData.facial_data_list_);
      context.lookat_data.AddRange((IEnumerable<HomeCharacterStateData.LookData>) homeCharacterStateData.lookat_data_list_);
      context.motion_data.AddRange((IEnumerable<HomeCharacterStateData.MotionData>) homeCharacterStateData.motion_data_list_);
      context.emotional_data.AddRange((IEnumerable<HomeCharacterStateData.EmotionalData>) homeCharacterStateData.emotional_data_list_);
      context.cheek_data.AddRange((IEnumerable<HomeCharacterStateData.CheekData>) homeCharacterStateData.cheek_data_list_);
    }

    public override void OnUpdate(HomeCharacterControl context) {
      // The timeline starts only after the room camera has reported CameraWait for more than 0.25
      // s in a row; any frame without it resets that count.
      if (this.start_wait > 0.25f) {
        // The next state is chosen before the clock moves, and this object then returns without
        // playing events after the switch.
        if (this.wait_time < this.current_time) {
          this.OnNextState();
          return;
        }
        // Each Play method receives this elapsed timeline time as its delta_time argument.
        this.current_time += Time.deltaTime;
        this.PlayFacial(this.current_time);
        this.PlayMotion(this.current_time);
        this.PlayCheek(this.current_time);
        this.PlayLookAt(this.current_time);
        this.PlayEmotional(this.current_time);
      } else if (context.character_arrangement_.home_main.home_room_camera.CameraWait)
        this.start_wait += Time.deltaTime;
      else
        this.start_wait = 0.0f;
    }

    /// <summary>
    /// Resets the face and ends any loop motion; subclasses call it before choosing the next state.
    /// </summary>
    protected virtual void OnNextState() {
      this.FacialReset();
      this.MotionReset();
    }

    /// <summary>
    /// Acts only after a Play method has set is_play_motion_.
    /// </summary>
    protected void MotionReset() {
      if (!this.is_play_motion_)
        return;
      this.is_play_motion_ = false;
      this.Owner.motion_ctrl.PlayEndLoopAnimation();
    }

    protected void FacialReset() {
      if (!this.is_play_facial_)
        return;
      this.is_play_facial_ = false;
      // Fades the three facial groups back to ids 100, 200 and 300, the offsets PlayFacial adds to
      // eye, eyebrow and mouth ids.
      this.Owner.motion_ctrl.FaceCrossFade(100, 0.5f);
      this.Owner.motion_ctrl.FaceCrossFade(200, 0.5f);
      this.Owner.motion_ctrl.FaceCrossFade(300, 0.5f);
    }

    public override void OnExit(HomeCharacterControl context) {
      // Skips all cleanup when the context is gone or inactive in the hierarchy.
      if (context == null || !context.gameObject.activeInHierarchy)
        return;
      context.character_resources_manager_.SetFaceCheekPower(0.0f);
      this.FacialReset();
      // A seated character keeps its motion, so the seated loop is not ended.
      if (!context.is_desc)
        this.MotionReset();
      context.character_resources_manager_.HeadLook((Transform) null);
      context.character_resources_manager_.EyeLook((Transform) null);
      context.character_resources_manager_.AngleZ = 0.0f;
      context.facial_data.Clear();
      context.lookat_data.Clear();
      context.motion_data.Clear();
      context.emotional_data.Clear();
      context.cheek_data.Clear();
      // Switches off every icon that PlayEmotional showed during this state.
      using (List<int>.Enumerator enumerator = context.emotional_list.GetEnumerator()) {
        while (enumerator.MoveNext()) {
          int current = enumerator.Current;
          context.character_resources_manager_.SetCharaIconOff(current);
        }
      }
      context.emotional_list.Clear();
    }

    /// <summary>
    /// Walks the list backwards so that RemoveAt does not skip entries. Each due event is removed
    /// whether or not its filters let it play, so it fires at most once: foreground_limited_ events
    /// are skipped while another character is in front, and front_angle_limited_ events unless the
    /// character faces front.
    /// </summary>
    protected virtual void PlayFacial(float delta_time) {
      this.is_play_facial_ = true;
      for (int index = this.Owner.facial_data.Count - 1; 0 <= index; --index) {
        if (this.Owner.facial_data[index].delay_time_ <= delta_time) {
          if (!this.Owner.facial_data[index].foreground_limited_ || !this.foreground_character) {
            if (!this.Owner.facial_data[index].front_angle_limited_ || this.Owner.position_manager.to_move == HomeCharacterControl.HomeRoomPositionManager.move.front) {
              // Face ids are offsets: eye_id_ + 100, eyebrow_id_ + 200 and mouth_id_ + 300, so eye
              // 5 gives 105.
              this.Owner.motion_ctrl.FaceCrossFade(this.Owner.facial_data[index].eye_id_ + 100, 3f);
              this.Owner.motion_ctrl.FaceCrossFade(this.Owner.facial_data[index].eyebrow_id_ + 200, 3f);
              this.Owner.motion_ctrl.FaceCrossFade(this.Owner.facial_data[index].mouth_id_ + 300, 3f);
            }
          }
          this.Owner.facial_data.RemoveAt(index);
        }
      }
    }

    protected virtual void PlayMotion(float delta_time) {
      this.is_play_motion_ = true;
      for (int index = this.Owner.motion_data.Count - 1; 0 <= index; --index) {
        if (this.Owner.motion_data[index].delay_time_ <= delta_time) {
          if (!this.Owner.motion_data[index].foreground_limited_ || !this.foreground_character) {
            // The motion value is played by its string form with a 0.1 crossfade.
            if (!this.Owner.motion_data[index].front_angle_limited_ || this.Owner.position_manager.to_move == HomeCharacterControl.HomeRoomPositionManager.move.front)
              this.Owner.motion_ctrl.PlayCrossFade(this.Owner.motion_data[index].motion_.ToString(), 0, 0.1f);
          }
          this.Owner.motion_data.RemoveAt(index);
        }
      }
    }

    protected virtual void PlayCheek(float delta_time) {
      this.is_play_motion_ = true;
      for (int index = this.Owner.cheek_data.Count - 1; 0 <= index; --index) {
        if (this.Owner.cheek_data[index].delay_time_ <= delta_time) {
          if (!this.Owner.cheek_data[index].foreground_limited_ || !this.foreground_character) {
            if (!this.Owner.cheek_data[index].front_angle_limited_ || this.Owner.position_manager.to_move == HomeCharacterControl.HomeRoomPositionManager.move.front) {
              // Cheek power is either 0.25 or 0.
              if (this.Owner.cheek_data[index].cheek_enable_)
                this.Owner.character_resources_manager_.SetFaceCheekPower(0.25f);
              else
                this.Owner.character_resources_manager_.SetFaceCheekPower(0.0f);
            }
          }
          this.Owner.cheek_data.RemoveAt(index);
        }
      }
    }

    protected virtual void PlayLookAt(float delta_time) {
      for (int index = this.Owner.lookat_data.Count - 1; 0 <= index; --index) {
        if (this.Owner.lookat_data[index].delay_time_ <= delta_time) {
          if (!this.Owner.lookat_data[index].foreground_limited_ || !this.foreground_character) {
            if (!this.Owner.lookat_data[index].front_angle_limited_ || this.Owner.position_manager.to_move == HomeCharacterControl.HomeRoomPositionManager.move.front) {
              // Head target is none, an angle applied as a rotation of head_look_root_, or the
              // camera transform.
              switch (this.Owner.lookat_data[index].state_) {
                case LookState.Non:
                  this.Owner.character_resources_manager_.EyeLook((Transform) null);
                  break;
                case LookState.Angle:
                  // The stored angle (x, y) becomes euler (-y, x, 0): x becomes yaw and y becomes
                  // negated pitch.
                  Vector3 head_angle = new Vector3(-this.Owner.lookat_data[index].target_angle_.y, this.Owner.lookat_data[index].target_angle_.x, 0.0f);
                  this.Owner.head_look_root_.localEulerAngles = head_angle;
                  this.Owner.character_resources_manager_.HeadLook(this.Owner.head_look_anchor_);
                  break;
                case LookState.MainCamera:
                  this.Owner.character_resources_manager_.HeadLook(this.Owner.character_arrangement_.camera_transform_);
                  break;
              }
              // Eyes use the same root, so when both head and eyes use angles, the eye angle is
              // the one left on head_look_root_.
              switch (this.Owner.lookat_data[index].eye_state_) {
                case LookState.Non:
                  this.Owner.character_resources_manager_.EyeLook((Transform) null);
                  break;
                case LookState.Angle:
                  Vector3 eye_angle = new Vector3(-this.Owner.lookat_data[index].target_eye_angle_.y, this.Owner.lookat_data[index].target_eye_angle_.x, 0.0f);
                  this.Owner.head_look_root_.localEulerAngles = eye_angle;
                  this.Owner.character_resources_manager_.EyeLook(this.Owner.head_look_anchor_);
                  break;
                case LookState.MainCamera:
                  this.Owner.character_resources_manager_.EyeLook(this.Owner.character_arrangement_.camera_transform_);
                  break;
              }
              // neck_bend_ is applied on every played look event; OnExit puts it back to 0.
              this.Owner.character_resources_manager_.AngleZ = this.Owner.lookat_data[index].neck_bend_;
            }
          }
          this.Owner.lookat_data.RemoveAt(index);
        }
      }
    }

    protected virtual void PlayEmotional(float delta_time) {
      // Unlike the other events, this check is repeated on every update; while another character
      // is in front, all pending emotional events are discarded.
      if (this.ForegroundCharacterCheck()) {
        this.Owner.emotional_data.Clear();
      } else {
        for (int index = this.Owner.emotional_data.Count - 1; 0 <= index; --index) {
          if (this.Owner.emotional_data[index].delay_time_ <= delta_time) {
            if (!this.Owner.emotional_data[index].front_angle_limited_ || this.Owner.position_manager.to_move == HomeCharacterControl.HomeRoomPositionManager.move.front) {
              // Icon duration is clamped to 1..99, so 0.5 becomes 1 and 150 becomes 99. The id is
              // kept so that OnExit can switch the icon off.
              this.Owner.character_resources_manager_.SetCharaIconTime((int) this.Owner.emotional_data[index].motion_, Mathf.Clamp(this.Owner.emotional_data[index].duration_time_, 1f, 99f));
              this.Owner.emotional_list.Add((int) this.Owner.emotional_data[index].motion_);
            }
            this.Owner.emotional_data.RemoveAt(index);
          }
        }
      }
    }

    /// <summary>
    /// True when some character in the same x column has a larger row index. The owner never
    /// matches itself, because its row is not larger than its own.
    /// </summary>
    private bool ForegroundCharacterCheck() {
      using (List<HomeCharacterControl>.Enumerator enumerator = this.Owner.character_arrangement_.character_list.GetEnumerator()) {
        while (enumerator.MoveNext()) {
          HomeCharacterControl current = enumerator.Current;
          if (current.position_manager.GetPositionIndex[0] == this.Owner.position_manager.GetPositionIndex[0] && current.position_manager.GetPositionIndex[1] > this.Owner.position_manager.GetPositionIndex[1])
            return true;
        }
      }
      return false;
    }
  }

  /// <summary>
  /// Grid bookkeeping for one character: current and previous cell indices, current and previous
  /// facing, and the mapping from cells to local positions.
  /// </summary>
  [Serializable]
  public class HomeRoomPositionManager {
    /// <summary>
    /// Spacing per x and z index; GetPostion uses the same values as literals.
    /// </summary>
    private const float desk_x_rate = 0.75f;
    private const float desk_z_rate = -0.85f;
    public HomeCharacterControl.HomeRoomPositionManager.previous_move previous_move_;
    /// <summary>
    /// Set through SetPositionIndex and null until then, so members that read indices need it set
    /// first.
    /// </summary>
    private int[] current_position_index;
    public float move_time = 0.75f;
    /// <summary>
    /// Previous cell, starting at {-4, 0}; SetPositionIndex stores the old array reference here.
    /// </summary>
    private int[] before_position_index = new int[2]{ -4, 0 };
    /// <summary>
    /// Offset added to every cell position.
    /// </summary>
    private Vector3 offset_desk_pos = new Vector3(1.1f, 0.0f, -1.53f);
    private HomeCharacterControl.HomeRoomPositionManager.move to_move_ = HomeCharacterControl.HomeRoomPositionManager.move.front;
    private HomeCharacterControl.HomeRoomPositionManager.move bf_move_ = HomeCharacterControl.HomeRoomPositionManager.move.front;

    public float GetNextMoveTime() {
      return this.GetNextMoveTime(this.current_position_index, this.before_position_index);
    }

    public float GetNextMoveTime(int next_x, int next_z) {
      return this.GetNextMoveTime(this.current_position_index, new int[2]{ next_x, next_z });
    }

    /// <summary>
    /// Manhattan distance times move_time: {3,2} to {1,4} is 4 cells, which at 0.75 gives 3 s.
    /// </summary>
    public float GetNextMoveTime(int[] current, int[] next) {
      return this.move_time * (float) (Mathf.Abs(current[0] - next[0]) + Mathf.Abs(current[1] - next[1]));
    }

    public bool is_desk {
      get {
        // An even x index counts as desk; with C# remainder, a negative odd x also counts as desk.
        return this.current_position_index[0] % 2 != 1;
      }
    }

    public bool is_pathway {
      get {
        // Rows with odd z are pathway.
        return this.current_position_index[1] % 2 == 1;
      }
    }

    public int[] GetPositionIndex {
      get {
        // Returns the stored array itself, so changing it changes the manager's position; the
        // states copy it before applying offsets.
        return this.current_position_index;
      }
    }

    /// <summary>
    /// Keeps the array reference without copying; the old current cell becomes the previous one for
    /// GetNextMoveTime.
    /// </summary>
    public void SetPositionIndex(int[] set_pos) {
      this.before_position_index = this.current_position_index;
      this.current_position_index = set_pos;
    }

    public Vector3 GetPostion() {
      // Non-desk cells get a random offset: x is reduced by 0 to 0.15 and z moves up to 0.15
      // either way, so repeated calls return different points.
      if (!this.is_desk) {
        Vector3 postion = this.GetPostion(this.current_position_index[0], this.current_position_index[1]);
        postion.x = postion.x - UnityEngine.Random.Range(0.0f, 0.15f);
        postion.z = postion.z - UnityEngine.Random.Range(-0.15f, 0.15f);
        return postion;
      }
      return this.GetPostion(this.current_position_index[0], this.current_position_index[1]);
    }

    public Vector3 GetPostion(int x, int z) {
      // Cell (2, 1) gives (0.75·2 + 1.1, 0, -0.85·1 - 1.53) = (2.6, 0, -2.38); a higher z index
      // moves toward -z.
      return new Vector3(0.75f * (float) x, 0.0f, -0.85f * (float) z) + this.offset_desk_pos;
    }

    public HomeCharacterControl.HomeRoomPositionManager.move to_move {
      get {
        return this.to_move_;
      }
      // Every assignment copies the old value into bf_move_, even when the value is unchanged.
      set {
        this.bf_move_ = this.to_move_;
        this.to_move_ = value;
      }
    }

    public HomeCharacterControl.HomeRoomPositionManager.move bf_move {
      get {
        return this.bf_move_;
      }
    }

    /// <summary>
    /// The numeric values matter: Rotation's bit test and the random range in Initializ depend on
    /// them.
    /// </summary>
    public enum move {
      non = 0,
      right = 1,
      left = 2,
      front = 3,
      back = 4,
    }

    public enum previous_move {
      Non = 0,
      xAxis = 1,
      zAxis = 2,
    }
  }
}

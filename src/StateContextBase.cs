/*
 * Gives a MonoBehaviour its own state machine: Start builds the machine and enters StartupType,
 * and each frame forwards the frame time in milliseconds.
 */
using System;
using UnityEngine;

public class StateContextBase<ContextType, StartupType>
    : MonoBehaviour
    where ContextType : StateContextBase<ContextType, StartupType>
{
    protected StateContextBase()
    {
    }

    protected virtual void Awake()
    {
    }

    protected virtual void Start()
    {
        // The machine exists only from Start onward: before the first Start, Machine is null and
        // SetState and the listener helpers must not be used on this object.
        m_StateMachine = new StateMachine<ContextType>();
        Type stateType = typeof(StartupType);
        SetState(stateType);
    }

    public void SetState<T>() where T: StateBase<ContextType>
    {
        SetState(typeof(T));
    }

    public void SetState(Type stateType)
    {
        // States are built through their parameterless constructor, and a type that is not a State
        // of this context is ignored. The owner is set before the machine enters the state, so
        // OnEnter already sees it.
        State<ContextType> state = Activator.CreateInstance(stateType) as State<ContextType>;
        if (state != null)
        {
            state.Owner = this as ContextType;
            m_StateMachine.SetState(state);
        }
    }

    private void Update()
    {
        // Truncated to whole milliseconds, so 0.0167 s gives 16.
        m_StateMachine.Update((UInt32)(Time.deltaTime * 1000.0f));
    }

    public static void RegisterListeners(ContextType context, IStateMachineListener<ContextType> listener)
    {
        context.m_StateMachine.RegisterListener(listener: listener);
    }

    public static void UnregisterListeners(ContextType context, IStateMachineListener<ContextType> listener)
    {
        context.m_StateMachine.UnregisterListener(listener: listener);
    }

    public StateMachine<ContextType> Machine { get { return m_StateMachine; } }
    private StateMachine<ContextType> m_StateMachine;
}

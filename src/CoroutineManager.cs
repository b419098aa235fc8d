/*
 * Runs coroutines in two ways. UnstoppableRun hands the routine straight to GameSystem and returns
 * Unity's Coroutine. Run wraps it in a ManagedCoroutine that Stop or StopAllCoroutines can end.
 * Each managed run records the stack trace of its caller in a serialized list and starts an outer
 * coroutine on the runner given to the constructor. That outer coroutine translates the routine's
 * yields, logs exceptions together with the starting trace, and removes the entry when the routine
 * ends. CatchableCoroutine is a separate wrapper that passes exceptions from its body to OnCaught.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

/*
How to use Coroutine class.

If you want managed and stoppable coroutine you should follow below,

// how to start a managed coroutine
public void StartMyCoroutine()
{
	var manager = GameSystem.instance.coroutine_manager;

	my_coroutine = manager.Run(MyCoroutine())

	manager.Stop(my_coroutine); // <- you can stop it
}


// how to start a no managed coroutine
public void StartMyCoroutine()
{
	GameSystem.instance.coroutine_manager.UnstoppableRun(MyCoroutine())
}


*/

[Serializable]
public class CoroutineManager
{
    [Serializable]
    public class CallStack
    {
        public string full_trace_;

        /// <summary>
        /// Only the trace string is kept; object_name is not stored.
        /// </summary>
        public CallStack( string object_name, string trace_string )
        {
            full_trace_ = trace_string;
        }
    }


    public CoroutineManager( MonoBehaviour actual_runner )
    {
        actual_runner_ = actual_runner;
    }


    /// <summary>
    /// These coroutines run on the GameSystem instance, not on actual_runner_, and are not tracked,
    /// so Stop and StopAllCoroutines cannot end them.
    /// </summary>
    public YieldInstruction UnstoppableRun( IEnumerator routine )
    {
        return GameSystem.instance.StartCoroutine(routine);
    }


    // stoppableなコールを作る
    public ManagedCoroutine Run( IEnumerator routine )
    {
        return Run(routine, null, null);
    }

    [ObsoleteAttribute("Use other Run method. You can implement on_ended and on_stopped function as IDisposable. If you implement IEnumerator by method, use Try-Finally block instead.")]
    public ManagedCoroutine Run( IEnumerator routine, Action on_ended, Action on_stopped )
    {
        // The trace is taken at the call to Run, so an error logged later points to the code that
        // started the routine.
        string stack_trace                  = StackTraceUtility.ExtractStackTrace() ?? "INVALID STACK TRACE";
        var tracer                          = new CallStack( routine.GetType().Name, stack_trace );
        call_stack_list_.Add( tracer );

        // The constructor starts the coroutine, and Unity runs a started coroutine up to its first
        // yield inside StartCoroutine. The routine's first step therefore happens before this
        // instance is added to running_coroutines.
        var running_instance                = new CoroutineImplementation( routine, on_ended, on_stopped, actual_runner_, OnCoroutineEnded, tracer );

        running_coroutines.Add( running_instance );
        return running_instance;
    }

    public void Stop( ManagedCoroutine routine )
    {
        // The match is by reference. An unmanaged or already removed routine matches nothing and
        // is ignored.
        StopTarget( running=> running == routine as CoroutineImplementation );
    }


    // シーン遷移時に，コルーチンを全て殺したい時に
    // 停止してしまうので注意
    public void StopAllCoroutines()
    {
        // Stop does not remove entries from the list, so the lists are cleared afterwards.
        running_coroutines.ForEach( running => { running.Stop(); } );
        running_coroutines.Clear();
        call_stack_list_.Clear();
    }

    private void StopTarget( Predicate<CoroutineImplementation> predicator )
    {
        var match = running_coroutines.Find(predicator);

        if ( match != null )
        {
            match.Stop();
            call_stack_list_.Remove( match.call_stack_ );
            running_coroutines.Remove( match );
        }
    }


    /// <summary>
    /// Passed to each CoroutineImplementation and called at the end of its outer coroutine, so
    /// finished routines drop out of both lists.
    /// </summary>
    private void OnCoroutineEnded( CoroutineImplementation ended_coroutine )
    {
        call_stack_list_.Remove( ended_coroutine.call_stack_ );
        running_coroutines.Remove( ended_coroutine );
    }


    [Serializable]
    private class CoroutineImplementation : ManagedCoroutine
    {
        public CallStack call_stack_;


        public CoroutineImplementation( IEnumerator in_source_routine, Action in_source_on_end, Action in_source_on_stopped, MonoBehaviour in_runner, Action<CoroutineImplementation> in_outer_on_end, CallStack tracer )
        {
            call_stack_ = tracer;

            runner_ = in_runner;
            source = in_source_routine;
            // The runtime type name is kept for the error that Stop logs when the source cannot be
            // disposed.
            routine_name = in_source_routine.GetType().Name;
            on_stopped = in_source_on_stopped;
            outer_ = OuterCoroutine( in_source_routine, in_source_on_end, in_outer_on_end );

            runner_.StartCoroutine( outer_ );
        }

        /// <summary>
        /// Unity polls this each frame for anything yielding the instance. It turns false only when
        /// the outer coroutine reaches its end.
        /// </summary>
        public override bool keepWaiting
        {
            get
            {
                return keepWaiting_;
            }
        }


        public Action on_stopped { get; private set; }
        public IEnumerator source { get; private set; }
        public string routine_name { get; private set; }


        private IEnumerator OuterCoroutine( IEnumerator in_source, Action in_source_on_end, Action<CoroutineImplementation> in_outer_on_end )
        {
            keepWaiting_ = true;
            var managing_enumerator = WaitEnumerator( in_source );

            while ( true )
            {
                bool not_end;

                try
                {
                    // Only the step of the wrapped routine sits inside the try, so an exception
                    // ends this routine and does not reach the runner.
                    not_end = managing_enumerator.MoveNext();
                }
                catch ( Exception ex )
                {
                    string throw_message = "Error in coroutine.\r\n{0}\r\nRoutine started by\r\n{1}";
                    string exception_trace = StackTraceUtility.ExtractStringFromException( ex );
                    // The exception trace is cut at the first "at CoroutineManager" frame, so only
                    // the frames above this manager are logged, followed by the trace recorded in
                    // Run.
                    string fixed_trace = exception_trace.Split( new string[] { "at CoroutineManager" }, StringSplitOptions.None )[0];
                        Utility.ForceLogError( string.Format( throw_message, fixed_trace, call_stack_.full_trace_ ) );
                    // Stop disposes the source and marks the instance stopped before the loop is
                    // left.
                    Stop();
                    break;
                }

                if ( not_end == false )
                {
                    break;
                }

                yield return managing_enumerator.Current;
            }

            if ( in_source_on_end != null )
            {
                in_source_on_end();
            }

            keepWaiting_ = false;
            in_outer_on_end( this );
        }


        /// <summary>
        /// The loop steps the source property, which holds the same enumerator passed in as
        /// routine, and converts each yielded value into something the outer coroutine can yield
        /// safely.
        /// </summary>
        private IEnumerator WaitEnumerator( IEnumerator routine )
        {
            while ( source.MoveNext() )
            {
                // A WWW is polled here until done and held in running_www_, so Stop can dispose a
                // request that is still in flight.
                if ( source.Current is WWW )
                {
                    running_www_ = source.Current as WWW;

                    while ( running_www_.isDone == false )
                    {
                        yield return null;
                    }

                    running_www_ = null;
                }
                else if ( source.Current is YieldInstruction )
                {
                    // A nested Coroutine is passed on to Unity untracked, so stopping this
                    // instance does not stop it.
                    if ( source.Current is Coroutine )
                    {
                        Debug.LogWarning( "Nested StartCoroutine in ManagedCoroutine is unrecommended.\r\n"
                            + "Because Manager can't know what Coroutine returns and can't handle them.\r\n"
                            + @"Please use ""CoroutineManager.Run"" or return IEnumerator directry instead." );
                    }

                    yield return source.Current;
                }
                else if ( source.Current is CustomYieldInstruction )
                {
                    var casted_instruction = source.Current as CustomYieldInstruction;

                    // Custom instructions are polled here frame by frame instead of being handed
                    // to Unity.
                    while ( casted_instruction.keepWaiting )
                    {
                        yield return null;
                    }
                }
                else if ( source.Current is IEnumerator )
                {
                    // A yielded enumerator becomes its own ManagedCoroutine, with its own trace
                    // and its own entry in running_coroutines, and this routine waits on it.
                    // Stopping this instance leaves that child running.
                    yield return GameSystem.instance.coroutine_manager.Run( source.Current as IEnumerator );
                }
                else
                {
                    yield return source.Current;
                }
            }
        }


        public void Stop()
        {
            // Stop is a no-op once the routine is stopped or has ended normally, so repeated calls
            // are harmless.
            if ( is_stopped || is_done )
            {
                return;
            }

            if ( running_www_ != null )
            {
                running_www_.Dispose();
                running_www_ = null;
            }

            runner_.StopCoroutine( outer_ );

            // Disposing a C# iterator runs its pending finally blocks. That is how cleanup written
            // in try-finally runs when a routine is stopped.
            if ( source != null && source is IDisposable )
            {
                ( source as IDisposable ).Dispose();
            }
            else
            {
                Debug.LogError("Source is missing : TYPE : " + routine_name);
            }

            if ( on_stopped != null )
            {
                on_stopped();
            }

            is_stopped = true;
        }


        private MonoBehaviour runner_;
        private IEnumerator outer_;
        private bool keepWaiting_;
        private WWW running_www_;
    }


    // Member
    private MonoBehaviour actual_runner_;
    private List<CoroutineImplementation> running_coroutines = new List<CoroutineImplementation>();

    // スタックトレースデバッグ用
    [SerializeField]
    private List<CallStack> call_stack_list_ = new List<CallStack>();
}

/// <summary>
/// Wraps an enumerator so that an exception thrown while stepping it goes to OnCaught and ends the
/// iteration, instead of propagating. Current and Reset pass straight through to the body, and
/// Dispose does too when the body is disposable.
/// </summary>
public abstract class CatchableCoroutine : IDisposable, System.Collections.IEnumerator
{
    public CatchableCoroutine( IEnumerator coroutine )
    {
        body = coroutine;
    }


    protected IEnumerator body;


#region IEnumerator
    public void Reset()
    {
        body.Reset();
    }


    public bool MoveNext()
    {
        bool move_next;


        try
        {
            move_next = body.MoveNext();
        }
        catch ( Exception e )
        {
            OnCaught( e );
            // After a caught exception, MoveNext reports the end, so a runner stepping this
            // wrapper stops cleanly.
            move_next = false;
        }


        return move_next;
    }


    public object Current
    {
        get
        {
            return body.Current;
        }
    }
#endregion IEnumerator


    public void Dispose()
    {
        if ( body is IDisposable )
        {
            ( body as IDisposable ).Dispose();
        }
    }


    protected abstract void OnCaught( Exception e );
}

/// <summary>
/// A ManagedCoroutine is a custom yield instruction that callers can yield on. is_done is true only
/// for a routine that ended without being stopped; a stopped routine reports is_done false.
/// </summary>
public abstract class ManagedCoroutine : CustomYieldInstruction
{
    public bool is_stopped { get; protected set; }

    public bool is_done
    {
        get
        {
            return keepWaiting == false && is_stopped == false;
        }
    }
}

using UnityEngine;

/// <summary>
/// What callers wait on for any API wrapper, whatever its answer type.
/// </summary>
public interface I_APICommon
{
	bool is_end { get; }
	bool is_error { get; }
	WebClient.API.ErrorClass error_info { get; }
	CustomYieldInstruction WaitForEnd();
}

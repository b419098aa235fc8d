/// <summary>
/// An API wrapper's answer, typed.
/// </summary>
public interface I_APIResponse<TRes>
{
	TRes response { get; }
}

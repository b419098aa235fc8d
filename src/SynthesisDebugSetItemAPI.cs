/*
 * Wraps the debug set-item API with nothing added beyond the base class.
 */
using WebClient;
using WebClient.API.debug;

public class SynthesisDebugSetItemAPI : MenuAPIBase<WebClient.API.debug.setItemResponse, WebClient.API.debug.setItemAPI>
{
    public SynthesisDebugSetItemAPI() { }
}

/// <summary>
/// A request to the server to change a player, numbered so that its answer (an "ActionResponse"
/// message carrying the number and a result) can be matched to it in any order; see
/// PlayerModificationActionList. "Error" is the result of a failed request.
/// </summary>
public class PlayerModificationRequest_Base
{
    public const string ErrorResult = "Error";

    private static int _nextRequestId = 1;

    private int _requestId;
    private string _result;

    public PlayerModificationRequest_Base()
    {
        _requestId = _nextRequestId++;
    }

    public int RequestId
    {
        get { return _requestId; }
    }

    /// <summary>
    /// The server's answer, null until it arrives.
    /// </summary>
    public string Result
    {
        get { return _result; }
    }

    public bool Succeeded
    {
        get { return Result != null && Result != ErrorResult; }
    }

    public void OnResponse(string result)
    {
        _result = result == null ? ErrorResult : result;
    }

    /// <summary>
    /// True once the request has its answer and is done.
    /// </summary>
    public bool Update()
    {
        return Result != null;
    }
}

/// <summary>
/// Response envelope with a typed data payload; the copy constructor takes the status fields from
/// the untyped response, leaving data at its default.
/// </summary>
public class WebRequestResponse<T>
{
    public T data;
    public int errorCode;
    public string message;
    public bool success;

    public WebRequestResponse(){}

    public WebRequestResponse(WebRequestResponse webReq)
    {
        this.errorCode = webReq.errorCode;
        this.message = webReq.message;
        this.success = webReq.success;
    }
}

public class WebRequestResponse
{
    public int errorCode;
    public string message;
    public bool success;
}

namespace FluxCore.Adaptors
{
    /// <summary>The HTTP method of a RestRequest; GET when none is given.</summary>
    public enum Method
    {
        GET,
        POST,
        PUT,
        DELETE
    }
}

namespace FluxCore.Adaptors
{
    /// <summary>A back-end's answer: its status and its body as text.</summary>
    public class RestResponse
    {
        public HttpStatusCode StatusCode;
        public string Content;
    }
}

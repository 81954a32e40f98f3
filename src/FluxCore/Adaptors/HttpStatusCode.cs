namespace FluxCore.Adaptors
{
    /// <summary>The status number of a RestResponse; callers compare it with numbers cast to it.</summary>
    public enum HttpStatusCode
    {
    }
}

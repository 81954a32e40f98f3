namespace FluxCore.Adaptors
{
    /// <summary>Where a RestRequest parameter goes; RequestBody sends its value as the body.</summary>
    public enum ParameterType
    {
        RequestBody
    }
}

namespace FluxCore
{
    /// <summary>
    /// The session with the game's servers, signed in with an app user id.
    /// </summary>
    public class FluxClient
    {
        private readonly string _appUserId;

        public FluxClient(string appUserId)
        {
            _appUserId = appUserId;
        }

        public string GetStringAppUserId()
        {
            return _appUserId;
        }
    }
}

namespace FluxCore
{
    /// <summary>
    /// The connection to the game's servers. Here they are files in the data folder, so there is
    /// no connection to open or watch; the scenes only enable it.
    /// </summary>
    public class ConnectionManager : SingletonComponent<ConnectionManager>
    {
    }
}

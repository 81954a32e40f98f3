namespace FluxCore.Social
{
    /// <summary>
    /// A friend from the player's social account, with the friend's common game data (level...).
    /// </summary>
    public class FriendInfo
    {
        public string Id;
        public string Name;
        public FluxCommonData CommonData = new FluxCommonData();
    }
}

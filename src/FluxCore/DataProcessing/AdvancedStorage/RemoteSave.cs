using System.Collections.Generic;

namespace FluxCore.DataProcessing.AdvancedStorage
{
    /// <summary>
    /// The save server's copy of the player: the app user id and the flux data by key. The server
    /// is the file remote.json in the data folder; without it there is no remote save.
    /// </summary>
    public class RemoteSave
    {
        public const string FileName = "remote.json";

        public string AppUserId;
        public Dictionary<string, SerializableData> FluxData = new Dictionary<string, SerializableData>();

        /// <summary>The remote save, or null when there is none.</summary>
        public static RemoteSave Load()
        {
            return FluxStorage.Read<RemoteSave>(FileName);
        }

        public void Save()
        {
            FluxStorage.Write(FileName, this);
        }
    }
}

using UnityEngine;
using UnityEngine.UI;

namespace FluxCore.Social
{
    /// <summary>
    /// Shows a friend's name on its label.
    /// </summary>
    [RequireComponent(typeof(Text))]
    public class SocialFriendNameLabel : MonoBehaviour
    {
        public void SetData(FriendInfo friendInfo)
        {
            GetComponent<Text>().text = friendInfo.Name;
        }
    }
}

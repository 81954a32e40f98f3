using UnityEngine;
using UnityEngine.UI;

namespace FluxCore.Social
{
    /// <summary>
    /// Shows a friend's picture from the social account; the image keeps its default picture until
    /// the friend's arrives, and when none does.
    /// </summary>
    [RequireComponent(typeof(Image))]
    public class SocialFriendAvatar : MonoBehaviour
    {
        public void SetData(FriendInfo friendInfo)
        {
            SocialApiManager.Instance.getSocialApi(VendorType.FACEBOOK).GetPicture(friendInfo.Id, picture =>
            {
                if (picture != null && this != null)
                {
                    GetComponent<Image>().sprite = picture;
                }
            });
        }
    }
}

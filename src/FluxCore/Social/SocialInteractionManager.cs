/*
 * Keeps the signed-in player's Facebook friends and decides, for each friend, whether a life gift
 * or a life request may be sent again. Awake takes the Facebook API and hooks LoadFriends to every
 * later login. If the player is already signed in, it loads the friends at once, and the callback
 * replaces the whole list. The two getters filter that list through IsGiftPeriodOver, one with the
 * sent-key prefix and one with the asked-key prefix, so gifts and asks are timed apart. Send
 * stamps each friend with server time only after the request reports success.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using FluxCore.Adaptors;
using UnityEngine;

namespace FluxCore.Social
{
    /// <summary>
    /// Lives between Facebook friends: sends a life to friends, or asks them for one, as game
    /// requests. A friend gets one gift and one ask a day; the times are kept in PlayerPrefs. The
    /// friend list is read when the player signs in.
    /// </summary>
    public class SocialInteractionManager : SingletonComponent<SocialInteractionManager>
    {
        private const string GiftSentKey = "LifeGiftSent.";
        private const string GiftAskedKey = "LifeGiftAsked.";
        private const string GiftMessage = "life.gift";
        private const string GiftRequestMessage = "life.ask";
        /// <summary>
        /// Compared with &gt;=, so a friend is offered again exactly 24 hours after the stamp.
        /// </summary>
        private const double GiftPeriodHours = 24;

        private List<FriendInfo> _friends = new List<FriendInfo>();
        private SocialApi _socialApi;

        private void Awake()
        {
            _socialApi = SocialApiManager.Instance.getSocialApi(VendorType.FACEBOOK);
            _socialApi.OnLoginSuccess += LoadFriends;
            if (_socialApi.IsActive)
            {
                LoadFriends();
            }
        }

        private void OnDestroy()
        {
            _socialApi.OnLoginSuccess -= LoadFriends;
        }

        private void LoadFriends()
        {
            // Until this callback runs, the list is empty, so both getters return no friends; the
            // reply replaces the list rather than adding to it.
            _socialApi.GetFriends(friends => _friends = friends);
        }

        public List<FriendInfo> GetGiftSendableFriends()
        {
            return _friends.Where(f => IsGiftPeriodOver(GiftSentKey, f)).ToList();
        }

        public List<FriendInfo> GetGiftAskableFriends()
        {
            return _friends.Where(f => IsGiftPeriodOver(GiftAskedKey, f)).ToList();
        }

        public void SendGiftToAll(List<FriendInfo> friends)
        {
            Send(friends, GiftMessage, GiftSentKey);
        }

        public void SendGiftRequestToAll(List<FriendInfo> friends)
        {
            Send(friends, GiftRequestMessage, GiftAskedKey);
        }

        private void Send(List<FriendInfo> friends, string message, string timeKey)
        {
            // An empty selection makes no request and writes no timestamps.
            if (friends.Count == 0)
            {
                return;
            }
            _socialApi.SendRequest(friends, message, isSent =>
            {
                if (!isSent)
                {
                    Debug.Log("Life request \"" + message + "\" was not sent");
                    return;
                }
                // One time serves the whole batch, stored as invariant-culture ticks so
                // IsGiftPeriodOver parses it back the same way.
                string now = Timestamp.GetServerDateTime().Ticks.ToString(CultureInfo.InvariantCulture);
                foreach (FriendInfo friend in friends)
                {
                    PlayerPrefs.SetString(timeKey + friend.Id, now);
                }
            });
        }

        private static bool IsGiftPeriodOver(string timeKey, FriendInfo friend)
        {
            string ticks = PlayerPrefs.GetString(timeKey + friend.Id, string.Empty);
            if (string.IsNullOrEmpty(ticks))
            {
                return true;
            }
            DateTime sentTime = new DateTime(long.Parse(ticks, CultureInfo.InvariantCulture));
            // Example: stamped at 10:00 and checked at 09:30 the next day gives 23.5 hours, so
            // false; at 10:00 it is 24, so true. A friend never stamped has no key and got true
            // above.
            return (Timestamp.GetServerDateTime() - sentTime).TotalHours >= GiftPeriodHours;
        }
    }
}

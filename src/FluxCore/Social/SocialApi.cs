using System;
using System.Collections.Generic;
using System.Linq;
using SignIn;
using UnityEngine;

namespace FluxCore.Social
{
    /// <summary>
    /// The player's account with one social vendor (Facebook...), through the vendor's sign-in
    /// service: whether the service is ready and the player signed in, the player's friends, their
    /// pictures and the game requests sent to them.
    /// </summary>
    public class SocialApi
    {
        /// <summary>Raised when the player has signed in.</summary>
        public event Action OnLoginSuccess;

        /// <summary>Set after a log out, so the player is offered to reconnect.</summary>
        public bool isReconnectNeeded;

        public SocialApi(VendorType vendorType)
        {
            VendorType = vendorType;
        }

        public VendorType VendorType { get; private set; }

        public bool IsReady
        {
            get { return SignInService.IsInitialized(VendorType.ToString()); }
        }

        /// <summary>True while the player is signed in.</summary>
        public bool IsActive
        {
            get { return SignInService.IsLoggedIn(VendorType.ToString()); }
        }

        public void LogOut()
        {
            SignInService.LogOut(VendorType.ToString());
        }

        /// <summary>The player's friends; an empty list when the service refuses.</summary>
        public void GetFriends(Action<List<FriendInfo>> onDone)
        {
            SignInService.GetFriends(VendorType.ToString(), (isDone, json) =>
            {
                onDone(isDone ? JsonSupport.LoadFromString<List<FriendInfo>>(json) : new List<FriendInfo>());
            });
        }

        /// <summary>The user's picture; null when the service refuses.</summary>
        public void GetPicture(string userId, Action<Sprite> onDone)
        {
            SignInService.GetPicture(VendorType.ToString(), userId, (isDone, picture) => onDone(isDone ? picture : null));
        }

        /// <summary>Sends a game request with the message to the friends; onDone tells if it went.</summary>
        public void SendRequest(List<FriendInfo> friends, string message, Action<bool> onDone)
        {
            SignInService.SendRequest(VendorType.ToString(), friends.Select(f => f.Id).ToList(), message, onDone);
        }
    }
}

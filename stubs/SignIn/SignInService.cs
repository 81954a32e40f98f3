// Stand-in for the vendors' sign-in services: the Facebook SDK and the vendor account kits
// (Huawei...). The services are set up, but the player is never signed in: every request that
// needs a signed-in player (friends, pictures, game requests) is refused, and the refusal comes
// back through the request's callback, as the SDKs answer.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SignIn
{
    /// <summary>
    /// One vendor's sign-in service, by vendor name ("FACEBOOK", "VendorHuawei").
    /// </summary>
    public static class SignInService
    {
        /// <summary>The service needs no setting up here, so it is ready at once.</summary>
        public static bool IsInitialized(string vendor)
        {
            return true;
        }

        public static bool IsLoggedIn(string vendor)
        {
            return false;
        }

        public static void LogOut(string vendor)
        {
            Debug.Log(vendor + " log out: not signed in");
        }

        /// <summary>The player's friends as the service's JSON; refused: onDone(false, null).</summary>
        public static void GetFriends(string vendor, Action<bool, string> onDone)
        {
            Refuse(vendor, "friend list");
            onDone(false, null);
        }

        /// <summary>A user's profile picture; refused: onDone(false, null).</summary>
        public static void GetPicture(string vendor, string userId, Action<bool, Sprite> onDone)
        {
            Refuse(vendor, "picture of " + userId);
            onDone(false, null);
        }

        /// <summary>A game request (a gift or an ask) to the users; refused: onDone(false).</summary>
        public static void SendRequest(string vendor, List<string> userIds, string message, Action<bool> onDone)
        {
            Refuse(vendor, "request \"" + message + "\" to " + userIds.Count + " users");
            onDone(false);
        }

        private static void Refuse(string vendor, string request)
        {
            Debug.Log(vendor + " refused the " + request + ": not signed in");
        }
    }
}

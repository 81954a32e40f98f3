using System;
using System.Collections.Generic;
using UnityEngine;

namespace FluxCore
{
    /// <summary>
    /// Local notifications on the device. There is no device here: a scheduled notification is
    /// recorded and written to the log, and scheduling again replaces the one of the same kind.
    /// The player's on/off setting is kept in PlayerPrefs and on by default; while it is off
    /// nothing is scheduled, and turning it off cancels what was.
    /// </summary>
    public class NotificationManager : SingletonComponent<NotificationManager>
    {
        private const string NotificationEnabledKey = "NotificationEnabled";

        private readonly HashSet<NotificationType> _scheduled = new HashSet<NotificationType>();

        public bool NotificationEnabled
        {
            get { return PlayerPrefs.GetInt(NotificationEnabledKey, 1) == 1; }
            set
            {
                PlayerPrefs.SetInt(NotificationEnabledKey, value ? 1 : 0);
                if (!value)
                {
                    foreach (NotificationType type in new List<NotificationType>(_scheduled))
                    {
                        Cancel(type);
                    }
                }
            }
        }

        /// <summary>The device needs no setting up here, so the manager is ready at once.</summary>
        public bool IsReady()
        {
            return true;
        }

        public void Schedule(NotificationInformationGeneral notification, DateTime fireDate)
        {
            if (!NotificationEnabled)
            {
                return;
            }
            _scheduled.Add(notification.type);
            Debug.Log("Notification " + notification.type + " scheduled at " + fireDate.ToString("u") + ": " + notification.text);
        }

        public void Cancel(NotificationInformationGeneral notification)
        {
            Cancel(notification.type);
        }

        private void Cancel(NotificationType type)
        {
            if (_scheduled.Remove(type))
            {
                Debug.Log("Notification " + type + " cancelled");
            }
        }
    }
}

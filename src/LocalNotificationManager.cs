using Firebase.Messaging;
using UnityEngine;

/// <summary>
/// Push notification topics, and the id of the local notification that opened the game (-1 for
/// none, else a LocalNotificationID).
/// </summary>
public class LocalNotificationManager : MonoBehaviour
{
    public int clickedNotificationID = -1;

    public void EnableNotification()
    {
        FirebaseMessaging.RequestPermissionAsync();
    }

    /// <summary>
    /// SubscribeTopic("TournamentRank", "0-49-EN") subscribes to "TournamentRank_0-49-EN".
    /// </summary>
    public void SubscribeTopic(string topic, string subTopic = null)
    {
        FirebaseMessaging.SubscribeAsync(string.IsNullOrEmpty(subTopic) ? topic : topic + "_" + subTopic);
    }

    public void UnsubscribeTopic(string topic)
    {
        FirebaseMessaging.UnsubscribeAsync(topic);
    }
}

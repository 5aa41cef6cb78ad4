/*
 * Social part of the cloud record: user and admin mails, received admin mails and friends, along
 * with times of their last updates. lastUpdateFriendList has no JsonProperty, so it is stored
 * under its own field name.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

/// <summary>
/// JSON names are the keys of users/&lt;uid&gt;/social in the cloud database.
/// </summary>
public class SocialData
{
    [JsonProperty("a"), JsonConverter(typeof(UnixTimeStampConverter))] public DateTime lastUpdateUserMails;
    [JsonProperty("b"), JsonConverter(typeof(UnixTimeStampConverter))] public DateTime lastUpdateAdminMails;
    [JsonProperty("c")] public Dictionary<string, Mail> adminMails;
    [JsonProperty("d")] public Dictionary<string, int> receivedAdminMails;
    [JsonProperty("g")] public Dictionary<string, Mail> userMails;
    /// <summary>
    /// The key comes from FirebaseManager.friendsPath, which must be a compile-time constant to
    /// serve as an attribute argument.
    /// </summary>
    [JsonProperty(FirebaseBackend.FirebaseManager.friendsPath)] public Dictionary<string, Friend> friends;
    [JsonConverter(typeof(UnixTimeStampConverter))] public DateTime lastUpdateFriendList;
}

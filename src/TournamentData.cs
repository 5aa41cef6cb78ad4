/*
 * Tracks the signed-in player's standing in one tournament stored in Firebase Realtime Database
 * under tournament/<id>. LoadMyProgressInThisTournament reads the player's own record, then
 * OnTournamentDataChanged fetches the tournament-wide participant count and, when the record names
 * a room, the room's players ordered by progress. OnTournamentChildUpdated turns that list into
 * dense ranks by progress, a copy of the leader and a ranked list without the leader, which the
 * accessors below read. settings must be assigned before any load, since every path is built from
 * settings.id, and the database callbacks update the shared fields and raise the events from task
 * continuations.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Firebase.Database;
using FirebaseBackend;
using Newtonsoft.Json;
using UnityEngine;

public class TournamentData : IDisposable
{
    /// <summary>
    /// Room players as deserialized from the progress-ordered query, lowest progress first; rebuilt
    /// on each room fetch.
    /// </summary>
    private List<UserTournamentData> participants = new List<UserTournamentData>();
    /// <summary>
    /// Same players with the highest progress first, and the leader removed after ranking, so index
    /// 0 is the second-placed player.
    /// </summary>
    private List<UserTournamentData> participantRank = new List<UserTournamentData>();
    /// <summary>
    /// Total players in the tournament; stays -1 until a count snapshot has been read, and a
    /// missing count is stored as 0.
    /// </summary>
    private int numOfTournamentParticipants = -1;
    private int numOfRoomParticipants = 0;
    
    /// <summary>
    /// Maps a progress value to its dense rank, so tied players share a rank: progress 50, 30, 30,
    /// 10 gives 50 rank 1, 30 rank 2, 10 rank 3.
    /// </summary>
    public Dictionary<int, int> progressRankDict = new Dictionary<int, int>();
    public TournamentSetting settings;
    public UserTournamentData myTournamentData;
    public UserTournamentData firstRankTournamentData;
    private bool tournamentEventCalled;
    private bool userDataFetched;
    private bool participantDataFetched;

    private DatabaseReference myPlayerDbRef;
    private DatabaseReference playerDbRef;
    private DatabaseReference tournamentParticipantsCountDbRef;

    private DatabaseReference roomParticipantsRef;
    private DatabaseReference roomCountRef;

    public event RoomParticipantChangedEvent RoomParticipantChanged;
    public event TournamentUserDataFetchedEvent TournamentUserDataFetched;
    public event MyTournamentDataChangedEvent MyTournamentDataChanged;

    public delegate void RoomParticipantChangedEvent(int index);

    public delegate void TournamentUserDataFetchedEvent(TournamentData tournamentData);

    public delegate void MyTournamentDataChangedEvent(TournamentData tournamentData);

    /// <summary>
    /// Starting point of a load: needs settings set and a signed-in Firebase user, and keeps the
    /// player and count references for later reads. On a failed read only an error is logged and
    /// OnComplete is not called.
    /// </summary>
    public void LoadMyProgressInThisTournament(Action OnComplete = null)
    {
        var firebaseUserId = FirebaseManager.Instance.Auth.GetFirebaseUser().UserId;

        myPlayerDbRef = FirebaseDatabase.DefaultInstance.GetReference("tournament/" + settings.id + "/players/" + firebaseUserId);
        tournamentParticipantsCountDbRef = FirebaseDatabase.DefaultInstance.GetReference("tournament/" + settings.id + "/participantsCount");

        myPlayerDbRef.GetValueAsync().ContinueWith(task =>
        {
            if (task.IsFaulted)
            {
                Debug.LogError("Failed to get Room participants Reference");
            }
            else
            {
                OnTournamentDataChanged(task.Result, OnComplete);
            }
        });
    }

    /// <summary>
    /// Writes one child value under the current player's node, so reference "progress" writes
    /// tournament/&lt;id&gt;/players/&lt;uid&gt;/progress. OnComplete receives null on success, the
    /// task's exception on fault and a one-item AggregateException on cancel; with a null reference
    /// or value nothing is written and OnComplete is not called.
    /// </summary>
    public void UpdateMyTournamentPlayerData(string reference, object value, Action<AggregateException> OnComplete = null)
    {
        if(reference == null || value == null)
        {
            return;
        }
        
        var firebaseUserId = FirebaseManager.Instance.Auth.GetFirebaseUser().UserId;

        playerDbRef = FirebaseDatabase.DefaultInstance.GetReference("tournament/" + settings.id + "/players/" + firebaseUserId + "/" + reference);

        playerDbRef.SetValueAsync( value).ContinueWith(task =>
        {
            if (task.IsFaulted)
            {
                foreach (Exception e in task.Exception.InnerExceptions)
                {
                    Debug.Log(e);
                }

                if(OnComplete != null)
                {
                    OnComplete(task.Exception);
                }
            }
            else if (task.IsCanceled)
            {
                if(OnComplete != null)
                {
                    OnComplete(new AggregateException(new List<Exception>{new Exception("Request Cancelled")}));
                }
            }
            else
            {
                if(OnComplete != null) OnComplete(null);
            }
        });
    }

    /// <summary>
    /// Drops the references and empties the collections; afterwards participants, participantRank
    /// and progressRankDict are null, so any later load or accessor that touches them throws.
    /// </summary>
    public void Dispose()
    {
        if (myPlayerDbRef != null)
        {
            myPlayerDbRef = null;
        }

        if (tournamentParticipantsCountDbRef != null)
        {
            tournamentParticipantsCountDbRef = null;
        }

        if (roomParticipantsRef != null)
        {
            roomParticipantsRef = null;
        }

        if (roomCountRef != null)
        {
            roomCountRef = null;
        }

        settings = null;

        participants.Clear();
        participants = null;

        participantRank.Clear();
        participantRank = null;
        
        progressRankDict.Clear();
        progressRankDict =null;

        myTournamentData = null;
    }
    
    private void OnTournamentDataChanged(DataSnapshot snap, Action OnComplete = null)
    {
        if (snap != null && snap.Value != null)
        {
            // Identity fields from the previous copy, carried over when the new snapshot leaves
            // them empty.
            string lastKnownUserId = string.Empty;
            string lastKnownRoom = string.Empty;
            string lastKnownFacebookId = string.Empty;
            
            if (myTournamentData != null)
            {
                lastKnownUserId = myTournamentData.userId;
                lastKnownRoom = myTournamentData.room;
                lastKnownFacebookId = myTournamentData.facebookId;
            }
            
            myTournamentData = JsonConvert.DeserializeObject<UserTournamentData>(snap.GetRawJsonValue());
            myTournamentData.userId = snap.Key;

            if (string.IsNullOrEmpty(myTournamentData.userId)) myTournamentData.userId = lastKnownUserId;
            if (string.IsNullOrEmpty(myTournamentData.room)) myTournamentData.room = lastKnownRoom;
            if (string.IsNullOrEmpty(myTournamentData.facebookId)) myTournamentData.facebookId = lastKnownFacebookId;

            // With a room, OnComplete is handed to the room load instead of the count read, so it
            // fires once the room ranking is built; without a room it fires after the count read.
            if (!string.IsNullOrEmpty(myTournamentData.room))
            {
                tournamentParticipantsCountDbRef.GetValueAsync().ContinueWith(task =>
                {
                    if (task.IsFaulted)
                    {
                        Debug.LogError("Failed to get Tournament participants Reference");
                    }
                    else
                    {
                        OnTournamentParticipantsCountChanged(task.Result);
                    }
                });

                LoadParticipant(OnComplete);
            }
            else
            {
                tournamentParticipantsCountDbRef.GetValueAsync().ContinueWith(task =>
                {
                    if (task.IsFaulted)
                    {
                        Debug.LogError("Failed to get Tournament participants Reference");
                    }
                    else
                    {
                        OnTournamentParticipantsCountChanged(task.Result, OnComplete);
                    }
                });
            }

            // The flag is set and the event raised right after the reads are started, so handlers
            // see the new record before the count or room data has arrived.
            userDataFetched = true;

            if (MyTournamentDataChanged != null)
            {
                MyTournamentDataChanged( this);
            }
        }
        else
        {
            // No record yet: before the end date a fresh local record with progress 0 and rank -1
            // is used for the player; after the end only OnComplete runs and the fetched flag is
            // left as it was.
            if (!IsTournamentEnded)
            {
                // first time user joined tournament will give progress value of 0
                myTournamentData = new UserTournamentData();
                myTournamentData.userId = FirebaseManager.Instance.Auth.GetFirebaseUser().UserId;
                
                tournamentParticipantsCountDbRef.GetValueAsync().ContinueWith(task =>
                {
                    if (task.IsFaulted)
                    {
                        Debug.LogError("Failed to get Tournament participants Reference");
                    }
                    else
                    {
                        OnTournamentParticipantsCountChanged(task.Result, OnComplete);
                    }
                });
                
                userDataFetched = true;
            }
            else
            {
                OnComplete?.Invoke();
            }
        }
    }


    /// <summary>
    /// Stores the count, with a missing value counted as 0, raises TournamentUserDataFetched and
    /// then calls OnComplete; a null snapshot goes straight to OnComplete.
    /// </summary>
    private void OnTournamentParticipantsCountChanged(DataSnapshot snap, Action OnComplete = null)
    {
        if (snap != null)
        {
            if (snap.Value == null)
            {
                numOfTournamentParticipants = 0;
            }
            else
            {
                numOfTournamentParticipants = int.Parse(snap.Value.ToString());
            }

            if (TournamentUserDataFetched != null)
            {
                TournamentUserDataFetched(this);
            }
            
            OnComplete?.Invoke();
        }
        else
        {
            OnComplete?.Invoke();
        }
    }

    /// <summary>
    /// Room type is the text after the first '|' in the room id: room "a|b" gives "b", and a room
    /// with no '|' gives the whole id, since IndexOf returns -1 and the start becomes 0.
    /// </summary>
    private void LoadParticipant(Action OnComplete = null)
    {
        int typeStartIndex = myTournamentData.room.IndexOf('|') + 1;
        var typeLength = myTournamentData.room.Length - typeStartIndex;
        
        string roomType = myTournamentData.room.Substring(typeStartIndex, typeLength);
        
        FetchParticipants(roomType, OnComplete);
    }

    /// <summary>
    /// Path is rooms/&lt;type&gt;/roomIds/&lt;room&gt;/players. If the result does not exist yet
    /// the same query is sent again; once it exists the list is ranked and
    /// TournamentUserDataFetched is raised after OnTournamentChildUpdated returns, so the event can
    /// fire a second time after the count read's own raise.
    /// </summary>
    private void FetchParticipants(string currentRoomType, Action OnComplete = null)
    {
        roomParticipantsRef = FirebaseDatabase.DefaultInstance.GetReference("tournament/" + settings.id + "/rooms/" + currentRoomType
                                                                            + "/roomIds/" + myTournamentData.room + "/players");

        Query query = roomParticipantsRef.OrderByChild("progress");

        query.GetValueAsync().ContinueWith(task =>
        {
            if (task.IsFaulted)
            {
                Debug.LogError("Failed to get Room participants Reference");
            }
            else
            {
                if (!task.Result.Exists)
                {
                    FetchParticipants(currentRoomType, OnComplete);
                }
                else
                {
                    OnTournamentChildUpdated(task.Result, OnComplete);

                    if (TournamentUserDataFetched != null)
                    {
                        TournamentUserDataFetched(this);
                    }
                }
            }
        });
    }

    /// <summary>
    /// Re-reads the total count through OnTournamentParticipantsCountChanged, so it raises
    /// TournamentUserDataFetched; on a failed read it only logs and OnComplete is not called.
    /// </summary>
    public void FetchParticipantsCount(Action OnComplete = null)
    {
        tournamentParticipantsCountDbRef.GetValueAsync().ContinueWith(task =>
        {
            if (task.IsFaulted)
            {
                Debug.LogError("Failed to get Tournament participants Reference");
            }
            else
            {
                OnTournamentParticipantsCountChanged(task.Result, OnComplete);
            }
        });
    }

    private void OnTournamentChildUpdated(DataSnapshot snap, Action OnComplete = null)
    {
        if (snap != null)
        {
            if (snap.Value != null)
            {
                
                int i = 0;

                participants.Clear();
                participantRank.Clear();
                progressRankDict.Clear();
                
                // Each child keeps its query order; userId comes from the child key and room is
                // copied from the player's own record.
                foreach (var data in snap.Children.ToList())
                {
                    participants.Add(JsonConvert.DeserializeObject<UserTournamentData>(data.GetRawJsonValue()));
                    participants[i].userId = data.Key;
                    participants[i].room = myTournamentData.room;
                    i++;
                }
                

                UserTournamentData user = participants.Find(x => x.userId == myTournamentData.userId);

                //incase the user data is not updated during this fetch
                if(user == null)
                {
                    // The whole room load starts over and ranking is skipped, leaving
                    // progressRankDict empty until a fetch contains the player.
                    LoadParticipant(OnComplete);
                    return;
                }
                
                // Walks from the end of the ascending list, giving each new progress value the
                // next rank, so ties share a rank and the next distinct value gets only one more.
                int checkRank = 0;
                for (int j = 0; j < participants.Count; j++)
                {
                    if (!progressRankDict.ContainsKey(participants[participants.Count - j - 1].progress))
                    {
                        checkRank++;
                        progressRankDict.Add(participants[participants.Count - j - 1].progress, checkRank);
                    }
                }

                // Reversed copy puts the highest progress first; the leader is copied into
                // firstRankTournamentData before being removed from this list.
                participantRank.AddRange(participants);
                participantRank.Reverse();
                
                
                numOfRoomParticipants = participants.Count;


                firstRankTournamentData = new UserTournamentData()
                {
                    rank = participantRank[0].rank,
                    userId = participantRank[0].userId,
                    room = participantRank[0].room,
                    progress = participantRank[0].progress,
                    facebookId = participantRank[0].facebookId,
                    playerName = participantRank[0].playerName,
                    hasClaimed = participantRank[0].hasClaimed,
                    hasJoined = participantRank[0].hasJoined
                };

                participantRank.RemoveAt(0);
                
                // Refreshes the total count without raising TournamentUserDataFetched, and
                // OnComplete below runs without waiting for it.
                FetchTournamentParticipantsCount();

                OnComplete?.Invoke();
            }
        }
    }

    /// <summary>
    /// True from countdown start through the end date, both ends inclusive.
    /// </summary>
    public bool IsActive => settings.countdownStartDate <= Singleton<Core>.Instance.timeManager.GetCurrentTime()
                            && settings.endDate >= Singleton<Core>.Instance.timeManager.GetCurrentTime();

    /// <summary>
    /// maxParticipant -1 means no cap; while the count is still -1 the check is false for any cap
    /// of 0 or more.
    /// </summary>
    public bool IsMaxParticipantExceeded => (settings.maxParticipant != -1) && (numOfTournamentParticipants >= settings.maxParticipant);

    /// <summary>
    /// Unlike FetchParticipantsCount, raises no event, leaves the count unchanged on fault, cancel
    /// or a null result, and calls OnComplete in every case.
    /// </summary>
    public void FetchTournamentParticipantsCount(Action OnComplete = null)
    {
        tournamentParticipantsCountDbRef.GetValueAsync().ContinueWith(task =>
        {
            if (!task.IsFaulted && !task.IsCanceled && task.Result != null)
            {
                if (task.Result.Value == null)
                {
                    numOfTournamentParticipants = 0;
                }
                else
                {
                    numOfTournamentParticipants = int.Parse(task.Result.Value.ToString());
                }
            }

            OnComplete?.Invoke();
        });
    }

    public int RoomParticipantCount => numOfRoomParticipants;

    public int TournamentParticipantCount => numOfTournamentParticipants;

    /// <summary>
    /// Returns -1 for a progress value not seen in the last ranked room fetch.
    /// </summary>
    public int GetRank(int progress)
    {
        if (!progressRankDict.ContainsKey(progress))
        {
            return -1;
        }
            
        return progressRankDict[progress];
        
    }

    /// <summary>
    /// Index is into the list without the leader, so index 0 is the second-placed player; -1, the
    /// value MyRankIndex gives when not found, and indexes past the end return null.
    /// </summary>
    public UserTournamentData GetParticipantInIndex(int index)
    {
        if (index == -1)
        {
            return null;
        }
            
        if (participantRank.Count <= index)
        {
            return null;
        }
            
        return participantRank[index];
    }

    /// <summary>
    /// Index of the current player in the list without the leader; -1 both when the player is not
    /// in the room list and when the player is the leader.
    /// </summary>
    public int MyRankIndex
    {
        get
        {
            var userID = FirebaseManager.Instance.Auth.GetFirebaseUser().UserId;
            return participantRank.FindIndex(x => x.userId == userID);
        }
    }

    public bool IsTournamentEnded => settings.endDate < Singleton<Core>.Instance.timeManager.GetCurrentTime();

    public bool IsTournamentDataFetched => userDataFetched;

    /// <summary>
    /// At exactly startDate both this and IsTournamentOnGoing are true, since both bounds are
    /// inclusive.
    /// </summary>
    public bool IsTournamentInCountdown => settings.countdownStartDate <= Singleton<Core>.Instance.timeManager.GetCurrentTime() &&
                                               Singleton<Core>.Instance.timeManager.GetCurrentTime() <= settings.startDate;
    public int MinimumProgressToJoin => settings.progressRequiredToJoin;

    public bool IsTournamentOnGoing => settings.startDate <= Singleton<Core>.Instance.timeManager.GetCurrentTime() &&
                                       Singleton<Core>.Instance.timeManager.GetCurrentTime() <= settings.endDate;

    /// <summary>
    /// Seconds until start and until end; they go negative once those dates pass.
    /// </summary>
    public double CountdownTournamentTimeLeft => settings.startDate.Subtract(Singleton<Core>.Instance.timeManager.GetCurrentTime()).TotalSeconds;
    public double TournamentTimeLeft => settings.endDate.Subtract(Singleton<Core>.Instance.timeManager.GetCurrentTime()).TotalSeconds;
}

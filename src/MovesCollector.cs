/*
 * Loads a list of timed events from remote settings or a testing file, keeps the unexpired ones
 * and makes the one with the earliest start the active event. It then tracks the player's
 * collected moves toward that event's target. The count, the event id and the claim flag live in
 * SaveManager's private player data, and changes made here are saved locally and pushed to
 * Firebase. Init must run before the count or the active event is used. AddMovesCount records the
 * before and after values that the window animates between.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System;
using UnityEngine;
using Newtonsoft.Json;

public class MovesCollector : MonoBehaviour
{
	/// <summary>
	/// One event entry as deserialized from the JSON array; both dates are read through
	/// MicrosecondEpochConverter.
	/// </summary>
	[Serializable]
	public class MovesCollectorClass
	{
		public int id;

		[JsonConverter(typeof(MicrosecondEpochConverter))]
		public DateTime startDate;

		[JsonConverter(typeof(MicrosecondEpochConverter))]
		public DateTime endDate;

		public int totalTargetMoves;
		public string reward;

		/// <summary>
		/// Expired is checked first, so an event past its end never reports OnProgress; before its
		/// start, or exactly at it, the result is NotReady.
		/// </summary>
		[JsonIgnore]
		public EventStatus Status
		{
			get
			{
				if (HasExpired())
				{
					return EventStatus.Expired;
				}

				if (IsReady())
				{
					return EventStatus.OnProgress;
				}

				return EventStatus.NotReady;
			}
		}

		/// <summary>
		/// True only once startDate is strictly earlier than the time manager's current time.
		/// </summary>
		public bool HasStart()
		{
			var value = startDate.CompareTo(Core.Instance.timeManager.GetCurrentTime());
			return value < 0;
		}

		public bool HasExpired()
		{
			var value = endDate.CompareTo(Core.Instance.timeManager.GetCurrentTime());
			return value < 0;
		}

		/// <summary>
		/// Seconds until endDate, or -1 once the end has passed.
		/// </summary>
		public double GetEventTimeLeft()
		{
			if (HasExpired())
			{
				return -1;
			}

			return endDate.Subtract(Core.Instance.timeManager.GetCurrentTime()).TotalSeconds;
		}

		public bool IsReady()
		{
			return HasStart() && !HasExpired();
		}
	}

	private const int UNLOCK_LEVEL = 30;
	public static readonly bool TESTING_MODE = false;

	static MovesCollector _instance = null;

	public int movesLeft;
	public int movesCountBeforeAddMovesLeft;

	public Dictionary<int, MovesCollectorClass> unexpiredEvent = new Dictionary<int, MovesCollectorClass>();

	public MovesCollectorClass currentActiveEvent;
	public List<MovesCollectorClass> eventList;
	public RegularData reward;

	/// <summary>
	/// Created on first access as a new GameObject and kept across scene loads with
	/// DontDestroyOnLoad.
	/// </summary>
	public static MovesCollector Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new GameObject("MovesCollector").AddComponent<MovesCollector>();
				DontDestroyOnLoad(_instance);
			}

			return _instance;
		}
	}

	public bool Initialized
	{
		get; set;
	}

	/// <summary>
	/// Backed by the saved player data rather than a field. The setter clamps to the active event's
	/// target (target 50 and a set of 62 stores 50), then saves and pushes the clamped value; it
	/// reads currentActiveEvent, so an active event must be set first.
	/// </summary>
	public int currentMovesCount
	{
		get
		{
			return SaveManager.playerData.privateData.movesCollectorCurrentMovesCount;
		}
		set
		{
			SaveManager.playerData.privateData.movesCollectorCurrentMovesCount = value;
			if (SaveManager.playerData.privateData.movesCollectorCurrentMovesCount > currentActiveEvent.totalTargetMoves)
			{
				SaveManager.playerData.privateData.movesCollectorCurrentMovesCount = currentActiveEvent.totalTargetMoves;
			}

			//save
			SaveManager.SaveGame(true, false, true);
			FirebaseBackend.FirebaseManager.Instance.UpdatePlayerData(new Dictionary<string, object>
			{
				{"private/bt", SaveManager.playerData.privateData.movesCollectorCurrentMovesCount},
			});
		}
	}

	/// <summary>
	/// After a successful run, Initialized blocks further calls, so testing data passed later is
	/// ignored. When remote settings return an empty array it returns before Initialized is set, so
	/// the collector stays uninitialized.
	/// </summary>
	public void Init(string testingData = null)
	{
		if (Initialized)
		{
			return;
		}

		currentActiveEvent = null;

		MovesCollectorClass[] listData;
		if (string.IsNullOrEmpty(testingData))
		{
			var eventData = Core.Instance.remoteSettingsController.GetStringValue("movescollector_data", "[]");
			if (eventData == "[]")
			{
				return;
			}

			listData = JsonConvert.DeserializeObject<MovesCollectorClass[]>(eventData);
		}
		else
		{
			listData = JsonConvert.DeserializeObject<MovesCollectorClass[]>(testingData);
		}

		eventList = listData.ToList();

		// Selects the unexpired event with the smallest startDate; on equal starts the earlier
		// list entry wins, since a start is replaced only by a strictly earlier one. Example:
		// starts of 300, 100 and 200 select the second. Dictionary.Add throws on a duplicate id.
		DateTime earliestDate = DateTime.MinValue;
		foreach (var i in eventList)
		{
			if (i.HasExpired())
			{
				continue;
			}

			unexpiredEvent.Add(i.id, i);

			if (earliestDate == DateTime.MinValue)
			{
				earliestDate = i.startDate;
				currentActiveEvent = i;
			}
			else if (earliestDate.CompareTo(i.startDate) > 0)
			{
				earliestDate = i.startDate;
				currentActiveEvent = i;
			}
		}

		if (currentActiveEvent != null)
		{
			// A new event id resets saved progress: the count setter saves and pushes the 0, then
			// the id and the claim flag are saved and pushed together.
			if (SaveManager.playerData.privateData.movesCollectorID != currentActiveEvent.id)
			{
				SaveManager.playerData.privateData.movesCollectorID = currentActiveEvent.id;
				currentMovesCount = 0;

				SaveManager.playerData.privateData.movesCollectorClaim = false;

				//reset values without saving
				movesCountBeforeAddMovesLeft = 0;
				movesLeft = 0;

				//save
				SaveManager.SaveGame(true, false, true);
				FirebaseBackend.FirebaseManager.Instance.UpdatePlayerData(new Dictionary<string, object>
				{
					{"private/bu", SaveManager.playerData.privateData.movesCollectorID},
					{"private/bv", SaveManager.playerData.privateData.movesCollectorClaim},
				});
			}

			// Only the first parsed reward is kept; it is null if the string parses to nothing.
			reward = Utilities.ParseRegular(currentActiveEvent.reward, ParseRegularFormat.NormalWithAmount).FirstOrDefault();
		}

		Initialized = true;
	}

	/// <summary>
	/// Initialized and IsAnyEventAvailable come first so the short circuit stops before
	/// currentActiveEvent is dereferenced.
	/// </summary>
	public bool CanPopUpWindow()
	{
		return Initialized && IsAnyEventAvailable() && HasUnlocked() && currentActiveEvent.Status == EventStatus.OnProgress && !IsComplete();
	}

	public void InitTestingMode()
	{
		StartCoroutine(LoadTestingData());
	}

	public bool IsAnyEventAvailable()
	{
		return currentActiveEvent != null;
	}

	public bool HasUnlocked()
	{
		return SaveManager.playerData.publicData.currentLevelPlayed >= UNLOCK_LEVEL;
	}

	IEnumerator LoadTestingData()
	{
		var filePath = Path.Combine(Application.streamingAssetsPath, "MovesCollectorTesting.txt");
		// Paths with a URL scheme, such as streaming assets inside an Android package, cannot be
		// read with File, so they are fetched with WWW and polled once per frame.
		if (filePath.Contains("://"))
		{
			WWW www = new WWW(filePath);
			while (!www.isDone)
			{
				yield return 0;
			}
			Init(www.text);
		}
		else
		{
			Init(File.ReadAllText(filePath));
		}
	}

	/// <summary>
	/// Keeps the count from before the addition so the window can animate from it. Example: count
	/// 40, move 15 and target 50 store before=40, movesLeft=15 and a clamped count of 50.
	/// </summary>
	public void AddMovesCount(int move)
	{
		if (!IsAnyEventAvailable())
		{
			return;
		}

		movesLeft = move;

		movesCountBeforeAddMovesLeft = currentMovesCount;
		currentMovesCount += movesLeft;
	}

	public bool IsComplete()
	{
		return currentMovesCount >= currentActiveEvent.totalTargetMoves;
	}
}

/*
 * Counts in-game events per play session. NewGameSession starts a fresh counter dictionary copied
 * from the defaults and appends it to a history capped at MAX_SESSION_SAVED. Add increments the
 * current session's counter for a given Status.
 */
using System.Collections.Generic;

public enum Status : int {
  generate_tile,
  generate_tile_red,
  generate_tile_blue,
  generate_tile_yellow,
  generate_tile_purple,
  generate_tile_green,
  generate_tile_cyan,
  generate_drill,
  generate_bomb,
  generate_battery,
  destroy_tile_red,
  destroy_tile_green,
  destroy_tile_blue,
  destroy_tile_yellow,
  destroy_tile_purple,
  destroy_tile_cyan,
  sell_drill,
  sell_battery,
  sell_bomb,
  go_down,
  go_up,
  sell_item,
  spin,
  final_score,
  highest_combo,
  highest_stage,
  earn_points
}

public class GameStatus {
  public const int MAX_SESSION_SAVED = 10;

  private static GameStatus _Instance;

  private List<Dictionary<Status, int>> gameStatuses;
  private Dictionary<Status, int> gameStatus;

  /// <summary>
  /// Holds only nine of the Status values. Add on any other value throws KeyNotFoundException,
  /// because += reads the entry before writing it.
  /// </summary>
  private readonly Dictionary<Status, int> defaultStatus;

  public GameStatus() {
    gameStatuses = new List<Dictionary<Status, int>>();

    defaultStatus = new Dictionary<Status, int>()
    {
      { Status.generate_drill, 0 },
      { Status.generate_bomb, 0 },
      { Status.generate_battery, 0 },
      { Status.destroy_tile_red, 0 },
      { Status.destroy_tile_green, 0 },
      { Status.destroy_tile_blue, 0 },
      { Status.destroy_tile_yellow, 0 },
      { Status.destroy_tile_purple, 0 },
      { Status.destroy_tile_cyan, 0 },
    };
  }

  public static GameStatus Instance {
    get {
      if (_Instance == null) {
        _Instance = new GameStatus();
      }

      return _Instance;
    }
  }

  public int SessionCount {
    get {
      return gameStatuses.Count;
    }
  }

  public Dictionary<Status, int> CurrentSessionStatus {
    get {
      return gameStatus;
    }
  }

  public Dictionary<Status, int> GetSessionStatus(int index) {
    return gameStatuses[index];
  }

  public void NewGameSession() {
    // A copy, so increments never touch defaultStatus. Calling Add before the first NewGameSession
    // throws, because gameStatus is still null.
    gameStatus = new Dictionary<Status, int>(defaultStatus);
    gameStatuses.Add(gameStatus);

    // Drops the oldest session. After the 11th call the list holds sessions 2–11, and
    // GetSessionStatus(0) returns the oldest one kept.
    if (gameStatuses.Count > MAX_SESSION_SAVED) {
      gameStatuses.RemoveAt(0);
    }
  }

  public void Add(Status status, int value = 1) {
    gameStatus[status] += value;
  }
}

/// <summary>
/// Top-level state values for Manager, which sets GAME_MAIN in Awake.
/// </summary>
[System.Serializable]
public enum STATE {
	NONE = 0,
	GAME_MAIN = 1,
}

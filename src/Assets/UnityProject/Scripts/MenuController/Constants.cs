// The game's fixed values: modes, rewards and the HUD's messages.
public static class Constants
{
	public enum GAME_MODE
	{
		NORMAL,
		FUN,
		FREE,
		KIDS,
		INVINCIBLE,
		FREE_RIDE
	}

	/// <summary>
	/// A static field shared across scenes that starts as NORMAL; it is mutable, not a constant.
	/// </summary>
	public static GAME_MODE GameMode = GAME_MODE.NORMAL;

	// Coins for a level won with one, two or three stars.
	public static readonly int[] LEVELCOMPLETEREWARD = { 500, 1000, 1500 };

	/// <summary>
	/// Shared mutable message text that starts empty.
	/// </summary>
	public static string POPUP_MESSAGE = string.Empty;

	/// <summary>
	/// The leading space lets it follow a number directly, so 10 becomes "10 XP".
	/// </summary>
	public const string xp = " XP";
	public const int beltXP = 10;
	public const int indiXP = 10;
	public const int nocrossingXP = 20;
	public const int signalXP = 20;
	public const int speedXP = 10;
	public const int collisionXP = 30;

	public const string msgBeltError = "Fasten your seat belt!";
	public const string msgBeltCor = "Seat belt fastened";
	public const string msgIndiError = "Wrong indicator!";
	public const string msgnoIndiError = "Indicate before you turn!";
	public const string msgIndiCor = "Right indicator";
	public const string msgNoCrossingError = "No crossing here!";
	public const string msgSignalError = "You jumped the signal!";
	public const string msgSignalCor = "Signal obeyed";
	public const string msgSpeedError = "Too fast!";
	public const string msgCollision = "Collision!";
}

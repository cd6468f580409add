using UnityEngine;

namespace CarDestructionLeague
{
	// The unlock-modes popup: the mode the player asked to unlock.
	public class UnlockModesEventListner : MonoBehaviour
	{
		public static Constants.GAME_MODE mode;
	}
}

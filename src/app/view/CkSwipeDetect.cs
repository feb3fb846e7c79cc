using UnityEngine;

namespace com.quaretra.superstar.app.view
{
	/// <summary>
	/// Sits on a lobby ranking row; tells which board the row belongs to.
	/// </summary>
	public class CkSwipeDetect : MonoBehaviour
	{
		// True for a row of the daily board, false for the weekly one.
		public bool DailyRank;
	}
}

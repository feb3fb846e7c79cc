using UnityEngine;

namespace com.quaretra.superstar.app.view.user
{
	/// <summary>
	/// Sits on the gold reward; its animation raises IsStart when the count-up should begin.
	/// </summary>
	public class GoldAnim : MonoBehaviour
	{
		public bool IsStart;

		/// <summary>
		/// The animation's clips are empty, so the count-up begins as soon as the gold reward is
		/// shown.
		/// </summary>
		void OnEnable()
		{
			IsStart = true;
		}
	}
}

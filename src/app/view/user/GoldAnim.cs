using UnityEngine;

namespace com.quaretra.superstar.app.view.user
{
	/// <summary>
	/// Sits on the gold reward; its animation raises IsStart when the count-up should begin.
	/// </summary>
	public class GoldAnim : MonoBehaviour
	{
		public bool IsStart;
	}
}

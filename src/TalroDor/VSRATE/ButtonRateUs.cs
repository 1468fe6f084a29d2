/*
 * Forwards a UI click to RateUsManager.OpenRateUsURL through a public handler.
 */
using UnityEngine;

namespace TalroDor.VSRATE {
	public class ButtonRateUs : MonoBehaviour {

		public void OnClikedRateUs()
		{
			RateUsManager.OpenRateUsURL ();
		}
	}
}

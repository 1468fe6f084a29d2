/*
 * Forwards a UI click to RateUsManager.HideRateUsWindows through a public handler.
 */
using UnityEngine;

namespace TalroDor.VSRATE {
	public class ButtonClose : MonoBehaviour {

		public void OnClickedClose()
		{
			RateUsManager.HideRateUsWindows ();
		}
	}
}

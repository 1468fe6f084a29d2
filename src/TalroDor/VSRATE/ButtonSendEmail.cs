/*
 * Forwards a UI click to RateUsManager.SendEmail through a public handler.
 */
using UnityEngine;

namespace TalroDor.VSRATE {
	public class ButtonSendEmail : MonoBehaviour {

		public void OnClikedSendEmail()
		{
			RateUsManager.SendEmail ();
		}
	}
}

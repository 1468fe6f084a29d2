/*
 * A toggle button that shows or hides the rating windows through RateUsManager, and relabels
 * itself every frame to match their visibility.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TalroDor.VSRATE {
	public class ButtonShowRatingWindows : MonoBehaviour {

		public Text text;
		
		/// <summary>
		/// Polling each frame keeps the label correct even when other code changes the windows'
		/// visibility.
		/// </summary>
		void Update()
		{
			SetText ();
		}

		public void OnClicked()
		{
			RateUsManager.ShowRateUs (!RateUsManager.RateUsIsVisible ());
		}

		private void SetText()
		{
			if(RateUsManager.RateUsIsVisible ())
				text.text = "Hide Rating Windows";
			else
				text.text = "Show Rating Windows";
		}

	}

}

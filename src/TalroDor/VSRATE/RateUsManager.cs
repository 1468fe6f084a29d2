using UnityEngine;

namespace TalroDor.VSRATE {
	/// <summary>
	/// The rate-us window: the buttons and MainController reach it through static calls.
	/// </summary>
	public class RateUsManager : MonoBehaviour {

		public GameObject rate_window;
		public string rate_url;
		public string email;

		static RateUsManager instance;

		void Awake()
		{
			instance = this;
		}

		public static void ShowRateUsMessage()
		{
			ShowRateUs (true);
		}

		public static void HideRateUsWindows()
		{
			ShowRateUs (false);
		}

		public static void ShowRateUs(bool show)
		{
			instance.rate_window.SetActive (show);
		}

		public static bool RateUsIsVisible()
		{
			return instance.rate_window.activeSelf;
		}

		/// <summary>
		/// Opens the store page and remembers that the player rated, so Win stops offering it.
		/// </summary>
		public static void OpenRateUsURL()
		{
			Application.OpenURL (instance.rate_url);
			PlayerPrefs.SetInt ("RateUs", 1);
			PlayerPrefs.Save ();
			HideRateUsWindows ();
		}

		public static void SendEmail()
		{
			Application.OpenURL ("mailto:" + instance.email + "?subject=Feedback");
		}
	}
}

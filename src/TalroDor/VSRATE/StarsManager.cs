/*
 * Draws a row of rating stars by fading their Image alpha and broadcasts each chosen rating
 * through a static event. Awake hides all stars, and each click fills them up to the clicked
 * index.
 */
using UnityEngine;


namespace TalroDor.VSRATE {
	public class StarsManager : MonoBehaviour {

		public delegate void OnNewratingEventHandler (int index);
		/// <summary>
		/// The event is static, so subscribers hear every StarsManager instance. It receives the
		/// zero-based star index.
		/// </summary>
		public static event OnNewratingEventHandler onNewratingEvent;

		public GameObject[] stars;

		void Awake()
		{
			for (int i = 0; i < stars.Length; i++)
				SetColorAlpha (stars [i], 0.0f);
		}

		/// <summary>
		/// num must be below stars.Length. For example, with 5 stars and num = 2, stars 0–2 become
		/// opaque, stars 3–4 become clear, and 2 is sent to the event.
		/// </summary>
		public void OnClicked(int num)
		{
			for (int i = 0; i <= num; i++) 
				SetColorAlpha (stars [i], 1.0f);

			for (int i = num + 1; i < stars.Length; i++)
				SetColorAlpha (stars [i], 0.0f);

			if (onNewratingEvent != null)
				onNewratingEvent (num);
		}

		private void SetColorAlpha(GameObject obj, float alpha)
		{
			// Color is a struct, so it is copied, changed and assigned back. Each star needs an
			// Image component.
			Color alphaColor = obj.GetComponent<UnityEngine.UI.Image>().color;
			alphaColor.a = alpha;
			obj.GetComponent<UnityEngine.UI.Image>().color = alphaColor;
		}
	}

}

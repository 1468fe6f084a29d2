/*
 * A canvas raycast filter that rejects every screen point, so raycasts skip this graphic. It logs
 * the point on each test.
 */
using UnityEngine;
namespace TalroDor.VSRATE {
	public class GraphicIgnoreRaycast : MonoBehaviour, ICanvasRaycastFilter {

		public bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera)
		{
			print ("screenPoint = " + screenPoint);

			return false;
		}
	
	}
}

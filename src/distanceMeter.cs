/*
 * Shows a km distance that follows camera zoom, mapping the camera's z between the globe's min and
 * max zoom onto maxKM down to minKM, rewriting the text only when zoom changes.
 */
using UnityEngine;

public class distanceMeter : MonoBehaviour {
	public TextMesh txt_distance;
	[Header("Debug Values. Only for Display")]
	public float distanceDebug;
	public float zoomFactor;
	[System.NonSerialized]
	public ingameDummy m_ingameDummy;
	
	
	float currentZoomFactor;

	public float minKM = 260;
	public float maxKM = 3000;

	void Update () {
		if (m_ingameDummy != null) {
			zoomFactor = (Camera.main.transform.position.z - m_ingameDummy.globe.minZoom) / (m_ingameDummy.globe.maxZoom - m_ingameDummy.globe.minZoom);
			if (zoomFactor != currentZoomFactor) {
				currentZoomFactor = zoomFactor;
				// A zoomFactor of 0 gives maxKM and 1 gives minKM; 0.5 with the defaults gives 260
				// + 0.5 * 2740 = 1630 km.
				distanceDebug = minKM + (1 - zoomFactor) * (maxKM - minKM);
				if (txt_distance != null) {
					txt_distance.text = dummyValues.getStringValue((int)distanceDebug) + " km";
				}
			}
		}
	}
}

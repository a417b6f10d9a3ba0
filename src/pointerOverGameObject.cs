/*
 * Reports whether any raycaster of the current EventSystem hits something under the mouse
 * position; EventSystem.current must be set.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class pointerOverGameObject
{
	public static bool isPointerOverUIObject()
	{
		PointerEventData eventData = new PointerEventData(EventSystem.current);
		eventData.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
		List<RaycastResult> results = new List<RaycastResult>();
		EventSystem.current.RaycastAll(eventData, results);
		return results.Count > 0;
	}
}

/*
 * Applies a sorting layer name and order to this object's Renderer on Start, in edit mode too;
 * setLayer can be called again after changing them.
 */
using UnityEngine;

[ExecuteInEditMode]
public class setSortingLayer : MonoBehaviour
{
	public string sortingLayer = "Default";
	public int sortingOrder;

	private Renderer render;

	private void Start()
	{
		render = GetComponent<Renderer>();

		setLayer();
	}

	public void setLayer()
	{
		if (render == null)
		{
			render = GetComponent<Renderer>();
		}
		render.sortingLayerName = sortingLayer;
		render.sortingOrder = sortingOrder;
	}
}

/*
 * Pushes tintColor and two progress values into the _TintColor, _Progress1 and _Progress2 shader
 * properties of this UI graphic's material, only when a value changes, and runs in edit mode too.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class spriteMaterialAnimation : MonoBehaviour
{
	public Color tintColor;
	public float progress1;
	public float progress2;

	Graphic img;
	Text text;
	Material matInstance;
	Color m_TintColor;
	float m_Progress1;
	float m_Progress2;

	void Start()
	{
		img = GetComponent< Graphic >();
		text = GetComponent< Text >();

		// In play mode the graphic gets its own material copy, destroyed with the component, so
		// animating one object does not alter others that use the material.
		if (Application.isPlaying) {
			if (img != null) {
				matInstance = Instantiate(img.material);
				img.material = matInstance;
			} else if (text != null) {
				matInstance = Instantiate(text.material);
				text.material = matInstance;
			}
		}

		// Caching the starting values means nothing is written until a field changes after Start.
		m_TintColor = tintColor;
		m_Progress1 = progress1;
		m_Progress2 = progress2;
	}

	void OnDestroy()
	{
		if (matInstance != null) Destroy(matInstance);
	}

	void LateUpdate()
	{
		if (m_TintColor.r != tintColor.r || m_TintColor.g != tintColor.g || m_TintColor.b != tintColor.b || m_TintColor.a != tintColor.a) {
			setColor("_TintColor", tintColor);
			m_TintColor = tintColor;
		}

		if (m_Progress1 != progress1) {
			setFloat("_Progress1", progress1);
			m_Progress1 = progress1;
		}

		if (m_Progress2 != progress2) {
			setFloat("_Progress2", progress2);
			m_Progress2 = progress2;
		}
	}

	void setColor(string _key, Color _value)
	{
		if (Application.isPlaying) {
			if (matInstance != null) {
				matInstance.SetColor(_key, _value);
			}
		} else {
			// Outside play mode there is no copy, so edits go to the material the graphic was
			// given.
			if (img != null) {
				img.material.SetColor(_key, _value);
			} else if (text != null) {
				text.material.SetColor(_key, _value);
			}
		}
	}

	void setFloat(string _key, float _value)
	{
		if (Application.isPlaying) {
			if (matInstance != null) {
				matInstance.SetFloat(_key, _value);
			}
		} else {
			if (img != null) {
				img.material.SetFloat(_key, _value);
			} else if (text != null) {
				text.material.SetFloat(_key, _value);
			}
		}
	}
}

/*
 * Each frame, when they differ, sets this RectTransform's width to the layout group's preferred
 * width and keeps its height.
 */
using UnityEngine;
using UnityEngine.UI;

public class CopyWidthLayout : MonoBehaviour
{
	public HorizontalLayoutGroup m_layout;

	RectTransform _transform;

	void Start ()
	{
		_transform = GetComponent<RectTransform>();
	}

	void Update ()
	{
		if(m_layout != null)
		{
			if(m_layout.preferredWidth != _transform.rect.size.x)
			{
				Vector2 size = _transform.sizeDelta;
				size = new Vector2(m_layout.preferredWidth, size.y);
				_transform.sizeDelta = size;
			}
		}
	}
}

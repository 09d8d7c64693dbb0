/*
 * Snaps a horizontal ScrollRect to pages laid out at a fixed step. DistributePages places and
 * sizes each content child, then records the content position for each page by stepping
 * horizontalNormalizedPosition through i/(n-1). Drag callbacks track _dragging. OnValueChanged
 * follows the scroll and, once the drag has ended and the velocity falls to m_threshold or below,
 * starts a lerp toward the nearest recorded position. Update then eases toward it. CurrentPage
 * reports the page whose recorded position matches.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[RequireComponent(typeof(ScrollRect))]
[AddComponentMenu("Layout/Extensions/Horizontal Scroll Snap")]
public class HorizontalScrollSnap : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler
{
	/// <summary>
	/// Lerp factor per second; scaled by deltaTime each frame, so the content covers a share of the
	/// remaining distance per frame.
	/// </summary>
	public float transitionSpeed = 7.5f;
	public Vector2 m_panelDimensions;
	public int PageStep;
	private Transform _screensContainer;
    private int _screens = 1;

	private List<Vector3> _positions;
	private ScrollRect _scroll_rect;
	private Vector3 _lerp_target;
	private bool _lerp;
	
	/// <summary>
	/// Starts true, so OnValueChanged never begins a snap until the first drag has ended.
	/// </summary>
	private bool _dragging = true;
	/// <summary>
	/// Half the viewport width, used as the x of the first page.
	/// </summary>
	private int _offset;
	public float m_threshold;
	private int _currentScreen;

	public int CurrentPage {
		get{ return _currentScreen; }
	}

	void Start ()
	{
		_scroll_rect = gameObject.GetComponent<ScrollRect> ();
		// For example, an 800-wide viewport gives an _offset of 400.
		_offset = (int)_scroll_rect.GetComponent<RectTransform> ().rect.size.x / 2;
		_screensContainer = _scroll_rect.content;
		DistributePages ();

		_lerp = false;

		_scroll_rect.horizontalNormalizedPosition = (float)_currentScreen / (_screens - 1);
	}

	public void AddChild (GameObject GO)
	{
		// The normalized position is reset before re-layout; afterwards it is restored to the
		// current page, because the sampling loop in DistributePages leaves the scroll on the last
		// page.
		_scroll_rect.horizontalNormalizedPosition = 0;
		GO.transform.SetParent (_screensContainer);
		DistributePages ();
		_scroll_rect.horizontalNormalizedPosition = (float)_currentScreen / (_screens - 1);
	}

	void Update ()
	{
		if (_lerp) {
			// Eases toward _lerp_target and stops once within 0.005 units, so the snap does not
			// run forever.
			_screensContainer.localPosition = Vector3.Lerp (_screensContainer.localPosition, _lerp_target, transitionSpeed * Time.deltaTime);

			if (Vector3.Distance (_screensContainer.localPosition, _lerp_target) < 0.005f) {
				_lerp = false;
			}
		}
	}


	/// <summary>
	/// Jumps straight to the page with no animation; an index outside 0 to page count minus 1 is
	/// ignored.
	/// </summary>
	public void GoToScreen (int screenIndex)
	{
		if (screenIndex < _screens && screenIndex >= 0) 
		{
			_lerp_target = _positions [screenIndex];
			_screensContainer.localPosition = _lerp_target;
			_currentScreen = GetPageforPosition(_lerp_target);
		}
	}

	Vector3 FindClosestFrom (Vector3 start, List<Vector3> positions)
	{
		Vector3 closest = Vector3.zero;
		float distance = Mathf.Infinity;

		foreach (Vector3 position in _positions) {
			if (Vector3.Distance (start, position) < distance) {
				distance = Vector3.Distance (start, position);
				closest = position;
			}
		}

		return closest;
	}

	public int CurrentScreen ()
	{
		Vector3 closest = FindClosestFrom (_screensContainer.localPosition, _positions);
		return _currentScreen = GetPageforPosition (closest);
	}

	private void DistributePages ()
	{
		int offset_pageStep = 0;
        int pageStep = 0;
		for (int i = 0; i < _screensContainer.transform.childCount; i++) {
			RectTransform child = _screensContainer.transform.GetChild (i).gameObject.GetComponent<RectTransform>();
            // With _offset 400, PageStep 300 and three children, the anchored x values are 400,
            // 700 and 1000.
            pageStep = _offset + i * PageStep;
			child.sizeDelta = new Vector2(m_panelDimensions.x, m_panelDimensions.y);
            child.anchoredPosition = new Vector2(pageStep, 0f);
		}

        // The content is widened by the last page's x minus _offset, which is 600 in that example.
        offset_pageStep = pageStep - _offset;
        _screensContainer.GetComponent<RectTransform>().offsetMax = new Vector2(offset_pageStep, 0);
        _screens = _screensContainer.childCount;
		_positions = new List<Vector3> ();
		if (_screens > 0) {
			// Each page's content localPosition is sampled by moving the scroll to i/(n-1);
			// GetPageforPosition later matches against these samples.
			for (float i = 0; i < _screens; i++) {
				_scroll_rect.horizontalNormalizedPosition = i / (_screens - 1);
				_positions.Add (_screensContainer.localPosition);
			}
		}
	}

	/// <summary>
	/// Linear search through the samples; returns 0 when none matches.
	/// </summary>
	int GetPageforPosition (Vector3 pos)
	{
		for (int i = 0; i < _positions.Count; i++) {
			if (_positions [i] == pos) {
				return i;
			}
		}
		return 0;
	}

	private void OnValidate ()
	{
		int newScreenCount = gameObject.GetComponent<ScrollRect> ().content.childCount;
		newScreenCount = Mathf.Clamp (newScreenCount, 0, newScreenCount);
	}

	/// <summary>
	/// The removed child is only unparented and handed back, not destroyed. After re-layout, the
	/// current page is clamped to the new last page.
	/// </summary>
	public void RemoveChild (int index, out GameObject ChildRemoved)
	{
		ChildRemoved = null;
		if (index < 0 || index > _screensContainer.childCount) {
			return;
		}
		_scroll_rect.horizontalNormalizedPosition = 0;
		Transform screens = _screensContainer.transform;
		int i = 0;
		foreach (Transform screen in screens) {
			if (i == index) {
				screen.SetParent (null);
				ChildRemoved = screen.gameObject;
				break;
			}
			i++;
		}
		DistributePages ();
		if (_currentScreen > _screens - 1) {
			_currentScreen = _screens - 1;
		}
		_scroll_rect.horizontalNormalizedPosition = (float)_currentScreen / (_screens - 1);
	}

	public void OnValueChanged(Vector2 p_scrollPos){
		// A slow scroll after the drag has ended starts a snap to the nearest page. Otherwise any
		// lerp is cancelled, but the current page still tracks the nearest page.
		if (Mathf.Abs (_scroll_rect.velocity.x) <= m_threshold && !_dragging) {
			_lerp = true;
			_lerp_target = FindClosestFrom (_screensContainer.localPosition, _positions);
            _currentScreen = GetPageforPosition(_lerp_target);
		} else {
			_lerp = false;
            var closest = FindClosestFrom(_screensContainer.localPosition, _positions);
            _currentScreen = GetPageforPosition(closest);
		}
	}


	#region Interfaces

	public void OnBeginDrag (PointerEventData eventData)
	{
		_currentScreen = CurrentScreen ();
		_lerp = false;
		_dragging = true;
	}

	public void OnEndDrag (PointerEventData eventData)
	{
		_dragging = false;
		_lerp = false;
	}

	public void OnDrag (PointerEventData eventData)
	{
		_lerp = false;
		// A drag that arrives after OnEndDrag without a new begin re-runs OnBeginDrag, so the
		// current page is refreshed first.
		if (!_dragging) {
			OnBeginDrag (eventData);
			_dragging = true;
		}
	}

	#endregion

}

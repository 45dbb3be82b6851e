/*
 * A list bound to an IList that scrolls by dragging, flings and springs back, driven by EasyTouch
 * events; the file also holds LocalBounds, which keeps its own transform inside a box. Assigning
 * ItemsSource or calling SetItemsSource rebuilds the content. The rebuild creates one
 * ListItemTemplate copy per element, stacked downward by FixedItemSize.y, plus top and bottom
 * marker children at the content's ends. Drags that start on the list move ItemsContainer
 * directly. After release, OnUpdate either runs a spring action that slides the container back
 * when a marker has left the scroll area, or applies a damped fling velocity. Each frame it also
 * pushes items outside scrollAreaTop and scrollAreaBottom back in z and fades them out.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


[ExecuteInEditMode]
public class ListView : GUIControl
{
	public GameObject ItemsContainer;
	public GameObject ListItemTemplate;
	
	/// <summary>
	/// Y offset of each item from the last rebuild; it has one slot more than the source, and that
	/// last slot stays 0.
	/// </summary>
	private float[] itemsPosition;
	public bool VariableItemsSize = false;

	private LocalBounds _containerLocalBounds;
	/// <summary>
	/// Recreated by each rebuild as children of ItemsContainer at the content's top (y 0) and
	/// bottom. They are compared in world space with scrollAreaTop and scrollAreaBottom.
	/// </summary>
	public Transform topMarker;
	public Transform bottomMarker;
	public Transform scrollAreaTop;
	public Transform scrollAreaBottom;

	public List<ListItem> items = new List<ListItem>();
	public Vector2 FixedItemSize = new Vector2(4, 1);

	/// <summary>
	/// Each returns true while it is still moving the container, and OnUpdate drops it once it
	/// returns false.
	/// </summary>
	private SpringAction SpringActionY;
	private SpringAction SpringActionX;

	private Vector2 _containerScrollingSpeed = new Vector2();

	public Rect contentRect = new Rect(0,0, 20,100);
	public ListViewScrollingMode ScrollingMode = ListViewScrollingMode.Vertical;

	public Rect ClippingRect = new Rect ();

	public Vector2 DragVelocity = Vector2.zero;
	/// <summary>
	/// Applied once per frame, not per second, so fling decay is counted in frames; below
	/// DragVelocityThreshold the velocity is zeroed.
	/// </summary>
	public float DragDampening = 0.9f;
	public float DragVelocityThreshold = 0.05f;
	public float SpringTension = 0.9f;

	public float focusedItemScale = 1f;
	public float normalItemScale = 0.8f;
	
	private int _focusedItemIndex = -1;
	public int focusedItemIndex = -1;

	public float minRequiredSwipeLength = 50;
	
	public float animationTime = 0.4f;
	
	private bool isDragging = false;

	private float suppressInputTime = -1f;
	private float springElapsedTime;

	private Vector3 hiddenItemScale = new Vector3(0.5f, 0.5f, 1f);
	private Vector3 hiddenItemLocalPos = new Vector3(0f, 0f, 10f);
	
	/// <summary>
	/// Writing this field directly skips the rebuild that the property setter and SetItemsSource
	/// perform.
	/// </summary>
	public IList _itemsSource;
	public IList ItemsSource {
		get { return _itemsSource; }
		set {
			// The same reference is ignored, so a list changed in place needs SetItemsSource with
			// forceRefresh to rebuild.
			if (_itemsSource == value) { return; }

			var oldValue = _itemsSource;
			_itemsSource = value;
			OnItemsSourceUpdated(oldValue, _itemsSource);
		}
	}

	public void SetItemsSource (IList newSource, bool forceRefresh=true) {
		if (forceRefresh) {
			var oldSource = _itemsSource;
			_itemsSource = newSource;
			OnItemsSourceUpdated(oldSource, _itemsSource);
		} else {
			ItemsSource = newSource;
		}
	}
	
	/// <summary>
	/// Reads newSource.Count first, so a null source throws before anything changes. Old children,
	/// earlier markers included, go through Destroy, which Unity defers until the end of the frame.
	/// </summary>
	protected void OnItemsSourceUpdated(IList oldSource, IList newSource) {
		items = new List<ListItem>();
		itemsPosition = new float[newSource.Count + 1];
		int pos = 0;
		contentRect = new Rect(0, 0, 0, 0);

		foreach (Transform child in ItemsContainer.transform) {
			UnityEngine.Object.Destroy(child.gameObject);
		}
		
		foreach (var itemData in newSource) {
			var item = GameObject.Instantiate(ListItemTemplate);
			item.transform.parent = ItemsContainer.transform;
			var listItem = item.GetComponent<ListItem>();
			listItem.DataContext = itemData;
			items.Add(listItem);
			
			if (VariableItemsSize) {
				// Thrown after the first item has already been created and added to items.
				throw new NotImplementedException("Variable items size is not supported yet.");
			}
			else {
				var itemY = contentRect.yMin;
				listItem.SetSize(FixedItemSize);
				listItem.SetPosition(0, itemY);
				// Items stack downward: with FixedItemSize.y = 1 and three elements they sit at y
				// 0, -1 and -2, and yMin ends at -3, where the bottom marker is placed.
				contentRect.yMin -= FixedItemSize.y;
				itemsPosition[pos] = itemY;
				pos++;
			}
		}

		topMarker = new GameObject("_topMarker").transform;
		topMarker.transform.parent = ItemsContainer.transform;
		topMarker.localPosition = Vector3.zero;
		topMarker.tag = "ScrollContentMarker";

		bottomMarker = new GameObject("_bottomMarker").transform;
		bottomMarker.transform.parent = ItemsContainer.transform;
		bottomMarker.localPosition = new Vector3(0, contentRect.yMin, 0);
		bottomMarker.tag = "ScrollContentMarker";
		
		UpdateSpringActions();
	}
	
	public float[] itemOffsets;
	public float[] itemOpacities;
	public bool saveLastFocusedItemIndex = false;
	public string lastFocusedItemIndexKey = string.Empty;

	private int _itemsCount;

	/// <summary>
	/// Makes sure itemOffsets and itemOpacities each hold at least one entry, then restores a saved
	/// focus index.
	/// </summary>
	protected override void OnStart()
	{
		if (itemOffsets.Length == 0)
		{
			itemOffsets = new float[1];
		}
		
		if (itemOpacities.Length == 0)
		{
			itemOpacities = new float[] {1};
		}

		UpdateSavedSelectedIndex();
	}
	
	/// <summary>
	/// Reads only when saving is on, the key is non-empty and a value is stored under it; otherwise
	/// focusedItemIndex keeps its value.
	/// </summary>
	public void UpdateSavedSelectedIndex ()
	{
		if (saveLastFocusedItemIndex && !string.IsNullOrEmpty(lastFocusedItemIndexKey))
		{
			if (PlayerPrefs.HasKey(lastFocusedItemIndexKey))
			{
				focusedItemIndex = PlayerPrefs.GetInt(lastFocusedItemIndexKey);
			}
		}
	}
	
	protected override void OnAwake()
	{
		GUIInputManager.CheckIn(this);
	}

	private string itemSlidingSound = string.Empty;

	protected override void OnUpdate () 
	{
		// A pending list is adopted first, so this frame's scrolling and fading work on it.
		TakeNewList();

		suppressInputTime -= Time.deltaTime;

		// Check for inertia
		if (!isDragging) {
	        // If moving inertial, take over control
	        if (SpringActionX != null) {
	            // The X spring takes priority; the Y spring runs only when there is no X spring,
	            // and inertia only when neither exists.
	            bool destinationChanged = SpringActionX.Invoke();
	            if (!destinationChanged) {
	                SpringActionX = null;
	            }
	        }
			else if (SpringActionY != null) {
				bool destinationChanged = SpringActionY.Invoke();
				if (!destinationChanged) {
					SpringActionY = null;
				}
			}
	        // Else do inertial scrolling
	        else {
				
				// While a marker is outside the scroll area, SpringTension is multiplied in. With
				// both values at 0.9, velocity shrinks by a factor of 0.81 per frame instead of
				// 0.9.
				float edgeDampening = 1f;
				if (bottomMarker != null && topMarker != null) {
					if (scrollAreaTop.position.y > topMarker.position.y
						|| scrollAreaBottom.position.y < bottomMarker.position.y)
					{
						edgeDampening = SpringTension;
					}
				}

				// Check drag velocity for mouse up
				if (DragVelocity.magnitude > DragVelocityThreshold) {
					
					DragVelocity *= (DragDampening*edgeDampening);
				} else {
					DragVelocity.x = DragVelocity.y = 0;
				}

				if (DragVelocity.magnitude > float.Epsilon) {
					ItemsContainer.transform.Translate(new Vector3(DragVelocity.x, DragVelocity.y)*Time.deltaTime);
				}
				else
				{
					DragVelocity = Vector2.zero;
					// Once the fling has stopped, a spring action is built if an end of the
					// content lies past the scroll area.
					UpdateSpringActions();
				}
      		}
		}

		foreach (ListItem ii in items)
		{
			if (ii.transform.position.y > scrollAreaTop.position.y)
			{
				if (ii.transform.localPosition.z == 0)
				{
					ii.transform.Translate(new Vector3(0, 0, 10));
					iTween.FadeTo(ii.gameObject, 0, 0.3f);
				}
			}
			else if (ii.transform.position.y < scrollAreaBottom.position.y + 0.5f)
			{
				if (ii.transform.localPosition.z == 0)
				{
					ii.transform.Translate(new Vector3(0, 0, 10));
					iTween.FadeTo(ii.gameObject, 0, 0.3f);
				}
			}
			else
			{
				if (ii.transform.localPosition.z != 0)
				{
					ii.transform.Translate(new Vector3(0, 0, -ii.transform.localPosition.z));
					iTween.FadeTo(ii.gameObject, 1, 0.3f);
				}
			}
		}
	}
	
	void OnEnable()
	{
		SubscribeEvent();
	}
	
	void OnDisable()
	{
		UnsubscribeEvent();
	}
	
	/// <summary>
	/// Unsubscribing again after OnDisable does no harm, since removing a handler that is not
	/// attached leaves a C# event unchanged.
	/// </summary>
	void OnDestroy()
	{
		UnsubscribeEvent();
	}
	
	/// <summary>
	/// EasyTouch events are static and shared by every listener, so each handler checks that the
	/// gesture's picked object is this list's own GameObject.
	/// </summary>
	void SubscribeEvent()
	{
		EasyTouch.On_DragStart += HandleOn_DragStart;
		EasyTouch.On_Drag += HandleOn_Drag;
		EasyTouch.On_DragEnd += HandleOn_DragEnd;
		
		EasyTouch.On_TouchStart += HandleOn_TouchStart;
		EasyTouch.On_TouchUp += HandleOn_TouchUp;
	}
	
	void UnsubscribeEvent()
	{
		EasyTouch.On_DragStart -= HandleOn_DragStart;
		EasyTouch.On_Drag -= HandleOn_Drag;
		EasyTouch.On_DragEnd -= HandleOn_DragEnd;
		
		EasyTouch.On_TouchStart -= HandleOn_TouchStart;
		EasyTouch.On_TouchUp -= HandleOn_TouchUp;
	}

	private float springVelocityY;

	// Drag

	private Vector3 deltaPosition = new Vector3();
	private Vector3 _lastDragDelta;

	void HandleOn_DragStart(Gesture gesture) {
		Debug.Log("ListView.DragStart");

		if (gesture.pickObject == gameObject) {
		  	isDragging = true;
			DragVelocity = Vector2.zero;
		}
	}
	
	void HandleOn_Drag(Gesture gesture) {
		if (gesture.pickObject == gameObject) {
			_lastDragDelta = Vector3.zero;

			// Convert 2d screen to 3d world position
			var worldDeltaPosition = Camera.main.ScreenToWorldPoint(new Vector3(gesture.deltaPosition.x, gesture.deltaPosition.y, 0));
			var zeroPoint = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 0));
			// Subtracting the world point of the screen origin leaves only the world-space length
			// of the drag delta, without the camera's position.
			worldDeltaPosition = worldDeltaPosition - zeroPoint;

			// Axes that ScrollingMode excludes are zeroed; Both keeps both axes and None drops the
			// drag entirely.
			switch (ScrollingMode) {

			case ListViewScrollingMode.Both:
				break;

			case ListViewScrollingMode.None:
				worldDeltaPosition = Vector3.zero;
				break;

			case ListViewScrollingMode.Horizontal:
				worldDeltaPosition.y = 0;
				break;

			case ListViewScrollingMode.Vertical:
				worldDeltaPosition.x = 0;
				break;
			}

			// Kept for HandleOn_DragEnd, which turns the last frame's delta into a fling velocity.
			_lastDragDelta = worldDeltaPosition;
			Debug.Log(string.Format("ListView.OnDrag (vector:{0}, world:{1}", gesture.deltaPosition, worldDeltaPosition));

			ItemsContainer.transform.Translate(new Vector3(worldDeltaPosition.x, worldDeltaPosition.y, 0));
		}
	}

	void HandleOn_DragEnd(Gesture gesture) {
		if (gesture.pickObject == gameObject) {		
			Debug.Log("ListView.DragEnd");
		  	isDragging = false;
			UpdateSpringActions();
			if (SpringActionX == null && SpringActionY == null) {
				// Velocity is the last frame's movement per second: a 0.2-unit delta over a 0.02 s
				// frame gives 10 units/s. A spring action, if one was just built, wins and the
				// fling is cancelled.
				DragVelocity = new Vector2(_lastDragDelta.x/Time.deltaTime, _lastDragDelta.y/Time.deltaTime);
			} else {
				DragVelocity = Vector2.zero;
			}
		}
	}

	// Swipe
	void HandleOn_SwipeStart(Gesture gesture) {
		Debug.Log("ListViw.SwipeStart");
	}

	void HandleOn_Swipe(Gesture gesture) {
	}
	
	void HandleOn_SwipeEnd(Gesture gesture) {
		Debug.Log("ListViw.SwipeEnd");
	}
	
	// Touch
	void HandleOn_TouchStart(Gesture gesture) {
		Debug.Log("ListView.OnTouchStart");
		
		if (gesture.pickObject == gameObject) {
			// Touching the list stops any fling or spring that is in progress.
			DragVelocity = Vector2.zero;
			SpringActionX = SpringActionY = null;
		}
	}
	
	void HandleOn_TouchUp(Gesture gesture) {
		Debug.Log("ListView.OnTouchUp: pickObject: " + gesture.pickObject);

		if (gesture.pickObject == null) {
			return;
		}
	}
	
	public void SaveFocusedItemIndex ()
	{
		// Uses the same condition as UpdateSavedSelectedIndex and flushes PlayerPrefs at once.
		if (saveLastFocusedItemIndex && !string.IsNullOrEmpty(lastFocusedItemIndexKey))
		{
			PlayerPrefs.SetInt(lastFocusedItemIndexKey, focusedItemIndex);
			PlayerPrefs.Save();
		}
	}

#region public interface ---------------------------------------------------------------------------
		
	public void ClearAll()
	{
		SetItemList(new List<ListItem>());
	}

	/// <summary>
	/// True only while suppressInputTime is positive; OnUpdate counts it down by frame time.
	/// </summary>
	public bool InputSuppressed {
		get {
			return suppressInputTime > 0;
		}
	}
	
	public void SetItemList(List<ListItem> tx)
	{
		// Only queues the list. A later call before the next OnUpdate replaces it, and TakeNewList
		// applies it once input is not suppressed.
		_pendingNewList = tx;
	}


#endregion -------------------------------------------------------------------------------------------
		
	#region private methods ----------------------------------------------------------------------------
		

	
	List<ListItem> _pendingNewList;
	
	/// <summary>
	/// Old items are destroyed immediately and the new ones reparented under ItemsContainer as they
	/// are; their positions, contentRect, itemsPosition and the markers are left unchanged.
	/// </summary>
	void TakeNewList()
	{
		if (InputSuppressed == false && _pendingNewList != null)
		{
			if (items != null)
			{
				foreach (ListItem ii in items)
				{
					DestroyImmediate(ii.gameObject);
				}
				items.Clear();
			}

			foreach (ListItem ii in _pendingNewList)
			{
				ii.transform.parent = ItemsContainer.transform;
				items.Add(ii);
			}
			
			_focusedItemIndex = -2;
			_pendingNewList = null;
		}
	}

    /// <summary>
    /// Without markers there is nothing to compare. Otherwise it builds at most one SpringActionY,
    /// which lerps the container toward its target over snapTime seconds.
    /// </summary>
    void UpdateSpringActions()
    {
		if(topMarker == null || bottomMarker == null)
		    return;

		float snapTime = 0.3f;

        // push back
        if ((scrollAreaTop.position.y) > topMarker.position.y)
        {
	    	// The top of the content has been pulled below the area's top, so the container moves
	    	// up by the gap; an area top at 5 and a marker at 4 give +1 over 0.3 s.
	    	var newCenterOffset = (scrollAreaTop.position.y) - topMarker.position.y;

			springVelocityY = newCenterOffset;
			
			Vector3 fromPos = ItemsContainer.transform.localPosition;
			Vector3 toPos = new Vector3(ItemsContainer.transform.localPosition.x, ItemsContainer.transform.localPosition.y + newCenterOffset, ItemsContainer.transform.localPosition.z);

			springElapsedTime = 0;

			SpringActionY = delegate {
				springElapsedTime += Time.deltaTime;
				// Keeps running until the marker reaches the area's top. Lerp clamps t at 1, so
				// past snapTime the container holds at toPos.
				if ((scrollAreaTop.position.y) > topMarker.position.y) {
					ItemsContainer.transform.localPosition = Vector3.Lerp(fromPos, toPos, springElapsedTime / snapTime);
					return true;
				} else {
					return false;
				}
			};
        } else if ((scrollAreaBottom.position.y) < (bottomMarker.position.y) && (scrollAreaTop.position.y) < topMarker.position.y) {
	        // Here both ends sit too high, so both differences are negative, and Math.Max picks
	        // the smaller move. A -2 gap at the bottom and a -1 gap at the top give -1, so the top
	        // edge lines up first and short content stays aligned to the top.
	        var newCenterOffset = Math.Max(scrollAreaBottom.position.y - bottomMarker.transform.position.y, scrollAreaTop.position.y - topMarker.position.y);

			springVelocityY = newCenterOffset;

			Vector3 fromPos = ItemsContainer.transform.localPosition;
			Vector3 toPos = new Vector3(ItemsContainer.transform.localPosition.x, ItemsContainer.transform.localPosition.y + newCenterOffset, ItemsContainer.transform.localPosition.z);
			
			springElapsedTime = 0;

			SpringActionY = delegate {
				springElapsedTime += Time.deltaTime;
				if ((scrollAreaBottom.position.y) < (bottomMarker.position.y)
				    && (scrollAreaTop.position.y) < topMarker.position.y) {
					ItemsContainer.transform.localPosition = Vector3.Lerp(fromPos, toPos, springElapsedTime / snapTime);
					return true;
				} else {
					return false;
				}
			};
		}
    }

#endregion
}

/// <summary>
/// Damps Velocity by Dampening each frame. Once the object has stopped, it pulls its own transform
/// back inside MinX..MaxX and MinY..MaxY. IgnoreBounds stops all movement, but localPosition is
/// still mirrored each frame.
/// </summary>
public class LocalBounds : MonoBehaviour
{
	public float MinX;
	public float MaxX =  100f;
	public float MinY;
	public float MaxY = 100f;
	public Vector2 Velocity = Vector2.zero;
	public float Dampening = 0.98f;
	public float VelocityThreshold = 0.05f;
	public float SpringForce;
	public float SpringTime = 1;
	public Vector3 localPosition;
	public bool IgnoreBounds = false;

	private Transform _target;

	// Use this for initialization
	void Start()
	{
		_target = gameObject.transform;
	}
	
	// Update is called once per frame
	void Update ()
	{
		localPosition = _target.localPosition;
		if (IgnoreBounds)
			return;

		if (Velocity.magnitude > VelocityThreshold)
		{
			Velocity *= Dampening;
		}
		else
		{
			Velocity.x = Velocity.y = 0;
		}
		if (Velocity.magnitude > float.Epsilon)
		{
			_target.Translate(new Vector3(Velocity.x, Velocity.y)*Time.deltaTime);
		}
		else
		{
			var springVelocity = new Vector2();
			var localPos = _target.localPosition;
			if ((localPos.x) < MinX)
			{
				springVelocity.x = MinX - localPos.x;
			}
			else if ((localPos.x) > MaxX)
			{
				springVelocity.x = MaxX - localPos.x;
			}

			if ((localPos.y) < MinY)
			{
				springVelocity.y = MinY - localPos.y;
			}
			else if ((localPos.y) > MaxY)
			{
				springVelocity.y = MaxY - localPos.y;
			}

			// A quarter of the overshoot is applied each frame in parent space. An x of -4 with
			// MinX 0 moves to -3, then -2.25; once the remainder is 0.05 or less it is applied in
			// full.
			if (springVelocity.magnitude > 0.05f)
			{
				springVelocity *= 0.25f;
				_target.Translate(new Vector3(springVelocity.x, springVelocity.y, 0), _target.parent);
			}
			else
			{
				_target.Translate(new Vector3(springVelocity.x, springVelocity.y, 0), _target.parent);
			}
		}
	}

	
}

/*
 * Shows a paged list of ContainerElementBase items by sliding between two instances of this
 * component, a current grid and a next grid kept in static fields. Init on the first instance
 * clones it into its partner. SetInfo sets layout and page size for both grids, then
 * SetViewElements loads the items and shows one page. In each frame, the first Update to run calls
 * UpdateStatic, which fills the partner with the neighbouring page on the side the current grid is
 * dragged toward and either eases the current grid back to zero or swaps the two. LateUpdate
 * clears the once-per-frame flag.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

[AddComponentMenu("NGUI extends/GridSlidable")]
public class GridSlidable : UnityBehaviour
{
	/// <summary>
	/// Set by the first Init so that the clone it makes skips pairing again; cleared when the
	/// current grid is destroyed.
	/// </summary>
	private static bool GridInstantiating = false;
	/// <summary>
	/// True while the partner grid has no items for the page being dragged toward, so the current
	/// grid is pulled back instead of switching; starts true.
	/// </summary>
	private static bool ForbiddenMovement = true;
	/// <summary>
	/// Makes UpdateStatic run once per frame, whichever grid updates first; LateUpdate resets it.
	/// </summary>
	private static bool StaticUpdateInvoked = false;
	
	#region Public vars
	public Transform pagingIndicatorTransform;
	public GameObject indicatorContainerPrefab;
	public GameObject indicatorPrefab;
	#endregion

	#region UIGridLibProps
	public UIGrid.Arrangement arrangement;
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool repositionNow = false;
	public bool sorted = false;  // If 'true', children will be sorted alphabetically
	public bool hideInactive = true;
	#endregion	

	#region Private vars

	/// <summary>
	/// Page size; SetViewElements and SetIndicators divide by it, so SetInfo must set it above zero
	/// first.
	/// </summary>
	public int maxItemsPerScreen = 0; // Максимальное к-во итемов, отображаемых на одной полке 
	/// <summary>
	/// Index in allItems of the first item on this grid's page, screenIndex times
	/// maxItemsPerScreen.
	/// </summary>
	public int ItemsOffset; // Смещение для отображения итемов

	/// <summary>
	/// Fraction of the collider size added to every cell position in Reposition.
	/// </summary>
	private Vector3 itemsPositionOffset = Vector3.zero;

	private BoxCollider bc;

	private Vector3 velocity;
	private Vector3 prevPosition;
	private Vector3 floatDeltaTime;

	private static List<UnityEngine.Transform> indicatorContainersTransforms = new List<UnityEngine.Transform>();
	private UIDragObject dragObject;
	/// <summary>
	/// x holds the drag speed in units per second while pressed, y this frame's local x, z the
	/// previous frame's.
	/// </summary>
	private Vector3 SpeedInfo;

	public UISprite LeftArrow;
	public UISprite RightArrow;

	/// <summary>
	/// Zero-scaled object that unused items are parented to, so they stay hidden without being
	/// destroyed.
	/// </summary>
	private static Transform HideParent;
	private static Transform indicatorTransform;

	public static bool isPressed;
	#endregion

	#region Real items store
	/// <summary>
	/// Items is the page currently parented to this grid; allItems is the full list it pages
	/// through.
	/// </summary>
	List<ContainerElementBase> Items = new List<ContainerElementBase>();
	List<ContainerElementBase> allItems = new List<ContainerElementBase>();
	private static GridSlidable GridNext, GridCur;
	#endregion

	public int ItemsCount { get { return Items.Count; } }

	#region Properties
	/// <summary>
	/// Int32.MinValue marks a grid with no page yet, so UpdateStatic's index comparison asks for a
	/// refill.
	/// </summary>
	private int screenIndex = int.MinValue;

	/// <summary>
	/// Position of the next grid relative to the current one; its sign flips on every swap.
	/// </summary>
	private static Vector3 GridsOffset;
	/// <summary>
	/// Last step applied by ReturnBack; a near-zero value lets a fast drag trigger a swap.
	/// </summary>
	private static Vector3 demphingVector;

	public UIDragObject DragObject { 
		get
		{
			if(dragObject == null)
			{
				dragObject = GetComponent<UIDragObject>();
			}
			return dragObject;
		} 
	}

	public bool IsReady
	{
		get;
		private set;
	}

	/// <summary>
	/// A grid that is not current reports the current grid's page, or 0 when there is none.
	/// </summary>
	public int ScreenIndex 
	{ 
		get
		{
			if(this == GridCur)
			{
				return screenIndex;
			}
			else
			{
				if (GridCur != null)
				{
					return GridCur.screenIndex;
				}
				else
				{
					return 0;
				}
			}
		}    
	}

	public static bool DragEnabled
	{ 
		get
		{
			if(GridCur != null)
			{
				// Reads DragObject, which fetches the component on first use.
				return GridCur.DragObject.enabled;
			}
			else
			{
				return false;
			}
		} 
		// Applies the flag to both grids so dragging either one behaves the same.
		set
		{
			if(GridCur != null)
			{
				GridCur.DragObject.enabled = value;
			}
			if(GridNext != null)
			{
				GridNext.DragObject.enabled = value;
			}
		}
	}
	#endregion

	#region Public methods

	/// <summary>
	/// Clears this grid, loads a copy of AllItems and shows page lScreenIndex; a null list hides
	/// the grid and disables dragging.
	/// </summary>
	public void SetViewElements(List<ContainerElementBase> AllItems, int lScreenIndex)
	{
		//ClearOld
		Clear();
		
		// Marking both grids as pageless forces UpdateStatic to rebuild the neighbour from the new
		// list.
		if(GridNext != null)
		{
			GridNext.screenIndex = System.Int32.MinValue;
		}
		if(GridCur != null)
		{
			GridCur.screenIndex = System.Int32.MinValue;
		}
		//AddNew
		if(AllItems != null)
		{
			allItems = new List<ContainerElementBase>(AllItems);
		}
		else
		{
			allItems = null;
		}
		
		UnityBehaviour.Active(Transform, allItems != null);
		
		if(allItems != null)
		{
			// Clamps to the last page: 25 items at 10 per screen give (25-1)/10 = 2, so a request
			// for page 5 shows page 2 with ItemsOffset 20 and items 20 to 24. An empty list yields
			// page 0.
			screenIndex = Mathf.Clamp(lScreenIndex, 0, (AllItems.Count - 1) / maxItemsPerScreen);
			ItemsOffset = screenIndex * maxItemsPerScreen;
			Items = new List<ContainerElementBase>(maxItemsPerScreen);

			for (int i = ItemsOffset, j = 0; i < AllItems.Count && j < maxItemsPerScreen; ++j, ++i)
			{
				AddItem(AllItems[i]);
			}
			
			// If the partner instance was the one filled, swap so the filled grid becomes current.
			if(this == GridNext)
			{
				SwitchGrids();
			}
			
			// Dragging is enabled only when there is more than one page.
			DragObject.enabled = allItems.Count > maxItemsPerScreen;
			if(GridNext != null)
			{
				GridNext.DragObject.enabled = DragObject.enabled;
			}
			repositionNow = true;

			SetIndicators();
		}
		else
		{
			if(DragObject != null)
			{
				DragObject.enabled = false;
			} 
			if(GridNext != null)
			{
				GridNext.DragObject.enabled = false;
			}
		}
	}

	public void InitListeners()
	{
		UIEventListener.Get(LeftArrow.gameObject).onClick += onLeftClick;
		UIEventListener.Get(RightArrow.gameObject).onClick += onRigthClick;
	}

	public void Init()
	{
		// Expects a BoxCollider on this object; its width sets the spacing between the two grids.
		bc = (BoxCollider)collider;
		if(!GridInstantiating)
		{
			GridCur = this;
			GridInstantiating = true;
			// The clone runs Init too but skips this block because the flag is already set.
			GridNext = ((GameObject)Instantiate(gameObject)).GetComponent<GridSlidable>();
			GridNext.DestroyChilds();
			GridNext.Transform.parent = this.Transform.parent;
			GridNext.Transform.localScale = Vector3.one;
			GridNext.Transform.localPosition = this.Transform.localPosition;

			if(GridNext != null && GridNext.DragObject != null)
			{
				// Dragging the clone moves the original's transform, so a drag on either grid
				// moves the current one.
				GridNext.DragObject.target = this.Transform;
			}

			GridNext.Init();

			// Grids sit one collider width plus 100 units apart: a 600-wide collider gives an x
			// offset of 700.
			GridsOffset = (bc.size.x + 100f) * new Vector3(1f, 0f, 0f);

			indicatorContainersTransforms = new List<Transform>();
			indicatorTransform = null;
			
			HideParent = new GameObject("HideParent").transform;
			HideParent.localPosition = Vector3.zero; 
			HideParent.localScale = Vector3.zero;
			HideParent.localRotation = Quaternion.identity;
			HideParent.parent = Transform.parent;
		}

		IsReady = true;

		// Grids stay inactive until SetViewElements activates them.
		UnityBehaviour.Active(Transform, false);
	}

	/// <summary>
	/// Copies layout and page size to both grids so the partner lays out pages the same way.
	/// </summary>
	public void SetInfo(UIGrid.Arrangement arrangement, int cHeight, int cWidth, int maxPerLine, int maxItems, Vector3 itemsPositionOffset)
	{
		this.arrangement = arrangement;
		this.cellHeight = cHeight;
		this.cellWidth = cWidth;
		this.maxPerLine = maxPerLine;
		this.maxItemsPerScreen = maxItems;
		this.itemsPositionOffset = itemsPositionOffset;
		
		if(GridNext != null)
		{
			GridNext.arrangement = this.arrangement;
			GridNext.cellHeight = this.cellHeight;
			GridNext.cellWidth = this.cellWidth;
			GridNext.maxPerLine = this.maxPerLine;
			GridNext.maxItemsPerScreen = this.maxItemsPerScreen;
			GridNext.itemsPositionOffset = itemsPositionOffset;
		}
		
		if(GridCur != null)
		{
			GridCur.arrangement = this.arrangement;
			GridCur.cellHeight = this.cellHeight;
			GridCur.cellWidth = this.cellWidth;
			GridCur.maxPerLine = this.maxPerLine;
			GridCur.maxItemsPerScreen = this.maxItemsPerScreen;
			GridCur.itemsPositionOffset = itemsPositionOffset;
		}
	}

	public void Reposition()
	{
		Transform myTrans = transform;
		int x = 0, y = 0;
		// Scales itemsPositionOffset component-wise by the collider size, e.g. (0.5, 0, 0) on a
		// 600-wide collider shifts every cell 300 to the right.
		Vector3 offset = new Vector3(bc.size.x * itemsPositionOffset.x, bc.size.y * itemsPositionOffset.y, bc.size.z * itemsPositionOffset.z);
		
		if (sorted)
		{
			List<Transform> list = new List<Transform>();
			
			for (int i = 0; i < myTrans.childCount; ++i) 
			{
				list.Add(myTrans.GetChild(i));
			}
			
			// Sorting by name makes placement follow name order instead of child order.
			list.Sort(SortByName);
			
			for (int i = 0, lCount = list.Count; i < lCount; ++i)
			{
				Transform t = list[i];
				if (!t.gameObject.activeSelf && hideInactive) continue;
				
				// Horizontal fills rows of maxPerLine cells left to right and then downward;
				// otherwise the axes swap. With 200-unit cells and maxPerLine 3, the fourth child
				// lands at (0, -200).
				t.localPosition = (arrangement == UIGrid.Arrangement.Horizontal) ?
					new Vector3(cellWidth * x, -cellHeight * y, 0f) + offset :
						new Vector3(cellWidth * y, -cellHeight * x, 0f) + offset;
				
				// A maxPerLine of zero or less never wraps, keeping all cells on one line.
				if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
			}
		}
		else
		{
			for (int i = 0; i < myTrans.childCount; ++i)
			{
				Transform t = myTrans.GetChild(i);
				if (!t.gameObject.activeSelf && hideInactive) continue;
				
				t.localPosition = (arrangement == UIGrid.Arrangement.Horizontal) ?
					new Vector3(cellWidth * x, -cellHeight * y, 0f) + offset :
						new Vector3(cellWidth * y, -cellHeight * x, 0f) + offset;
				
				if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
			}
		}
	}

	public void Clear()
	{
		// Destroys every item of the old list, including ones parked under HideParent, then
		// immediately removes any remaining children.
		DestroyAll();
		DestroyChilds();
	}

	private static void UpdateStatic()
	{
		if(GridCur == null || GridNext == null)
		{
			return;
		} 
		
		// A negative x means a drag to the left, so the following page is prepared on the right; a
		// positive x prepares the previous page on the left. Preparation is skipped when the
		// partner already holds that page.
		if(GridCur.Transform.localPosition.x < 0)
		{
			if(GridNext.screenIndex != GridCur.screenIndex + 1)
			{
				ForbiddenMovement = PrepareNextGrid((GridCur.bc.size.x + 100f) * new Vector3(1f, 0f, 0f), GridCur.screenIndex + 1, GridCur.allItems, GridCur.maxItemsPerScreen);
			}
		}
		else
		{ 
			if(GridCur.Transform.localPosition.x > 0)
			{
				if(GridNext.screenIndex != GridCur.screenIndex - 1)
				{
					ForbiddenMovement = PrepareNextGrid((GridCur.bc.size.x + 100f) * new Vector3(-1, 0, 0), GridCur.screenIndex - 1, GridCur.allItems, GridCur.maxItemsPerScreen);
				}
			}  
		}

		// Without a press, the grid always eases back to x = 0.
		if(ForbiddenMovement)
		{
			ReturnBack(0.03f);
		}
		else
		{
			if(!isPressed)
			{
				ReturnBack(0.03f);
			}
			else
			{
				// Swaps when the grid is dragged past 51% of the collider width, or when it moves
				// faster than 40 units per second while ReturnBack's last step was under 0.1.
				if(Mathf.Abs(GridCur.Transform.localPosition.x) > (GridCur.bc.size.x * 0.51f) || ((GridCur.SpeedInfo.x > 40f) && (Mathf.Abs(demphingVector.x) < 0.1f)) )
				{
					SwitchGrids();  
				}
				
			}
		}
		// Keeps the partner beside the current grid after any move or swap.
		GridNext.Transform.localPosition = GridCur.Transform.localPosition + GridsOffset;
		
		StaticUpdateInvoked = true;
		
		if(indicatorTransform != null)
		{
			int index1 = Mathf.Clamp(GridCur.screenIndex, 0, indicatorContainersTransforms.Count - 1);
			int index2 = Mathf.Clamp(GridNext.screenIndex, 0, indicatorContainersTransforms.Count - 1);
			// The marker sits on the current page's dot at x = 0 and slides toward the partner's
			// dot as the drag grows, reaching it at 900 units.
			indicatorTransform.position = Vector3.Lerp(indicatorContainersTransforms[index2].position, indicatorContainersTransforms[index1].position, 1 - (Mathf.Abs(GridCur.Transform.localPosition.x) / (900)));
		}
	}

	/// <summary>
	/// After the swap, the old current grid lies on the other side, hence the negated offset; both
	/// drag objects then move the new current grid, and the press ends so one drag cannot swap
	/// twice.
	/// </summary>
	private static void SwitchGrids()
	{ 
		GridSlidable t = GridCur;
		GridCur = GridNext;
		GridNext = t;

		GridsOffset *= -1;

		GridCur.DragObject.target = GridNext.DragObject.target = GridCur.Transform;

		isPressed = false;
	}

	private static void ReturnBack(float speedFactor = 0.03f)
	{
		// Moves toward zero by a step proportional to the remaining distance: at x = 200,
		// deltaTime 0.02 and factor 0.03, the step is 0.12 units.
		demphingVector = Vector3.left * Mathf.Sign(GridCur.Transform.localPosition.x) * Time.deltaTime * Mathf.Abs(GridCur.Transform.localPosition.x) * speedFactor;
		
		GridCur.Transform.Translate(demphingVector);
	}

	/// <summary>
	/// Parks the partner's old items, loads the requested page beside the current grid, and returns
	/// true when that page is empty, which blocks the move. A negative index or one past the last
	/// page adds nothing and so returns true; a null list returns false.
	/// </summary>
	private static bool PrepareNextGrid(Vector3 offset, int screenIndex, List<ContainerElementBase> AllItems, int maxItems)
	{
		GridNext.allItems = AllItems;
		
		UnityBehaviour.Active(GridNext.Transform, AllItems != null);
		
		if(AllItems != null)
		{	
			GridNext.Transform.localScale = Vector3.one;
			GridNext.Transform.localPosition = GridCur.Transform.localPosition + offset;
			GridsOffset = offset;
			
			GridNext.DeactivateUnused();
			
			GridNext.screenIndex = screenIndex;
			GridNext.maxItemsPerScreen = maxItems;
			
			if (screenIndex >= 0)
			{
				GridNext.ItemsOffset = screenIndex * maxItems;
				for(int i = GridNext.ItemsOffset, j = 0; i < GridNext.allItems.Count && j < GridNext.maxItemsPerScreen; ++j, ++i)
				{
					GridNext.AddItem(GridNext.allItems[i]);	
				} 
				
				GridNext.repositionNow = true;
				GridNext.Reposition();
			}
			return GridNext.ItemsCount <= 0;
		}
		
		return false;
	}
	#endregion

	#region Internals

	/// <summary>
	/// Loads the page on the side matching the direction and swaps at once; the new current grid
	/// starts one offset away and ReturnBack slides it into view.
	/// </summary>
	public static void ShowIndex(int index)
	{
		if(GridCur.screenIndex != index)
		{
			PrepareNextGrid((GridCur.bc.size.x + 100f) * new Vector3(index > GridCur.screenIndex ? 1 : -1, 0, 0), index, GridCur.allItems, GridCur.maxItemsPerScreen);
			SwitchGrids(); 
		}
	}

	public static int SortByName(UnityEngine.Transform a, UnityEngine.Transform b) 
	{
		return string.Compare(a.name, b.name);
	}

	#endregion

	#region Unity calls
	private void onLeftClick(GameObject go)
	{
		if(ScreenIndex > 0)
		{
			ShowIndex(ScreenIndex - 1);
		}
	}
	
	private void onRigthClick(GameObject go)
	{
		float maxScreenIndex = 0;
		
		if(GridCur != null && GridCur.maxItemsPerScreen != 0 && GridCur.allItems != null)
		{
			// A fractional page count: 25 items at 10 per screen give 2.5, so the right arrow
			// works on pages 0 and 1 only.
			maxScreenIndex = (float)GridCur.allItems.Count / (float)GridCur.maxItemsPerScreen;
		}
		
		if(ScreenIndex < maxScreenIndex - 1)
		{
			ShowIndex(ScreenIndex + 1);
		}
	}

	private void Awake()
	{
		IsReady = false;
	}

	void Update()
	{
		// Keeps the previous x before reading the new one, so speed is the per-frame change
		// divided by deltaTime; it is zero when not pressed.
		SpeedInfo.z = SpeedInfo.y;
		SpeedInfo.y = Transform.localPosition.x;
		if(isPressed)
		{
			SpeedInfo.x = Mathf.Abs(SpeedInfo.y - SpeedInfo.z) / Time.deltaTime; 
		}
		else
		{
			SpeedInfo.x = 0f;
		}
		
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}

		UpdateArrows();

		// Both grids call Update, but only the first one in a frame runs the shared logic.
		if(!StaticUpdateInvoked)
		{
			UpdateStatic();
		}
	}

	void UpdateArrows()
	{
		// Indices are clamped to the indicator count; GridCur and GridNext must exist before the
		// first Update.
		int cur = Mathf.Clamp(GridCur.screenIndex, 0, indicatorContainersTransforms.Count - 1);
		int next = Mathf.Clamp(GridNext.screenIndex, 0, indicatorContainersTransforms.Count - 1);
		
		float maxScreenIndex = 0;
		
		if(GridCur != null && GridCur.maxItemsPerScreen != 0 && GridCur.allItems != null)
		{
			maxScreenIndex = (float)GridCur.allItems.Count / (float)GridCur.maxItemsPerScreen;
		}

		// Arrows are hidden when all items fit on one page.
		if (maxScreenIndex <= 1)
		{
			LeftArrow.gameObject.SetActive(false);
			RightArrow.gameObject.SetActive(false);
		}
		else
		{
			LeftArrow.gameObject.SetActive(true);
			RightArrow.gameObject.SetActive(true);
		}

		if(cur == 0)
		{
			LeftArrow.spriteName = "arrow_empty";
		}
		else
		{
			LeftArrow.spriteName = "arrow_full";
		}
		if(cur >= maxScreenIndex - 1)
		{
			RightArrow.spriteName = "arrow_empty";
		}
		else
		{
			RightArrow.spriteName = "arrow_full";
		}
	}

	void LateUpdate()
	{
		StaticUpdateInvoked = false;
	}

	private void AddItem(ContainerElementBase item)
	{
		Items.Add(item);

		item.Transform.parent = Transform;
		item.Transform.localScale = Vector3.one;
		UnityBehaviour.Active(item.Transform, true);
	}

	private void DeactivateUnused()
	{
		foreach (ContainerElementBase item in Items)
		{
			if (item != null)
			{
				UnityBehaviour.Active(item.Transform, false);
				// Items are parked rather than destroyed so that either grid can show them again
				// for a later page.
				item.Transform.parent = HideParent;
			}
		}

		Items = new List<ContainerElementBase>();
	}

	void OnPress (bool pressed)
	{
		// Press events on this grid's collider set the shared flag that UpdateStatic reads.
		isPressed = pressed;
	}
	
	private void DestroyChilds()
	{
		while (Transform.childCount > 0)
		{
			// DestroyImmediate removes the child at once, so childCount drops on each pass and the
			// loop ends.
			GameObject.DestroyImmediate(Transform.GetChild(0).gameObject);
		}
	}
	
	private void OnDestroy()
	{
		DestroyChilds();

		if (this == GridCur) 
		{
			// Clearing the flag lets the next Init build a new pair.
			GridInstantiating = false;
		}
	}

	private void DestroyAll()
	{
		if(allItems != null)
		{
			foreach(ContainerElementBase item in allItems)
			{
				GameObject.Destroy(item.gameObject);
			}
		}
	}

	void SetIndicators()
	{
		// One dot per page, rounding up: 25 items at 10 per screen give 3 dots at x = 0, 30 and
		// 60.
		int newCount = 1;

		if(allItems.Count > maxItemsPerScreen)
		{
			newCount = Mathf.CeilToInt((float)( (float)(allItems.Count ) / (float)maxItemsPerScreen) ); 
		}

		int Interval = 30;
		Vector3 lPos = Vector3.zero;

		int i = 0;
		for(; i < indicatorContainersTransforms.Count; ++i)
		{
			Transform unused = indicatorContainersTransforms[i];
			// Existing dots beyond the page count, or all of them when there is only one page, are
			// hidden; the rest are laid out again.
			if(i >= newCount || newCount == 1) //deactivate unused
			{ 
				UnityBehaviour.Active(unused, false);
			} 
			else //Need to reposition
			{
				UnityBehaviour.Active(unused, true);
				unused.localPosition = lPos;
				lPos += Vector3.right * Interval;
			}
		} 

		// Creates the dots still missing, continuing the same spacing.
		for (; i < newCount; ++i)
		{
			IndicatorElement tHolder = UnityBehaviour.InstantiateAttach<IndicatorElement>(pagingIndicatorTransform, indicatorPrefab, Vector3.zero, Quaternion.identity, lPos, Quaternion.identity);

			indicatorContainersTransforms.Add(tHolder.transform);

			lPos += Vector3.right * Interval; 

			tHolder.Init(i);

			UnityBehaviour.Active(tHolder.Transform, newCount != 1); 
		}

		if(indicatorTransform == null)
		{
			// The marker is created once, at the current page's dot, and is shared by both grids.
			indicatorTransform = UnityBehaviour.InstantiateAttach(pagingIndicatorTransform.parent, indicatorContainerPrefab, (indicatorContainersTransforms[screenIndex].position), Quaternion.identity, false).transform;
		}

		if(indicatorTransform != null)
		{
			if(newCount == 1)
			{
				UnityBehaviour.Active(indicatorTransform, false); 
			}
		}
	}
	#endregion
}

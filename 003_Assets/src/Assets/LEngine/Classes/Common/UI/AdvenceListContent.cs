/*
 * Shows a long list in an NGUI scroll view using a fixed pool of item objects that are recycled as
 * the view scrolls. SetData stores the data and sizes the pool to the clip region. setList then
 * instantiates copies of the item prototype under a generated "AREA" child and places them by
 * index. LateUpdate watches the panel's clip offset; when it moves, calculateFirstIndex turns the
 * scroll distance into the first visible data index, and Rearrange moves each pooled item into its
 * slot and hands it that row's data. The object must sit directly under a UIScrollView whose
 * GameObject also carries the UIPanel.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;
using System.Linq;

public class AdvenceListContent : MonoBehaviour {
    UIDragScrollView uiDragScrollView;
    UIScrollView scrollView;
    UIPanel panel;
    /// <summary>
    /// Parent of every pooled item copy; it is created in addBaseComponents and carries the
    /// UICenterOnChild when that is enabled.
    /// </summary>
    [HideInInspector]
    public GameObject area;
    public BaseListItem item;
    /// <summary>
    /// Row height for vertical lists or column width for horizontal ones; it is used for both pool
    /// sizing and item placement.
    /// </summary>
    public float cellHeight = 100;
    public Vector3 offset = new Vector3();
    /// <summary>
    /// Number of pooled item instances, which is also the width of the index window that Rearrange
    /// keeps filled.
    /// </summary>
    private int itemN;
    private List<System.Object> dataList;
    private List<BaseListItem> itemList = new List<BaseListItem>();
    /// <summary>
    /// Clip offset along the scroll axis right after the list was reset; scroll distance is
    /// measured from this value.
    /// </summary>
    private float initPanelOffset;
    private float lastPanelOffset;
    private Vector3 DragAreaSize;
    private Vector3 DragAreaCenter;
    private bool isReady = false;
    /// <summary>
    /// Read only once in init, so changing it after Start or the first SetData has no effect.
    /// </summary>
    public bool IsCenterOnChild = true;
    public float CenterOnChildSpringStrength = 8;
    public event Action OnDataReset;
    public UIPanel Panel { get { return panel; } }

    /// <summary>
    /// if you change older of list item, you can use 
    /// ForEachListItem
    /// </summary>
    /// <returns></returns>
    public BaseListItem[] getItemList()
    {
        // Returns a copy in pool creation order, not data order, since recycling changes which row
        // each item shows.
        List<BaseListItem> list = new List<BaseListItem>(itemList);
        return list.ToArray();
    }

    // Use this for initialization
    void Start () {
        init();
    }

    public List<System.Object> GetItemDataDirectly()
    {
        return dataList;
    }

    public delegate bool BaseListItemDelegate(BaseListItem listItem);
    /// <summary>
    /// Stops at the first item for which func returns false.
    /// </summary>
    public void ForEachListItem(BaseListItemDelegate func)
    {
        if (itemList != null)
        {
            for (int i = 0; i < itemList.Count; i++)
            {
                BaseListItem listItem = itemList[i];
                if (func(listItem) == false)
                {
                    return;
                }
            }
        }
    }

    bool isFirst = true;
    /// <summary>
    /// Guarded by isFirst, so Start and every SetData can call it while the setup runs only once.
    /// </summary>
    private void init()
    {
        if (!isFirst)
            return;

        isFirst = false;

        addBaseComponents();
        setDragArea();
        setProperty();
        
        itemList.Clear();
        
        scrollView.onStoppedMoving += allItemStoped;
    }
    void addBaseComponents(){
        uiDragScrollView = this.gameObject.GetComponent<UIDragScrollView>();

        // Each call creates a new "AREA" child; init's guard keeps this to one.
        area = new GameObject();
        area.transform.parent = transform;
        area.name = "AREA";

        if (uiDragScrollView == null)
        {
            uiDragScrollView = this.gameObject.AddComponent<UIDragScrollView>();
        }
        scrollView = this.transform.parent.gameObject.GetComponent<UIScrollView>();
        if (scrollView == null)
        {
            DebugLath.LogError("UIScrollView CONTENT IS WRONG LOCATION!!!!");
        }
        else
        {
            panel = scrollView.gameObject.GetComponent<UIPanel>();
            if (panel == null)
            {
                DebugLath.LogError("UIPANEL IS NULL!!!!");
            }
        }

        
        
 
        if (IsCenterOnChild)
        {
            UICenterOnChild centerOnChild = area.AddComponent<UICenterOnChild>();
            centerOnChild.springStrength = CenterOnChildSpringStrength;
        }
       
    }
    void setProperty(){
		transform.localPosition= Vector3.zero;
        uiDragScrollView.scrollView = scrollView;
        area.transform.localPosition= Vector3.zero;
        area.transform.localScale = Vector3.one;
    }
    public void setDragArea(){
        DragAreaSize = scrollView.bounds.size;
        DragAreaCenter = scrollView.bounds.center;
    }

    /// <summary>
    /// Lets every pooled item react when the scroll view stops moving; setList also calls it once
    /// after building the pool.
    /// </summary>
    private void allItemStoped()
    {
        foreach (var item in itemList)
        {
            item.OnStopedList();
        }
    }

    public bool IsReady { get{ return isReady; } }
    public void OnEnable()
    { 
        // Catches data that arrived while the object was inactive, since SetData only starts
        // setList when the object is active in the hierarchy.
        if (dataList != null && dataList.Count>0)
        {
            if (isReady == false)
            {
                StartCoroutine(setList());
            }
        }
    }	


    private void itemClear(){
        foreach (var item in itemList) {
            if(item==null)
            {
				return;
            }
            if(item.gameObject==null)
            {
                return;
            }
            GameObject.Destroy(item.gameObject);
        }
        itemList.Clear();
    }
	/// <summary>
	/// if each item's Height are diferrent size,
	/// you should using cellHeight variable by setting before call this function.
	/// </summary>
	public void SetData(List<System.Object> list) {
        if (this == null || this.gameObject == null)
        {
            return;
        }

        // init runs first so that scrollView and panel exist before the clip size is read below.
        init();
		itemClear();
        // Cleared before any early return, so null or empty data leaves the list not ready, and
        // Rearrange, the index setter and calculateFirstIndex then do nothing.
        isReady = false;
        dataList = list;

        if(list == null)
        {
            return;
        }
		if(list.Count <= 0) {
			return;
		}

        dataList = list;

		if(item==null) {
			DebugLath.LogError("item is Null");
			return;
		}

        float clippingHeight = scrollView.movement == UIScrollView.Movement.Vertical ? panel.baseClipRegion.w : panel.baseClipRegion.z;
		// One extra item covers the partly visible row at each edge while scrolling; e.g. a
		// 500-high clip region with cellHeight 100 gives 6, and with only 3 data rows itemN
		// becomes 3.
		int n = Mathf.CeilToInt(clippingHeight/cellHeight) + 1;
        itemN = Mathf.Min(n, dataList.Count);

        isReady = false;
        if (this.gameObject.activeInHierarchy)
        {
            StartCoroutine(setList());
        }

        setDragArea();
        if (OnDataReset != null)
        {
            OnDataReset();
        }
	}
	
	/// <summary>
	/// Has no yield before its work, so the whole pool is built during the StartCoroutine call
	/// itself.
	/// </summary>
	private IEnumerator setList(){
        if (scrollView == null)
        {
            scrollView = this.transform.parent.gameObject.GetComponent<UIScrollView>();
        }

        float halfOfViewHeight = scrollView.movement == UIScrollView.Movement.Vertical ? panel.baseClipRegion.w * 0.5f : panel.baseClipRegion.z * 0.5f;
        float halfOfCellHeight = cellHeight * 0.5f;
        float clippingCenterHeight = scrollView.movement == UIScrollView.Movement.Vertical ? panel.baseClipRegion.y : panel.baseClipRegion.x;

        int itemIdx = 0;
		while (itemIdx < itemN) {
			GameObject go = GameObject.Instantiate(item.gameObject);
			BaseListItem _item = go.GetComponent<BaseListItem>();
			_item.transform.parent = area.transform;

            if (scrollView.movement == UIScrollView.Movement.Vertical)
            {
                // Places index 0 half a cell below the top of the clip region and each following
                // index one cellHeight lower; e.g. a 500-high region centered at 0 with cellHeight
                // 100 puts index 0 at y 200 and index 1 at y 100.
                _item.transform.localPosition = Vector3.zero + new Vector3(0, (-itemIdx) * cellHeight + halfOfViewHeight - halfOfCellHeight + clippingCenterHeight, 0) + offset;
            }
            else // Horizontal
            {
                // Horizontal mirror of the vertical case: index 0 starts half a cell right of the
                // left edge, and indices grow to the right.
                _item.transform.localPosition = Vector3.zero + new Vector3(itemIdx * cellHeight - halfOfViewHeight + halfOfCellHeight + clippingCenterHeight, 0, 0) + offset;
            }

            itemList.Add(_item);
			_item.transform.localScale = Vector3.one;
			
			// Rearrange depends on itemIndex, which the base OnSetItemData sets, so overrides need
			// to keep setting it.
			_item.OnSetItemData(itemIdx,dataList[itemIdx]);
            itemIdx++;
		}
        allItemStoped();
        scrollView.ResetPosition();
        // Read after ResetPosition so that later scroll distances are measured from the list's
        // start.
        initPanelOffset = scrollView.movement == UIScrollView.Movement.Vertical ? panel.clipOffset.y : panel.clipOffset.x;
        isReady = true;
		yield return null;
	}

    void LateUpdate()
    {
        if (itemList.Count <= 0)
        {
            return;
        }
        float panelOffset = scrollView.movement == UIScrollView.Movement.Vertical ? panel.clipOffset.y : panel.clipOffset.x;
        // lastPanelOffset starts at 0, so work happens only when the offset differs from the last
        // value seen.
        if (lastPanelOffset != panelOffset)
        {
            lastPanelOffset = panelOffset;
            
            calculateFirstIndex();
            Rearrange();
        }
    }

    private int fIndex;
    public int index
    {
        get { return fIndex; }
        // Only vertical lists move the panel; the clip offset shifts by cellHeight per index, and
        // the next LateUpdate recomputes fIndex from that new offset.
        set
        {
            if (fIndex == value)
            {
                return;
            }
            if (dataList == null)
            {
                return;
            }
            if (itemList == null)
            {
                return;
            }
            if (!isReady)
            {
                return;
            }
            if (scrollView.movement == UIScrollView.Movement.Vertical)
            {
                panel.clipOffset = new Vector2(panel.clipOffset.x, initPanelOffset - cellHeight * value);
            }
            fIndex = value;
            Rearrange();
        }
    }

    private void calculateFirstIndex()
    {
        if (dataList == null)
        {
            return;
        }
        if (itemList == null)
        {
            return;
        }
        if (!isReady)
        {
            return;
        }
        // Vertical clip offsets decrease as the list moves forward, hence the reversed
        // subtraction; e.g. initPanelOffset 0, lastPanelOffset -250 and cellHeight 100 give fIndex
        // 2.
        float offset = scrollView.movement == UIScrollView.Movement.Vertical ? initPanelOffset - lastPanelOffset : lastPanelOffset - initPanelOffset;
        fIndex = Mathf.FloorToInt(offset / cellHeight);
    }

    public void Rearrange()
    {
        if (dataList == null)
        {
            return;
        }
        if (itemList == null)
        {
            return;
        }
        if (!isReady)
        {
            return;
        }
        // Negative values appear when the view is pulled past its start; clamping keeps the window
        // at the first rows.
        if (fIndex < 0)
        {
            fIndex = 0;
        }
        int firstIndex = fIndex;
        int lastIndex = firstIndex + itemN;
        int dataLength = dataList.Count;

        float halfOfViewHeight = scrollView.movement == UIScrollView.Movement.Vertical ? panel.baseClipRegion.w * 0.5f : panel.baseClipRegion.z * 0.5f;
        float halfOfCellHeight = cellHeight * 0.5f;
        float clippingCenterHeight = scrollView.movement == UIScrollView.Movement.Vertical ? panel.baseClipRegion.y : panel.baseClipRegion.x;
        
        // Each item keeps its index modulo itemN, so the pool covers every index in [firstIndex,
        // firstIndex + itemN) exactly once.
        for (int i = 0; i < itemList.Count; i++)
        {
            BaseListItem item = itemList[i];
            int itemIdx = item.itemIndex;
            if (itemIdx < firstIndex)
            {
                // e.g. with itemN 6 and firstIndex 8, an item at index 1 moves forward by
                // ceil(7/6)*6 = 12 to index 13, inside [8, 14).
                itemIdx += Mathf.CeilToInt(((float)(firstIndex - itemIdx) / itemN)) * itemN;
            }
            else if (itemIdx >= lastIndex)
            {
                // e.g. with itemN 6 and firstIndex 2, an item at index 15 moves back by
                // floor(13/6)*6 = 12 to index 3, inside [2, 8).
                itemIdx -= Mathf.FloorToInt(((float)(itemIdx - firstIndex) / itemN)) * itemN;
            }

            // Slots whose new index would pass the end of the data keep their previous index,
            // position and data; items already inside the window are not touched.
            if (itemIdx != item.itemIndex && itemIdx < dataLength)
            {
                if (scrollView.movement == UIScrollView.Movement.Vertical)
                {
                    item.transform.localPosition = Vector3.zero + new Vector3(0, (-itemIdx) * cellHeight + halfOfViewHeight - halfOfCellHeight + clippingCenterHeight, 0) + offset;
                }
                else
                {
                    item.transform.localPosition = Vector3.zero + new Vector3(itemIdx * cellHeight - halfOfViewHeight + halfOfCellHeight + clippingCenterHeight, 0, 0) + offset;
                }
                item.OnSetItemData(itemIdx, dataList[itemIdx]);
            }
        }
    }


    /// <summary>
    /// Indexes the pool, not the data list.
    /// </summary>
    public BaseListItem GetItem(int index)
    {
        if (index < 0 || index >= itemList.Count)
            return null;

        return itemList[index];
    }

    public int GetDataLength()
    {
        if (dataList == null)
        {
            return 0;
        }
            
        return dataList.Count;
    }

    public delegate bool RowComparator<T>(T value);
    /// <summary>
    /// Returns the first pooled item that is of type T and matches comparator, or null when none
    /// does.
    /// </summary>
    public T FindRow<T>(RowComparator<T> comparator) where T : BaseListItem
    {
        T result = null;
        ForEachListItem((listItem) =>
        {
            T rowUi = listItem as T;
            if (rowUi == null)
            {
                return true;
            }   // Don't cares.

            if (comparator(rowUi))
            {
                result = rowUi;
                return false;
            }   // You found target one. Done.

            return true;    // Continue
        });

        return result;
    }
}

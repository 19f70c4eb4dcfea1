/*
 * Builds a vertical list inside an NGUI scroll view by cloning a template BaseListItem once per
 * data entry and stacking the clones under a generated "AREA" child. init runs once: it finds the
 * parent UIScrollView and its UIPanel, adds a drag component and an optional UICenterOnChild, and
 * positions the area from the scroll bounds. SetData clears old clones and builds the list at
 * once, or defers the build to OnEnable while the object is inactive. When the scroll view stops
 * moving, every item receives OnStopedList.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using gartaVel.Engine.Log;

public class VerticalStackPanelAdvancedListContent : MonoBehaviour {

	[HideInInspector]
	public GameObject area;
	private UIDragScrollView uiDragScrollView;
	private UIScrollView scrollView;
	private UIPanel panel;
	public BaseListItem item;
    private BaseListItem fItem;
    private BaseListItem lItem;
	private int itemN = 0;
	
	private List<object> dataList;
	public int dumpItemN = 2;
	
    public Vector3 offset = new Vector3();
    public bool IsCenterOnChild = true;
    public float CenterOnChildSpringStrength = 8f;
	
	private List<BaseListItem> itemList = new List<BaseListItem>();
	private float lastPanelOffsetY = 0;
	private bool isFirst = false;
	private bool pendingSetList = false;
	
	private Vector3 DragAreaSize;
	private Vector3 DragAreaCenter;

    void Start() {
        init();
    }

    void OnEnable() {
        // A SetData call made while the object was inactive sets this flag, because the build
        // coroutine can only start once the object is active.
        if (pendingSetList) {
            pendingSetList = false;
            StartCoroutine(setList());
        }
    }
    #region 외부호출 함수
    public delegate bool BaseListItemDelegate(BaseListItem listItem);
    /// <summary>
    /// Visits fItem, then each entry of itemList, then lItem, skipping a null fItem or lItem, and
    /// stops as soon as the delegate returns false.
    /// </summary>
    public void ForEachListItem(BaseListItemDelegate func) {
        if (fItem != null) {
            if (func(fItem) == false) {
                return;
            }
        }

        foreach (var item in itemList) {
            if (func(item) == false) {
                return;
            }
        }

        if (lItem != null) {
            if (func(lItem) == false) {
                return;
            }
        }
    }
    #endregion
    #region 기본 이벤트
	void LateUpdate () {
		if (itemList.Count <= 0) {
			return;
		}
        var newPanelOffset = panel.clipOffset.y;
        if (lastPanelOffsetY == newPanelOffset) {
            return;
        }
        lastPanelOffsetY = newPanelOffset;
	}
	
	
	#endregion
	#region 초기화
	//초기화
	private void init () {
		// isFirst makes init run once, since both Start and SetData call it. A second run would
		// add another AREA child and subscribe allItemStoped twice.
		if (isFirst) {
			return;
		}
		isFirst = true;
		addBaseComponents();
		setDragArea();
		setProperty();
        itemList.Clear();

        scrollView.onStoppedMoving += allItemStoped;
	}
	
	// 기본 컴포넌트 등록
	private void addBaseComponents () {
		uiDragScrollView = gameObject.GetComponent<UIDragScrollView>();
		area = new GameObject();
		area.transform.parent = transform;
		area.name = "AREA";
		
		if (uiDragScrollView == null) {
			uiDragScrollView = gameObject.AddComponent<UIDragScrollView>();
		}
		scrollView = gameObject.transform.parent.gameObject.GetComponent<UIScrollView>();
		if (scrollView == null) {
			LoggerLT.Error("UIScrollView CONTENT IS WRONG LOCATION!!!!");
		} else {
			panel = scrollView.gameObject.GetComponent<UIPanel>();
			if (panel == null) {
				LoggerLT.Error("UIPANEL IS NULL!!!!");
			}
		}

        if (this.IsCenterOnChild) {
            var component = this.area.AddComponent<UICenterOnChild>();
            component.springStrength = this.CenterOnChildSpringStrength;
        }
	}
	
	//기본 프로퍼티 등록
	private void setProperty() {
		transform.localPosition = Vector3.zero;

        
		uiDragScrollView.scrollView = scrollView;
		// Puts the area's origin at the top-left corner of the scroll bounds: with center (0,0)
		// and size (400,600) it sits at (-200,300).
		area.transform.localPosition = new Vector3(DragAreaCenter.x - DragAreaSize.x / 2 ,DragAreaCenter.y + DragAreaSize.y/2 ,0);
		area.transform.localScale = Vector3.one;
	}

    #endregion
    #region 리스트 드래그
    // 드래그 영역 설정
    public void setDragArea() {
        // These values set the area position only inside setProperty during init; later calls just
        // refresh the stored bounds.
        DragAreaSize = scrollView.bounds.size;
        DragAreaCenter = scrollView.bounds.center;
    }

    /**
	 * 모든 아이템이 멈췄을 때 호출됨 메서드 
	 */
    void allItemStoped() {
        foreach (var board in itemList) {
            board.OnStopedList();
        }

        if (fItem != null) {
            fItem.OnStopedList();
        }

        if (lItem != null) {
            lItem.OnStopedList();
        }

    }
    #endregion
    #region 리스트 아이템 세팅
    public void SetData(List<object> list) {
        init();
        itemClear();
        pendingSetList = false;

        if (list == null) {
            return;
        }
		
		if (list.Count <= 0) {
			return;
		}
		dataList = list;

		if (item == null) {
			LoggerLT.Error("item is Null");
			return;
		}
		itemN = list.Count;
		
		// Unity runs a started coroutine up to its first yield immediately, so when the object is
		// active the clones exist before setDragArea below reads the bounds.
		if (gameObject.activeInHierarchy) {
			StartCoroutine(setList());
		} else {
			pendingSetList = true;
		}
		setDragArea();
	}
	/*
	 * 아이템 날림 부분
	 */
	void itemClear () {
		foreach(var a in itemList) {
			Destroy(a.gameObject);
		}
		if (fItem != null) {
			Destroy(fItem.gameObject);
			fItem = null;
		}
		if (lItem != null) {
			Destroy(lItem.gameObject);
			lItem = null;
		}
		itemList.Clear();
	}

	IEnumerator setList() {
		int accumHeight = 0;
		
		// Each clone is placed at the accumulated height plus half its own height, measured from
		// its widget bounds and rounded to an int. Heights of 100 then 60 give local y values of
		// 50 and 130, before offset is added.
		for (var itemIdx = 0; itemIdx < itemN ; itemIdx++ ) {
			GameObject go = (GameObject)GameObject.Instantiate(item.gameObject);
			var _item = go.GetComponent<BaseListItem>() as BaseListItem;
			_item.transform.parent = area.transform;
			_item.OnSetItemData (itemIdx, dataList[itemIdx]);
			
			Bounds bounds = NGUIMath.CalculateAbsoluteWidgetBounds(_item.transform);
			int height = Convert.ToInt32(bounds.size.y);
			
			// 수직
			if (scrollView.movement == UIScrollView.Movement.Vertical) {
				_item.transform.localPosition = Vector3.zero + new Vector3(0, accumHeight + height / 2, 0) + offset;
			}
			
			itemList.Add(_item);
			accumHeight += height;
			_item.transform.localScale = Vector3.one;
		}
		if (scrollView == null) {
			scrollView = gameObject.transform.parent.gameObject.GetComponent<UIScrollView>();
		}
		
		scrollView.ResetPosition();
		allItemStoped();
		yield return null;
	}
	#endregion
}

/*
 * Lays out item GameObjects in a grid inside a Unity ScrollRect, either page by page horizontally
 * or row by row vertically. Allchilds holds the item RectTransforms in layout-slot order. Items
 * can be appended, inserted at a sibling index, or inserted in sorted order by name or by value
 * and subValue; the value path also swaps avatar-frame sprites on the top three slots. Size
 * methods grow the container and rebuild a page-dot bar from the item count. optimize activates
 * only the items whose world rect overlaps the viewport. Init must run before any other call;
 * Awake and the add methods call it, and the reset methods return items to a pool or destroy them
 * and clear the sort tables.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ScrollViewController : MonoBehaviour
{
    /// <summary>
    /// Default number of seconds between unforced optimize passes.
    /// </summary>
    public const float DEFAULT_OPTIMIZE_MIN_TIME = 0.2f;
    /// <summary>
    /// Width of the container when horizontal, or its height when vertical, captured once in Init;
    /// the size methods only apply sizes larger than this, and the reset methods restore it.
    /// </summary>
    private float scrollView_orginal_size;
    public ScrollRect scrollRect;
    /// <summary>
    /// Cached RectTransform of the ScrollRect. Its world corners give the viewport rect for
    /// optimize, and half its sizeDelta.x offsets the first column when autoAlignPage is on in a
    /// horizontal layout.
    /// </summary>
    RectTransform scrollRect_rectTransfrom;
    public RectTransform container_rectTRansform;
    public Scrollbar scrollBar;
    public GameObject container_item;
    RectTransform container_rtrans;
    public Sprite spriteDotDisable;
    public Sprite spriteDotActive;
    /// <summary>
    /// One Image per page, rebuilt by createDotBar; the dot at the current page index gets
    /// spriteDotActive.
    /// </summary>
    Image[] dotBar;
    public GameObject container_dotbar;
    public GameObject prefab_dotBarItem;
    /// <summary>
    /// When true, Update eases the container's x toward -desPosX whenever the pointer is up, and
    /// horizontal layouts start items at half the viewport width instead of begin_item_x.
    /// </summary>
    public bool autoAlignPage = true;
    public float speedAutoScroll = 2f;
    /// <summary>
    /// Snap target set in onchangeValueOfScrollBar as page * col_item * gap_item_x; Update applies
    /// it negated.
    /// </summary>
    float desPosX;
    /// <summary>
    /// Snapping starts only once the absolute horizontal scroll velocity falls below this value.
    /// </summary>
    public float velocityBeforeAutoScroll = 500f;
    /// <summary>
    /// Page count of the current dot bar; it starts at 0, so the first createDotBar(1) in Init
    /// always builds.
    /// </summary>
    int curNumPage;

	/// <summary>
	/// Khoảng cách giữa 2 items theo trục x
	/// </summary>
	public float gap_item_x = 522;

	/// <summary>
	/// Khoảng cách giữa 2 items theo trục y (gtri cách giữa 2 item ở hàng trên)
	/// </summary>
	public float gap_item_y = -430;

	/// <summary>
	/// Tọa độ x của item đầu tiên
	/// </summary>
	public float begin_item_x = 269;

	/// <summary>
	/// Tọa độ y của item đầu tiên
	/// </summary>
	public float begin_item_y = 212f;

	/// <summary>
	/// Số item trên 1 hàng
	/// </summary>
	public int col_item = 3;

	/// <summary>
	/// Số item trên 1 col (số hàng item)
	/// </summary>
	public int row_item = 2;
	/// <summary>
	/// Horizontal distance between dots; the row of dots is centred on x = 0.
	/// </summary>
	public float dotBarItemSpace   = 50;
    /// <summary>
    /// Index in the render list of an item that optimize keeps active even when it is off-screen;
    /// -1 turns this off.
    /// </summary>
    public int IndexNotVisibleWhenScroll= -1;
    bool isVertical;
    private bool isInited;
    /// <summary>
    /// Invoked with each item that optimize finds overlapping the viewport, on every pass that
    /// runs.
    /// </summary>
    public CallbackParameterGameObject callback;
    /// <summary>
    /// Slot-ordered item list. Sorted inserts keep it parallel to valueTable and subValueTable, or
    /// to valueTableName.
    /// </summary>
    public List<RectTransform> Allchilds;
    /// <summary>
    /// Pool keyed by GameObject name, filled by ResetNotDestroyObj; a later object with the same
    /// name replaces the earlier entry.
    /// </summary>
    Dictionary<string,GameObject> poolChilds;
    /// <summary>
    /// Unkeyed pool filled by ResetAddSaveNokey and drained from the front by GetDestroyedObjNoKey.
    /// </summary>
    List<GameObject> poolChildNoKey;
    /// <summary>
    /// Slot recorded by AddChildSortValue when includeTopFrame is false. Later framed inserts shift
    /// the top-three ranks past it; -1 means no such slot.
    /// </summary>
    int excludeIndex = -1;
    /// <summary>
    /// Names in ascending order, one per Allchilds entry added through AddChildSortName.
    /// </summary>
    List<string> valueTableName ;
    /// <summary>
    /// Values in descending order, parallel to subValueTable and to Allchilds entries added through
    /// AddChildSortValue.
    /// </summary>
    List<int> valueTable;
    List<int> subValueTable;
    [HideInInspector]
    public GameObject lastTop1;
    [HideInInspector]
    public GameObject lastTop2;
    [HideInInspector]
    public GameObject lastTop3;
    int lastIndex;
	/// <summary>
	/// Minimum seconds between unforced optimize passes; at 0 or below, unforced calls never run.
	/// </summary>
	public float fOptimizeMinTime = DEFAULT_OPTIMIZE_MIN_TIME;
	private float lastOptimize;
	public bool isOptimizeEnable = true;
    /// <summary>
    /// World-space margin added on every side of the viewport rect, so items touching the edge
    /// still count as visible.
    /// </summary>
    float extendBorderGap = 0.1f;
    /// <summary>
    /// When non-null, optimize checks this list instead of Allchilds. ClearOptimizeRectTranform
    /// empties it but leaves it non-null, so optimize then checks no items at all.
    /// </summary>
    private List<RectTransform> mannualOptimizeList;
    void Awake()
    {
        // Running Init in Awake makes the collections exist before any add call made from another
        // script's Start.
        Init();
    }
    /// <summary>
    /// Guarded by isInited, so repeated calls do nothing. The ScrollRect orientation is read only
    /// once, so changing scrollRect.vertical later does not change the layout.
    /// </summary>
    public void Init()
    {
        if (!isInited)
        {
            isInited = true;
            isVertical = scrollRect.vertical;
            if(!isVertical)
            {
                scrollView_orginal_size  = container_rectTRansform.rect.width;
            }
            else
            {
                scrollView_orginal_size  = container_rectTRansform.rect.height;
            }
            // Builds a single dot, because curNumPage is still 0 at this point.
            createDotBar(1);
            Allchilds = new List<RectTransform>();
            poolChildNoKey = new List<GameObject>();
            poolChilds = new Dictionary<string, GameObject>();
            scrollRect_rectTransfrom = scrollRect.GetComponent<RectTransform>();
            container_rtrans = container_item.GetComponent<RectTransform>();
            valueTable = new List<int>();
            subValueTable = new List<int>();
            valueTableName = new List<string>();
        }
    }
    void Start()
    {
    }
    /// <summary>
    /// Moves the container so that it is offset by idx single gaps, ignoring col_item. Horizontal
    /// example: idx 4 with gap_item_x 522 gives x = -2088. Vertical example: idx 2 with gap_item_y
    /// -430 gives y = 860. An index out of range, or an empty list, resets that axis to 0.
    /// </summary>
    public void scrollToItem(int idx){
        if(idx >= 0 && idx < Allchilds.Count && Allchilds.Count > 0){
            float dx;
            if (!isVertical)
            {
                 dx = -idx * gap_item_x;
                container_rectTRansform.anchoredPosition = new Vector2(dx, container_rectTRansform.anchoredPosition.y);
            }
            else
            {
                dx = -idx * gap_item_y;
                container_rectTRansform.anchoredPosition = new Vector2(container_rectTRansform.anchoredPosition.x, dx);
            }
        }else{
            if (!isVertical)
            {
                container_rectTRansform.anchoredPosition = new Vector2(0, container_rectTRansform.anchoredPosition.y);
            }
            else
            {
                container_rectTRansform.anchoredPosition = new Vector2(container_rectTRansform.anchoredPosition.x, 0);
            }
        }
        // Forced, so items revealed by the jump are activated at once instead of waiting out the
        // throttle.
        optimize(true);

    }
    /// <summary>
    /// Only the x axis is handled. Easing uses the factor deltaTime * speedAutoScroll; at 60 fps
    /// with speed 2 that is about 0.033, so each frame covers roughly 3% of the remaining distance.
    /// </summary>
    void Update()
    {
        if (autoAlignPage)
        {
            if (!Input.GetMouseButton(0) && Mathf.Abs(scrollRect.velocity.x) < velocityBeforeAutoScroll)
            {
                scrollRect.velocity = Vector2.zero;
                float dx = Mathf.Lerp(container_rectTRansform.anchoredPosition.x, -desPosX, Time.deltaTime * speedAutoScroll);
                container_rectTRansform.anchoredPosition = new Vector2(dx, container_rectTRansform.anchoredPosition.y);
            }else if (Input.GetMouseButtonDown(0)){
                scrollRect.velocity = Vector2.zero;
            }
    }
    }
    /// <summary>
    /// Return gameobject in pool
    /// </summary>
    public GameObject GetDestroyedObj(string objName)
    {
        GameObject temp = null;
        if (poolChilds!= null && poolChilds.TryGetValue(objName, out temp))
        {
            poolChilds.Remove(objName);
        }
        return temp;
    }
    /// <summary>
    /// Return gameobject in pool
    /// </summary>
    public GameObject GetDestroyedObjNoKey()
    {
        GameObject temp = null;
        if (poolChildNoKey!= null && poolChildNoKey.Count > 0)
        {
            temp = poolChildNoKey[0];
            poolChildNoKey.RemoveAt(0);
        }
        return temp;
    }
    /// <summary>
    /// Recycles items instead of destroying them. Each item is moved under the ScrollRect's
    /// transform, deactivated and appended to poolChildNoKey. Then the container size, top-frame
    /// state and sort tables are reset. The dot bar is not rebuilt here.
    /// </summary>
    public void ResetAddSaveNokey(bool isResetPosition = false)
    {
        if (!isVertical)
        {
            container_rectTRansform.sizeDelta = new Vector2(scrollView_orginal_size, container_rectTRansform.sizeDelta.y);
        }
        else
        {
            container_rectTRansform.sizeDelta = new Vector2(container_rectTRansform.sizeDelta.x, scrollView_orginal_size);
        }

        if (Allchilds != null)
        {
            // SetParent with worldPositionStays false keeps the local layout values rather than
            // the world position.
            foreach (var item in Allchilds) { item.SetParent(scrollRect.transform,false); item.gameObject.SetActive (false);
                 poolChildNoKey.Add(item.gameObject);
                }
            Allchilds.Clear();

        }
        lastTop1 = null;
        lastTop2 = null;
        lastTop3 = null;
        excludeIndex = -1;
        scrollRect.velocity = Vector2.zero;
        if (isResetPosition)
        {
            container_rectTRansform.anchoredPosition = Vector2.zero;     
        }
        desPosX = 0;
        if (valueTable != null)
        {
            valueTable.Clear();
        }
        else
        {
            valueTable = new List<int>();
        }
        if (subValueTable != null)
        {
            subValueTable.Clear();
        }
        else
        {
            subValueTable = new List<int>();
        }
        if (valueTableName != null)
        {
            valueTableName.Clear();
        }
        else
        {
            valueTableName = new List<string>();
        }
    }
    /// <summary>
    /// Khong destroy obj ke ca viec save tu nhung item bi xoa vao pool de su dung cho cac lan sau, yeu cau item phai co component
    /// </summary>
    public void ResetNotDestroyObj(bool isResetPosition = false)
    {
        if (!isVertical)
        {
            container_rectTRansform.sizeDelta = new Vector2(scrollView_orginal_size, container_rectTRansform.sizeDelta.y);
        }
        else
        {
            container_rectTRansform.sizeDelta = new Vector2(container_rectTRansform.sizeDelta.x, scrollView_orginal_size);
        }

        if (Allchilds != null)
        {
            foreach (var item in Allchilds) { item.SetParent(scrollRect.transform,false); item.gameObject.SetActive (false);
                if (poolChilds.ContainsKey(item.gameObject.name))
                {
                    poolChilds[item.gameObject.name] =  item.gameObject;
                }
                else
                {
                    poolChilds.Add(item.gameObject.name, item.gameObject);
                }
                }
            Allchilds.Clear();

        }
        lastTop1 = null;
        lastTop2 = null;
        lastTop3 = null;
        excludeIndex = -1;
        scrollRect.velocity = Vector2.zero;
        if (isResetPosition)
        {
            container_rectTRansform.anchoredPosition = Vector2.zero;     
        }
        desPosX = 0;
        if (valueTable != null)
        {
            valueTable.Clear();
        }
        else
        {
            valueTable = new List<int>();
        }
        if (subValueTable != null)
        {
            subValueTable.Clear();
        }
        else
        {
            subValueTable = new List<int>();
        }
        if (valueTableName != null)
        {
            valueTableName.Clear();
        }
        else
        {
            valueTableName = new List<string>();
        }
    }
    /// <summary>
    /// Destroys all items through cleanItem, then resets the container size, velocity, optional
    /// position, snap target and sort tables.
    /// </summary>
    public void reset(bool isResetPosition = false)
    {
        if (!isVertical)
        {
            container_rectTRansform.sizeDelta = new Vector2(scrollView_orginal_size, container_rectTRansform.sizeDelta.y);
        }
        else
        {
            container_rectTRansform.sizeDelta = new Vector2(container_rectTRansform.sizeDelta.x, scrollView_orginal_size);
        }
        cleanItem();
        scrollRect.velocity = Vector2.zero;
        if (isResetPosition)
        {
            container_rectTRansform.anchoredPosition = Vector2.zero;     
        }
        desPosX = 0;
        if (valueTable != null)
        {
            valueTable.Clear();
        }
        else
        {
            valueTable = new List<int>();
        }
        if (subValueTable != null)
        {
            subValueTable.Clear();
        }
        else
        {
            subValueTable = new List<int>();
        }
        if (valueTableName != null)
        {
            valueTableName.Clear();
        }
        else
        {
            valueTableName = new List<string>();
        }
    }
    /// <summary>
    /// Unity's Destroy is deferred to the end of the frame, so destroyed items can still be found
    /// among container_item's children for the rest of the current frame.
    /// </summary>
    void cleanItem(){
        if (Allchilds != null)
        {
            foreach (var item in Allchilds) { if(item != null && item.gameObject != null){ Destroy(item.gameObject); }}
            Allchilds.Clear();

        }
        lastTop1 = null;
        lastTop2 = null;
        lastTop3 = null;
        excludeIndex = -1;
    }



    /// <summary>
    /// The sibling index sets the item's slot. reOrderAllItem repositions every child of
    /// container_item, but inserts only the child at index into Allchilds, which places the new
    /// item in the list at the same position. The resize uses the count after that insert.
    /// </summary>
    public void addChildAtIndex(GameObject item, int index, bool reSize = true)
    {
        item.transform.SetParent(container_item.transform,false);
        item.transform.SetSiblingIndex(index);
        reOrderAllItem(index);
        if (reSize)
        {
            updateSizeOfScrollRectDependOnCount(Allchilds.Count);
        }
    }
    /// <summary>
    /// Ascending insert using string.CompareTo, which is culture-sensitive. The item goes before
    /// the first stored name that compares greater, so equal names go after existing ones. Example:
    /// stored names [b, d] and new name c gives slot 1, and d moves to slot 2. The container size
    /// and the dot bar are not updated here.
    /// </summary>
    public void AddChildSortName(GameObject item, string name){
        Utils.debug( "updateNeighborsList AddChildSortValue " );
        Utils.debug("updateNeighborsList add child " + item );
        Init();
        item.transform.SetParent(container_item.transform,false);
        bool isInserted = false;
        Utils.debug("updateNeighborsList item:"+item+" name:"+name);
        Utils.debug("updateNeighborsList valueTableName:"+valueTableName.Count);

            for (int i = 0; i < valueTableName.Count; i++) {
                Utils.debug("valueTableName["+i+"]:"+valueTableName[i]);
                if(name.CompareTo( valueTableName[i] ) < 0 ){
                    isInserted = true;
                    int index1 = i;
                    Utils.debug("index:"+index1+" valueTableName:"+valueTableName.Count);
                    Utils.debug("name:"+name);
                    valueTableName.Insert(index1,name);
                    float dx1;
                    float dy1;
                    if (!isVertical)
                    {
                        // Horizontal slot formula: the column is index % col_item, the page is
                        // index / (col_item*row_item), and the row within the page is (index %
                        // (col_item*row_item)) / col_item. With the defaults and index 7: column
                        // 1, page 1, so x = 269 + 522 + 1566 = 2357; row 0, so y = 212.
                        dx1 = begin_item_x + gap_item_x * (index1 % col_item) + index1 / (col_item * row_item) * col_item * gap_item_x;
                        dy1 = begin_item_y + gap_item_y * ((index1 % (col_item * row_item)) / col_item);
                    } else {
                        // Vertical slot formula: with index 7 and 3 columns, x = 269 + 522 = 791
                        // and y = 212 - 430*2 = -648. The integer division happens before
                        // FloorToInt.
                        dx1 = begin_item_x + gap_item_x * (index1 % col_item);
                        dy1 = begin_item_y + gap_item_y * Mathf.FloorToInt(index1 / col_item);
                    }
                    Utils.debug("updateNeighborsList x:"+dx1+" y:"+dy1+" index:"+index1);
                    item.GetComponent<RectTransform>().anchoredPosition = new Vector2(dx1, dy1);
                    // Every existing item from the insert slot onward is first moved one slot
                    // later, so list position stays equal to slot number after the Insert.
                    for(int j = index1; j < Allchilds.Count; j++){
                        var child = Allchilds[j];
                        child.anchoredPosition = getSortedItemPosition(j + 1);
                        Utils.debug("updateNeighborsList other x:"+child.anchoredPosition.x+" y:"+child.anchoredPosition.y+" index:"+j);
                    }

                        Allchilds.Insert(index1, item.GetComponent<RectTransform>());
                        break;
                    }
                }
            // No stored name compared greater, so the item is appended to the last slot.
            if(!isInserted ){
                        int index1 = Allchilds.Count;

                        valueTableName.Add(name);
                        Allchilds.Add(item.GetComponent<RectTransform>());
                        float dx1;
                        float dy1;

                        if (!isVertical){
                                dx1 = begin_item_x + gap_item_x * (index1 % col_item) + index1 / (col_item * row_item) * col_item * gap_item_x;
                                dy1 = begin_item_y + gap_item_y * ((index1 % (col_item * row_item)) / col_item);
                        }else{
                                dx1 = begin_item_x + gap_item_x * (index1 % col_item);
                                dy1 = begin_item_y + gap_item_y * Mathf.FloorToInt(index1 / col_item);
                        }
                            Utils.debug("updateNeighborsList 2 x:"+dx1+" y:"+dy1+" index:"+index1);
                            item.GetComponent<RectTransform>().anchoredPosition = new Vector2(dx1, dy1);
                        
                    }
    
    }
    /// <summary>
    /// Add theo value giảm dần. 
    /// </summary>
	public void AddChildSortValue(GameObject item, int value, int subValue, bool decendant = true, bool includeTopFrame = true)
    {
        Utils.debug( "updateNeighborsList AddChildSortValue " );
        Utils.debug("updateNeighborsList add child " + item );
        Init();
        item.transform.SetParent(container_item.transform,false);
        bool isInserted = false;
        float dx;
        float dy;
        int index = -1;
        Utils.debug("updateNeighborsList item:"+item+" value:"+value+" subValue:"+subValue);
        Utils.debug("updateNeighborsList valueTable:"+valueTable.Count+" subValueTable:"+subValueTable.Count);

            for (int i = 0; i < valueTable.Count; i++) {
                Utils.debug("valueTable["+i+"]:"+valueTable[i]);
                if(value >= valueTable[i] ){
                    Utils.debug("subValueTable["+i+"]:"+subValueTable[i]);
                    if(value > valueTable[i] || (value == valueTable[i] && subValue >= subValueTable[i] )){
                        isInserted = true;
                        index = i;
                        // excludeIndex is set only on this mid-list path; the append path below
                        // never records it.
                        if(!includeTopFrame){
                            excludeIndex = i;
                        }
                        Utils.debug("index:"+index+" valueTable:"+valueTable.Count+" subValue:"+subValueTable.Count);
                        Utils.debug("value:"+value+" subValue:"+subValue);
                        valueTable.Insert(index,value);
                        subValueTable.Insert(index, subValue);
                        if (!isVertical){
                            dx = begin_item_x + gap_item_x * (index % col_item) + index / (col_item * row_item) * col_item * gap_item_x;
                            dy = begin_item_y + gap_item_y * ((index % (col_item * row_item)) / col_item);
                        } else {
                            dx = begin_item_x + gap_item_x * (index % col_item);
                            dy = begin_item_y + gap_item_y * Mathf.FloorToInt(index / col_item);
                        }
                        Utils.debug("updateNeighborsList x:"+dx+" y:"+dy+" index:"+index);
                        item.GetComponent<RectTransform>().anchoredPosition = new Vector2(dx, dy);
                        // Moves each later item one slot down before inserting, the same as in
                        // AddChildSortName.
                        for(int j = index; j < Allchilds.Count; j++){
                            var child = Allchilds[j];
                            child.anchoredPosition = getSortedItemPosition(j + 1);
                            Utils.debug("updateNeighborsList other x:"+child.anchoredPosition.x+" y:"+child.anchoredPosition.y+" index:"+j);
                        }

                        Allchilds.Insert(index, item.GetComponent<RectTransform>());
                        break;
                    }
                }
            }
            // When nothing ranked lower exists, the item takes the slot at the end, so the first
            // three appends into an empty list land in slots 0, 1 and 2.
            if(!isInserted ){
                        index = Allchilds.Count;
                        valueTable.Add(value);
                        subValueTable.Add(subValue);
                        Allchilds.Add(item.GetComponent<RectTransform>());
                        if (!isVertical){
                                dx = begin_item_x + gap_item_x * (index % col_item) + index / (col_item * row_item) * col_item * gap_item_x;
                                dy = begin_item_y + gap_item_y * ((index % (col_item * row_item)) / col_item);
                        }else{
                                dx = begin_item_x + gap_item_x * (index % col_item);
                                dy = begin_item_y + gap_item_y * Mathf.FloorToInt(index / col_item);
                        }
                            Utils.debug("updateNeighborsList 2 x:"+dx+" y:"+dy+" index:"+index);
                            item.GetComponent<RectTransform>().anchoredPosition = new Vector2(dx, dy);
                        
                    }

        // Ranks 1 to 3 normally map to slots 0, 1 and 2. Ranks at or after excludeIndex shift one
        // slot later, so that slot never gets a frame. A new item in a ranked slot takes that
        // rank, and each previous holder is pushed down one rank. Example: a new item at slot 0
        // with tops A, B and C ends as item, A, B, and C gets unloadTop. The cascade stops at the
        // first empty rank. Items in later slots change nothing.
        if(includeTopFrame){
            // logic top 
            int indexT1 = 0;
            int indexT2 = 1;
            int indexT3 = 2;
            if(excludeIndex == 0){
                indexT1 = 1;
                indexT2 = 2;
                indexT3 = 3;
            }else if (excludeIndex == 1){
                indexT2 = 2;
                indexT3 = 3;
            }else if (excludeIndex == 2){
                indexT3 = 3;
            }
            if(index == indexT1){
                var old = lastTop1;
                lastTop1 = item;
                loadTop(ref lastTop1, 1);
                if(old != null){
                    if(lastTop1 != old){
                        var old2 = lastTop2;
                        lastTop2 = old;
                        loadTop(ref lastTop2, 2);
                        if(old2 != null){
                            if(lastTop2 != old2){
                                var old3 = lastTop3;
                                lastTop3 = old2;
                                loadTop(ref lastTop3, 3);
                                if(old3 != null){
                                    if(lastTop3 != old3){
                                        unloadTop( ref old3);
                                    }
                                }
                            }
                        }
                    }
                }
            }else if (index == indexT2){
                var old2 = lastTop2;
                lastTop2 = item;
                loadTop(ref lastTop2, 2);
                if(old2 != null){
                    if(lastTop2 != old2){
                        var old3 = lastTop3;
                        lastTop3 = old2;
                        loadTop(ref lastTop3, 3);
                        if(old3 != null){
                            if(lastTop3 != old3){
                                unloadTop( ref old3);
                            }
                        }
                    }
                }
            }else if (index == indexT3){
                var old3 = lastTop3;
                lastTop3 = item;
                loadTop(ref lastTop3, 3);
                if(old3 != null){
                    if(lastTop3 != old3){
                        unloadTop( ref old3);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Gives the same positions as the inline formulas in the sorted adds; it does not apply the
    /// autoAlignPage offset used by addChild and reOrderAllItem.
    /// </summary>
    private Vector2 getSortedItemPosition(int index)
    {
        if (!isVertical)
        {
            return new Vector2(begin_item_x + gap_item_x * (index % col_item) + index / (col_item * row_item) * col_item * gap_item_x,
                begin_item_y + gap_item_y * ((index % (col_item * row_item)) / col_item));
        }
        return new Vector2(begin_item_x + gap_item_x * (index % col_item), begin_item_y + gap_item_y * Mathf.FloorToInt(index / col_item));
    }
    /// <summary>
    /// Restores a non-rank frame. Scanning only direct children, it looks for one whose name equals
    /// the integer value of a gender enum member and picks one of two default frame sprites from
    /// it; a missing gender child selects the second sprite. Then it resizes the FrameAvatar image
    /// to the sprite's native size.
    /// </summary>
    void unloadTop(ref GameObject gameObj){
        if(gameObj != null){
            var childs = gameObj.GetComponentsInChildren<UnityEngine.Transform>();
            string sexKey = string.Empty;
            foreach( Transform child in gameObj.transform){
                if(child.name == ((int)UserData.Gender.MALE).ToString() || child.name == ((int)UserData.Gender.FEMALE).ToString()){
                    sexKey = child.name;
                }
            }
            foreach ( Transform child in gameObj.transform){
                if(child.name == "FrameAvatar"){
                    var img = child.GetComponent<Image>();
                    if(sexKey == ((int)UserData.Gender.MALE).ToString()){
                        img.sprite = ResourceManager.getSprite("avatarFrameFacebook");
                    }else{
                        img.sprite = ResourceManager.getSprite("avatarFrameZalo");
                    }
                    img.SetNativeSize();
                    break;
                }
            }
        }
    }
    /// <summary>
    /// Sets the direct child named FrameAvatar to the rank sprite whose key is friend_top_ followed
    /// by the rank, and resizes it to the sprite's native size; objects without that child are left
    /// unchanged.
    /// </summary>
    void loadTop(ref GameObject gameObj, int position){
        if(gameObj != null){
            var childs = gameObj.GetComponentsInChildren<UnityEngine.Transform>();
            foreach ( Transform child in gameObj.transform){
                if(child.name == "FrameAvatar"){
                    var img = child.GetComponent<Image>();
                    img.sprite = ResourceManager.getSprite("friend_top_"+position);
                    img.SetNativeSize();
                    break;
                }
            }
        }
    }
    /// <summary>
    /// Add item, auto reSize, item xếp theo hàng ngang
    /// </summary>
    public void addChild(GameObject item,  bool reSize = true)
    {
        Init();
        int index = Allchilds.Count;
        item.transform.SetParent(container_item.transform,false);
        float dx;
        float dy;
        if (!isVertical)
        {
            if (autoAlignPage)
            {
                dx = scrollRect_rectTransfrom.sizeDelta.x / 2 + gap_item_x * (index % col_item) + index / (col_item * row_item) * col_item * gap_item_x;
            }
            else
            {
                dx = begin_item_x + gap_item_x * (index % col_item) + index / (col_item * row_item) * col_item * gap_item_x;
            }
            dy = begin_item_y + gap_item_y * ((index % (col_item * row_item)) / col_item);
        }
        else
        {
            dx = begin_item_x + gap_item_x * (index % col_item);
            dy = begin_item_y + gap_item_y * Mathf.FloorToInt(index / col_item);
        }
        RectTransform rectTransformObj = item.GetComponent<RectTransform>();
        rectTransformObj.anchoredPosition = new Vector3(dx, dy, 0);
        if (reSize)
        {
            updateSizeOfScrollRectDependOnCount(index + 1);
        }
        Allchilds.Add(rectTransformObj);
    }

    /// <summary>
    /// Closes the gap by walking forward and moving each later item into the position of the one
    /// before it. The removed object is not destroyed or deactivated, and neither the container
    /// size nor the sort tables change.
    /// </summary>
    internal void removeChildAt(int index)
    {
        if (index >= 0 && index < Allchilds.Count)
        {
            Vector2 prevPosition = Allchilds[index].anchoredPosition;
            for (int i = index + 1; i < Allchilds.Count; i++)
            {
                var child = Allchilds[i];
                Vector2 curPosition = child.anchoredPosition;
                child.anchoredPosition = prevPosition;
                prevPosition = curPosition;
            }
            Allchilds.RemoveAt(index);
        }
    }
    void resetDotBar()
    {
        if (dotBar != null && dotBar.Length > 0)
        {
            foreach (var item in dotBar)
            {
                item.sprite = spriteDotDisable;
            }
        }
    }
    /// <summary>
    /// Destroys the dot objects; dotBar keeps its old references until createDotBar assigns a new
    /// array.
    /// </summary>
    void cleanDotBar()
    {
        if (dotBar != null && dotBar.Length > 0)
        {
            foreach (var item in dotBar)
            {
                Destroy(item.gameObject);
            }
        }
    }
    /// <summary>
    /// Returns early when the page count is unchanged. Counts of 0 or less become 1, after that
    /// check. Dots are centred: with 3 pages and 50 spacing, they sit at x = -50, 0 and 50. Only
    /// the first dot starts active.
    /// </summary>
    void createDotBar(int numPage)
    {
        if(curNumPage == numPage){
            return;
        }
        cleanDotBar();
        if (numPage <= 0)
        {
            numPage = 1;
        }
        curNumPage = numPage;
        dotBar = new Image[numPage];
        float dx = -(numPage - 1) * dotBarItemSpace / 2;
        float dy = 0;
        for (int i = 0; i < numPage; i++)
        {
            var dotObj = Instantiate(prefab_dotBarItem);
            dotObj.transform.SetParent(container_dotbar.transform,false);
            dotObj.transform.localPosition = new Vector3(dx, dy, 0);
            var img = dotObj.GetComponent<Image>();
            dotBar[i] = img;
            dx += dotBarItemSpace;
            if (i == 0)
            {
                img.sprite = spriteDotActive;
            }
        }
    }
    /// <summary>
    /// Without autoAlignPage, the page is round(value * dots), capped at the last dot; for example
    /// 4 dots and value 0.6 give floor(2.9) = 2. With autoAlignPage, the page is floor(-x /
    /// (gap_item_x * col_item)); for example x = -1700 with 1566 per page gives page 1. desPosX
    /// changes only when the page is in range.
    /// </summary>
    public void onchangeValueOfScrollBar()
    {
        resetDotBar();
        int length = dotBar.Length;
        float rate = scrollBar.value;
        int page = 0;
        if (!autoAlignPage)
        {
            page = Mathf.Min(Mathf.FloorToInt(rate * length + 0.5f), length - 1);
        }
        else
        {
            page = Mathf.FloorToInt(-container_rectTRansform.anchoredPosition.x / (gap_item_x * col_item));
        }
        lastIndex = page;
        if (page < dotBar.Length && page >= 0)
        {
            dotBar[page].sprite = spriteDotActive;
            desPosX = page * col_item * gap_item_x;
        }

        optimize(true);
    }
    /// <summary>
    /// Schedules a call to optimize by name half a second later, using MonoBehaviour.Invoke.
    /// </summary>
    public void willopTimize(){
        Invoke("optimize", .5f);
    }
    public void SetOptimizeRectTranformList(List<RectTransform> rects){
        mannualOptimizeList = rects;
    }
    public void AddOptimizeRectTranform(RectTransform rect){
        if (mannualOptimizeList == null){
            mannualOptimizeList = new List<RectTransform>();
        }
        mannualOptimizeList.Add(rect);
    }
    public void ClearOptimizeRectTranform(){
        if (mannualOptimizeList != null){
            mannualOptimizeList.Clear();
        }
    }
    /// <summary>
    /// Runs when forced, or when more than fOptimizeMinTime has passed since the last pass;
    /// lastOptimize is updated only when a pass actually runs.
    /// </summary>
    public void optimize(bool force = false)
    {
   if (!isOptimizeEnable || !isInited){
            return;
        }
		if (force || (fOptimizeMinTime > 0 && Time.time - lastOptimize > fOptimizeMinTime))
		{
            
        Vector3[] sizeViewport = new Vector3[4];
            scrollRect_rectTransfrom.GetWorldCorners(sizeViewport);
            // GetWorldCorners fills bottom-left at index 0 and top-right at index 2, so this rect
            // is the viewport widened by extendBorderGap on every side.
            Rect viewPortPosition = new Rect(sizeViewport[0].x - extendBorderGap, sizeViewport[0].y- extendBorderGap, sizeViewport[2].x - sizeViewport[0].x + extendBorderGap * 2, sizeViewport[2].y - sizeViewport[0].y + extendBorderGap * 2);
        Vector3[] allChildRect = new Vector3[4];
            List<RectTransform> renderList;
            if(mannualOptimizeList == null){
                renderList = Allchilds;
            }else {
                renderList = mannualOptimizeList;
            }
            for (int i = 0; i < renderList.Count; i++)
            {
                var item = renderList[i];
                if (item != null)
                {
                    item.GetWorldCorners(allChildRect);
                    // Each item's rect is widened by 2.5 world units on the left and on the right,
                    // but not vertically, before the overlap test.
                    Rect allChildPosition = new Rect(allChildRect[0].x - 2.5f, allChildRect[0].y , allChildRect[2].x - allChildRect[0].x + 5, allChildRect[2].y - allChildRect[0].y);
                    if (allChildPosition.Overlaps(viewPortPosition))
                    {
                        item.gameObject.SetActive(true);
                        if (callback != null){
                            callback.Invoke(item.gameObject);
                        }
                    }else{
                        if(IndexNotVisibleWhenScroll != -1){
                            if(IndexNotVisibleWhenScroll == i){
                                item.gameObject.SetActive(true);
                            }else{
                                item.gameObject.SetActive(false);
                            }
                        }else{
                            item.gameObject.SetActive(false);
                        }
                    }
                }

            }
		lastOptimize = Time.time;
		}
    }
    /// <summary>
    /// Sizes the container by columns or rows instead of pages. Horizontal example: count 7 and
    /// row_item 2 give 4 columns, a span of 3*522 = 1566, and a width of 2088 when 1566 exceeds the
    /// original size. The size is never set below the original. The dot bar treats a zero col_item
    /// or row_item as 1.
    /// </summary>
    public void updateSizeOfScrollRectLGVersion()
    {
        if (Allchilds != null)
        {
            int count = Allchilds.Count;

            float spaceOfScrollView;

            if (!isVertical)
            {
                
                
                int numCol = Mathf.FloorToInt(count / row_item);
                if (numCol * row_item < count)
                {
                    numCol++;
                }
                spaceOfScrollView = gap_item_x * (numCol - 1);
                if (spaceOfScrollView > scrollView_orginal_size)
                {
                    container_rectTRansform.sizeDelta = new Vector2(spaceOfScrollView + gap_item_x, container_rectTRansform.sizeDelta.y);
                }
            }
            else
            {

                int numRow = Mathf.FloorToInt(count / col_item);
                if (numRow * col_item < count)
                {
                    numRow++;
                }
                spaceOfScrollView = Math.Abs(gap_item_y) * (numRow - 1);
                if (spaceOfScrollView > scrollView_orginal_size)
                {
                container_rectTRansform.sizeDelta = new Vector2(container_rectTRansform.sizeDelta.x, spaceOfScrollView + Math.Abs(gap_item_y));
                }
            }
            createDotBar(Mathf.CeilToInt(count / ((float)(col_item == 0 ? 1 : col_item) * (row_item == 0 ? 1 : row_item))));
        optimize(true); // add tu nhien bi mat buff
      }
    }

    /// <summary>
    /// Reads the current Allchilds count and delegates to updateSizeOfScrollRectDependOnCount.
    /// </summary>
    public void updateSizeOfScrollRectDependOnChildCount( bool lastReachFirst = false, int additionalW = 0){
        if (Allchilds != null)
        {
            int count = Allchilds.Count;
            updateSizeOfScrollRectDependOnCount(count, lastReachFirst, additionalW);
            optimize(true); // add tu nhien bi mat buff
        }
    }
    /// <summary>
    /// Computes pages as ceil(count / (col_item*row_item)) and sets one page's span per page.
    /// Example: 7 items with the defaults give 2 pages, so the horizontal width is 2*1566 = 3132
    /// plus additionalW, plus half the viewport width when autoAlignPage is on. lastReachFirst
    /// replaces additionalW with one page's span. Vertically that is gap_item_y * row_item without
    /// Abs, which gives -860 with the defaults.
    /// </summary>
    public void updateSizeOfScrollRectDependOnCount(int countIndex, bool lastReachFirst = false, int additionalW = 0)
    {
        float spaceOfScrollView;
        float verticalSpace2 = additionalW;

        if (lastReachFirst){
            if (!isVertical){
                verticalSpace2 = gap_item_x * col_item;
            }else{
                verticalSpace2 = gap_item_y * row_item ;
            }
        }
        if (!isVertical)
        {
            if (autoAlignPage)
            {
            spaceOfScrollView = Mathf.Ceil((float)countIndex / (float)( col_item * row_item )) * (gap_item_x * col_item ) + verticalSpace2 + scrollRect_rectTransfrom.sizeDelta.x/2;
            }
            else
            {
            spaceOfScrollView = Mathf.Ceil((float)countIndex / (float)( col_item * row_item )) *( gap_item_x * col_item ) + verticalSpace2;
            }
            if (spaceOfScrollView > scrollView_orginal_size)
            {
                container_rectTRansform.sizeDelta = new Vector2(spaceOfScrollView, container_rectTRansform.sizeDelta.y);
            }
        }
        else
        {
            spaceOfScrollView = Mathf.Ceil((float)countIndex / (float)( col_item * row_item )) * ( Mathf.Abs(gap_item_y) * row_item) + verticalSpace2 ;
            if (spaceOfScrollView > scrollView_orginal_size)
            {
                container_rectTRansform.sizeDelta = new Vector2(container_rectTRansform.sizeDelta.x, spaceOfScrollView);
            }
        }
        // The dot count follows the same page calculation, so adding a seventh item with 3x2 pages
        // produces a second dot.
        createDotBar(Mathf.CeilToInt((float)countIndex / (float)( col_item * row_item )));

        optimize(true); // add tu nhien bi mat buff
    }
    /// <summary>
    /// Returns the live list itself, so the caller's changes affect layout and optimize.
    /// </summary>
    public List<RectTransform> getAllChild(){
        return Allchilds;
    }
    /// <summary>
    /// Repositions every child of container_item, not only listed items, by its sibling index. Only
    /// the child at index is inserted into Allchilds; if there is no child at that index, nothing
    /// is inserted.
    /// </summary>
    public void reOrderAllItem(int index = 0)
    {
        for(int i = 0; i < container_item.transform.childCount; i++){
            float dx;
            float dy;
            if (!isVertical)
            {
                if (autoAlignPage)
                {
                    dx = scrollRect_rectTransfrom.sizeDelta.x / 2 + gap_item_x * (i % col_item) + i / (col_item * row_item) * col_item * gap_item_x;
                }
                else
                {
                    dx = begin_item_x + gap_item_x * (i % col_item) + i / (col_item * row_item) * col_item * gap_item_x;
                }
                dy = begin_item_y + gap_item_y * ((i % (col_item * row_item)) / col_item);
            }
            else
            {
                dx = begin_item_x + gap_item_x * (i % col_item);
                dy = begin_item_y + gap_item_y * Mathf.FloorToInt(i / col_item);
            }
            
            RectTransform rectTransformObj =  container_item.transform.GetChild(i).GetComponent<RectTransform>() ;
            rectTransformObj.anchoredPosition = new Vector3(dx, dy, 0);
            if (i == index)
            {
                Allchilds.Insert(index, rectTransformObj);
            }
        }
    }
}

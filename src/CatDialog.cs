/*
 * Lists the player's inventory items that the VIP order constant allows and decides whether the
 * find-customer button is enabled. Show or ReInit rebuilds the scroll view by restarting a
 * coroutine that adds one order item per matching inventory entry, 0.05 seconds apart, then
 * refreshes the button and instruction text. The quest constant is static and must be set through
 * SetOrderVipConst before the list is built. Invite counts, the current quest and the selection
 * live in CatSkillOrderManager, which this dialog reads and whose selection it clears on each
 * Init.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Farm;

public class CatDialog : MonoBehaviour {
	/// <summary>
	/// Shared by every instance; AddItemToListItem reads its AllowItems, so it must be set before
	/// Show or ReInit.
	/// </summary>
	private static Farm.MsgQuestOrderVipConstant s_QuestConst = null;

	public ScrollViewController scrollView;
	public GameObject itemContainer;
	public GameObject pf_OrderItem;
	public Button btnFind;
	public GameObject container;

	public Text txtInstruction;

	List<GameObject> m_ItemList;

	static bool s_IsShow = false;

	/// <summary>
	/// Set once any added item has category 20 and reset on each rebuild; the manager reads it to
	/// decide whether to offer a random listed item.
	/// </summary>
	private bool m_IsHaveProduct;

	/// <summary>
	/// Kept so a rebuild can stop the previous fill and two coroutines never add items to the same
	/// view at once.
	/// </summary>
	private Coroutine m_AddItemCoroutine;


	// Use this for initialization
	void Awake () {
		m_ItemList = new List<GameObject>();
	}
	void Start () {
	}
		
	// Update is called once per frame
	void Update () {
	}

	public void ReInit()
	{
		Init ();
		CatSkillOrderManager.GetInstance ().GetListSelectedItems ().Clear ();
	}

	void Init()
	{
		// StartCoroutine runs the coroutine up to its first yield before returning, so the first
		// matching item, if any, is already added when the next two calls count the scroll view's
		// children.
		InitScrollView();
		InitButtonFind();
		InitInstructionText ();

		// Selections made against the previous list are dropped, so the manager starts each
		// rebuild with an empty selection.
		CatSkillOrderManager.GetInstance ().GetListSelectedItems ().Clear ();
	}

	void InitInstructionText()
	{
		// The warning shows only when invites remain but nothing is listed; with zero or negative
		// invites the normal instruction shows.
		if (CatSkillOrderManager.GetInstance ().GetInviteRemain () > 0 
			&& scrollView.getAllChild ().Count <= 0) {
			txtInstruction.text = ResourceManager.getText ("cat_skill_warning",Languages.Package.INGAME,Languages.Lang.NONE);
		} else {
			txtInstruction.text = ResourceManager.getText ("cat_skill_instruction",Languages.Package.INGAME,Languages.Lang.NONE);
		}
	}

	/// <summary>
	/// Disabled when no invites remain (including the initial -1), when nothing is listed, or when
	/// a quest exists with a status other than 0. Example: 2 invites, 3 items, quest status 1 gives
	/// a disabled button; no quest gives an enabled one.
	/// </summary>
	public void InitButtonFind()
	{
		// If the manager is missing, the button keeps its current state.
		if (CatSkillOrderManager.GetInstance ()) {
			int remain = CatSkillOrderManager.GetInstance ().GetInviteRemain ();
			if (remain <= 0) {
				btnFind.interactable = false;
				return;
			}
			if (scrollView.getAllChild ().Count <= 0) {
				btnFind.interactable = false;
				return;
			}
			MsgQuestProgress quest = CatSkillOrderManager.GetInstance ().GetCurrentQuestProgress ();
			if (quest == null) {
				btnFind.interactable = true;
				return;
			}
			if (quest.Status == 0) {
				btnFind.interactable = true;
			} else {
				btnFind.interactable = false;
			}
		}
	}

	void InitScrollView()
	{
		scrollView.reset (false);
		m_ItemList.Clear ();
		m_IsHaveProduct = false;

		if (m_AddItemCoroutine != null)
			StopCoroutine (m_AddItemCoroutine);
		m_AddItemCoroutine = StartCoroutine (AddItemToListItem ());
	}

	/// <summary>
	/// For each allowed entry (Key is a category, Values the allowed types), walks the types the
	/// inventory holds in that category and adds an item for each allowed type with a positive
	/// count. Example: allowed category 20 with types {1,2} and inventory {1:5, 3:2} adds only type
	/// 1 with amount 5.
	/// </summary>
	IEnumerator AddItemToListItem()
	{
		List<MsgMapEntryList> allowItems = s_QuestConst.AllowItems;

		foreach (MsgMapEntryList map in allowItems) {
			
			Dictionary<int,Dictionary<int,long>> inventory = UserData.instance.GetInventory ();
			int category = map.Key;
			// The keys are copied because the loop pauses at each yield, and the live dictionary
			// may change in that time.
			List<int> keys = inventory.ContainsKey (category) ? new List<int>(inventory [category].Keys) : new List<int>();
			if (inventory.ContainsKey (category)) {
				foreach (int type in keys) {
					if (map.Values.Contains (type)) {
						int amount = (int)UserData.instance.getItemCount (category, type);
						if (amount > 0) {
							GameObject obj = GameObject.Instantiate (pf_OrderItem) as GameObject;
							obj.GetComponent<CatSkillDialogItemHandler> ().InitItem (category, type, amount);
							m_ItemList.Add (obj);
							scrollView.addChild (obj, true);
							if (!m_IsHaveProduct && category == 20) {
								m_IsHaveProduct = true;
							}
							// The scroll rect is resized after the wait, so each resize lands 0.05
							// seconds after its item is added.
							yield return new WaitForSeconds (0.05f);
							scrollView.updateSizeOfScrollRectDependOnChildCount (false, 0);
						}
					}
				}
			}

		}
	}

	public GameObject GetRandomPotToSell()
	{
		if (scrollView.Allchilds.Count > 0) {
			// Random.Range with ints excludes the upper bound, so the index stays within
			// 0..Count-1; an empty view returns null.
			int index = Random.Range (0, scrollView.Allchilds.Count);
			return scrollView.Allchilds [index].gameObject;
		
		}

		return null;
	}

	public bool IsHaveProduct()
	{
		return m_IsHaveProduct;
	}

	public static void SetOrderVipConst(MsgQuestOrderVipConstant constant)
	{
		s_QuestConst = constant;
	}

	public void Show()
	{
		Init ();
		container.gameObject.SetActive (true);
	}

	public void Hide()
	{
		container.gameObject.SetActive (false);
	}

	public static bool IsShow()
	{
		return s_IsShow;
	}

	public void OnClickBtnFindCustomer()
	{
		// The manager's request is answered asynchronously; its response handler calls
		// InitButtonFind again once the new quest is stored.
		CatSkillOrderManager.GetInstance().OnClickBtnFindCustomer();
		CatSkillOrderTopManager.GetInstance ().OnClickBtnFindCustomer ();
		InitButtonFind ();
	}


}

/*
 * Batches garden slot IDs reported by AddSlot into one multi-slot gold-collect request and sends
 * it once the wait timer runs out with no new slot added. HandleResponse credits the server's
 * collected gold minus the coins already counted locally through AddCoins, then spawns a gold
 * display at each collected slot. Awake publishes the instance that GetInstance returns.
 */
using UnityEngine;

using Farm;
using System.Collections.Generic;

public class DragCollectingGoldHandler : MonoBehaviour {

	static DragCollectingGoldHandler m_Instance = null;

	public float TIME_WAIT_TO_SEND_REQUEST = 0.5f;

	private RequestPlantCollectGoldsMultiSlots request;

	private float m_TimeWait;

	private int m_CoinsPicked;

	static bool s_FeatureFlag = false;

	// Use this for initialization
	void Awake () {

		m_Instance = this;

		request = new RequestPlantCollectGoldsMultiSlots ();
		request.Slots = new List<int> ();

		m_TimeWait = TIME_WAIT_TO_SEND_REQUEST;
	}

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		if (request != null && request.Slots.Count > 0)
		{
			if (m_TimeWait > 0)
			{
				// The countdown runs only while slots are queued, and each AddSlot restarts it, so
				// with the default wait the request goes out 0.5 seconds after the last slot.
				m_TimeWait -= Time.deltaTime;
			}
			else
			{
				m_TimeWait = TIME_WAIT_TO_SEND_REQUEST;
				SendRequest();

				request.Slots.Clear();
			}
		}

	}


	void SendRequest(){
		request.GardenId = UserData.instance.CurrentGardenId;
		UserData.instance.SendRequestPlantCollectGoldsMultiSlots (request);

	}

	public void HandleResponse(ResponsePlantCollectGoldsMultiSlots response){

		if (response.Result == ResponseCode.SUCCESS) {
			// Only the part not already added by AddCoins is credited: 50 collected with 20 picked
			// credits 30, then the local count resets.
			UserData.instance.updateItemAmount ((int)ItemCategory.GOLD, 1, response.CollectedGold - m_CoinsPicked, true);
			UserData.instance.refreshHUD ();
			m_CoinsPicked = 0;
		
			for (int i = 0; i < response.Slots.Count; i++) {
				Vector3 pos = GardenManager.GetSlotPosition(response.Slots[i]);

				Farm.MsgItem item = new Farm.MsgItem();
				item.Category = (int)Farm.ItemCategory.GOLD;
				// Slots and SlotGold are read as parallel lists by index.
				item.Amount = response.SlotGold[i];
				Global.SpamItem.SpamResource(item, pos);
			}	

		}
	}

	public void AddSlot(int slotID){
		if(!request.Slots.Contains(slotID)){
			request.Slots.Add(slotID);
		}

		m_TimeWait = TIME_WAIT_TO_SEND_REQUEST;
	}

	public void AddCoins(int number)
	{
		m_CoinsPicked += number;
	}

	public static DragCollectingGoldHandler GetInstance()
	{
		return m_Instance;
	}

	public static void SetFeatureFlag(bool flag)
	{
		s_FeatureFlag = flag;
	}

	public static bool GetFeatureFlag()
	{
		return s_FeatureFlag;
	}

}

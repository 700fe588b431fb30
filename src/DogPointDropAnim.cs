/*
 * Spawns falling icon objects for experience, hearts, engine points or any category/type item
 * under a container, one object per share of a total amount. Each spawn method splits the amount
 * into per-icon shares, clones the prefab, sets random end points on the prefab's two position
 * tweens, picks a sprite and records the object so ClearCoins can destroy the whole batch. All
 * spawn methods except the engine and generic ones also add the shares to static counters on
 * PetInfo. The generic one does so only for category 4.
 */
using UnityEngine;
using System.Collections.Generic;

public class DogPointDropAnim : MonoBehaviour {

	public GameObject itemDropAnimPrefab;
	public Transform container;

	/// <summary>
	/// Half-widths of the random landing area: x ends anywhere in ±3, and y ends at -3.5 shifted by
	/// up to ±1, so between -4.5 and -2.5.
	/// </summary>
	private const float RANDOM_X = 3;
	private const float RANDOM_Y = 3.5f;
	private const float GAP_Y = 1f;

	/// <summary>
	/// Every spawned object is kept here until ClearCoins. It is created in Start, so spawn calls
	/// before Start has run have no list to add to.
	/// </summary>
	private List<GameObject> listObjs;

	void Start () {
		listObjs = new List<GameObject> ();
	}

	public void ClearCoins()
	{
		// The null check lets ClearCoins run before Start without failing.
		if (listObjs != null) {
			foreach (GameObject obj in listObjs) {
				obj.SetActive (false);
				GameObject.Destroy (obj);
			}
			listObjs.Clear ();
		}
	}

	/// <summary>
	/// Amounts up to 10 give one icon per unit. For larger amounts, the share size is num/10 in
	/// integer division, since the division runs before CeilToInt. Any leftover from num%10 comes
	/// first as its own icon, and then up to 10 equal shares follow. For example, 25 gives a share
	/// of 2, a first icon of 5 and ten icons of 2, which is 11 icons summing to 25. Zero or
	/// negative amounts spawn nothing.
	/// </summary>
	public void SpawnExpDog (int num) {
		int max_num = 10;
		int count = max_num;

		List<int> listNums = new List<int>();//ds cac item se vung ra, va number tuong ung

		if(num <= 10) {
			count = num;
			for(int j =0; j<count; j++) {
				listNums.Add(1);
			}
		} else {
			int item_num = Mathf.CeilToInt(num/max_num);

			if (num % max_num > 0) {
				listNums.Add(num % max_num);
			}

			// remain starts from the full num and is not reduced by the leftover icon, so the
			// loop's ten-share cap is what keeps the sum equal to num.
			int remain = num;

			for(int j =0; j<count; j++) {
				if(remain >= item_num) {
					listNums.Add(item_num);
					remain -= item_num;
				} else {
					listNums.Add(remain);
					remain = 0;
				}
				if(remain <= 0)
					break;
			}
		}

		for(int i=0; i < listNums.Count; i++) {
			GameObject item = Instantiate(itemDropAnimPrefab) as GameObject;
			item.name = "exp_"+listNums[i];

			// The prefab must carry at least two TweenPosition components. The first gets the
			// vertical target and the second the horizontal one.
			TweenPosition[] listTweens = item.GetComponents<TweenPosition>();
			listTweens[0].to = new Vector3(0,-RANDOM_Y + UnityEngine.Random.Range(-GAP_Y,GAP_Y),0);
			listTweens[1].to = new Vector3(UnityEngine.Random.Range(-RANDOM_X,RANDOM_X),0,0);

			SpriteRenderer item_spr = item.GetComponent<SpriteRenderer>();
			ResourceManager.getSprite("icon_point_exp", ref item_spr, true);

			// Passing false keeps the prefab's local position values relative to the container.
			item.GetComponent<Transform>().SetParent(container, false);
			listObjs.Add(item);
			// The icon's share is added to the static running total when it spawns.
			PetInfo.s_expOutSide += listNums[i];
		}
	}

	public void SpawnHeartIcons(int num) {
		int max_num = 10;
		int count = max_num;
		
		List<int> listNums = new List<int>();//ds cac item se vung ra, va number tuong ung
		
		if(num <= 10) {
			count = num;
			for(int j =0; j<count; j++) {
				listNums.Add(1);
			}
		} else {
			int item_num = Mathf.CeilToInt(num/max_num);
			
			if (num % max_num > 0) {
				listNums.Add(num % max_num);
			}
			
			int remain = num;
			
			for(int j =0; j<count; j++) {
				if(remain >= item_num) {
					listNums.Add(item_num);
					remain -= item_num;
				} else {
					listNums.Add(remain);
					remain = 0;
				}
				if(remain <= 0)
					break;
			}
		}
		
		for(int i=0; i < listNums.Count; i++) {
			GameObject item = Instantiate(itemDropAnimPrefab) as GameObject;
			item.name = "heart_"+listNums[i];
			
			TweenPosition[] listTweens = item.GetComponents<TweenPosition>();
			listTweens[0].to = new Vector3(0,-RANDOM_Y + UnityEngine.Random.Range(-GAP_Y,GAP_Y),0);
			listTweens[1].to = new Vector3(UnityEngine.Random.Range(-RANDOM_X,RANDOM_X),0,0);
			
			SpriteRenderer item_spr = item.GetComponent<SpriteRenderer>();
			ResourceManager.getSprite("icon_point_heart", ref item_spr, true);
			
			item.GetComponent<Transform>().SetParent(container, false);
			listObjs.Add(item);
			PetInfo.s_heartOutSide += listNums[i];
		}
	}

	public void SpawnNormalIcons(int cat, int type, int num) {
		int max_num = 10;
		int count = max_num;
		
		List<int> listNums = new List<int>();//ds cac item se vung ra, va number tuong ung
		
		if(num <= 10) {
			count = num;
			for(int j =0; j<count; j++) {
				listNums.Add(1);
			}
		} else {
			int item_num = Mathf.CeilToInt(num/max_num);
			
			if (num % max_num > 0) {
				listNums.Add(num % max_num);
			}
			
			int remain = num;
			
			for(int j =0; j<count; j++) {
				if(remain >= item_num) {
					listNums.Add(item_num);
					remain -= item_num;
				} else {
					listNums.Add(remain);
					remain = 0;
				}
				if(remain <= 0)
					break;
			}
		}
		
		for(int i=0; i < listNums.Count; i++) {
			GameObject item = Instantiate(itemDropAnimPrefab) as GameObject;
			// The name encodes category, type and share, such as "4_2_3".
			item.name = cat + "_" + type + "_" + listNums[i];
			
			TweenPosition[] listTweens = item.GetComponents<TweenPosition>();
			listTweens[0].to = new Vector3(0,-RANDOM_Y + UnityEngine.Random.Range(-GAP_Y,GAP_Y),0);
			listTweens[1].to = new Vector3(UnityEngine.Random.Range(-RANDOM_X,RANDOM_X),0,0);
			
			SpriteRenderer item_spr = item.GetComponent<SpriteRenderer>();
			ResourceManager.getSprite(cat, type, ref item_spr);
			
			item.GetComponent<Transform>().SetParent(container, false);
			listObjs.Add(item);

			// Only category 4 feeds a static counter. Other categories only animate.
			if(cat == 4)
				PetInfo.s_userExpOutSide += listNums[i];
		}
	}

	//engine couple pet
	public void SpawnEngineIcons(int num) {
		int max_num = 10;
		int count = max_num;
		
		List<int> listNums = new List<int>();//ds cac item se vung ra, va number tuong ung
		
		if(num <= 10) {
			count = num;
			for(int j =0; j<count; j++) {
				listNums.Add(1);
			}
		} else {
			int item_num = Mathf.CeilToInt(num/max_num);
			
			if (num % max_num > 0) {
				listNums.Add(num % max_num);
			}
			
			int remain = num;
			
			for(int j =0; j<count; j++) {
				if(remain >= item_num) {
					listNums.Add(item_num);
					remain -= item_num;
				} else {
					listNums.Add(remain);
					remain = 0;
				}
				if(remain <= 0)
					break;
			}
		}
		
		for(int i=0; i < listNums.Count; i++) {
			GameObject item = Instantiate(itemDropAnimPrefab) as GameObject;
			// Only engine icons override the prefab's wait time.
			item.GetComponent<OnMouseEnterEvent>().timeWait = 1;
			item.name = "engine_"+listNums[i];
			
			TweenPosition[] listTweens = item.GetComponents<TweenPosition>();
			listTweens[0].to = new Vector3(0,-RANDOM_Y + UnityEngine.Random.Range(-GAP_Y,GAP_Y),0);
			listTweens[1].to = new Vector3(UnityEngine.Random.Range(-RANDOM_X,RANDOM_X),0,0);
			
			SpriteRenderer item_spr = item.GetComponent<SpriteRenderer>();
			ResourceManager.getSprite("icon_point_engine", ref item_spr, true);
			
			item.GetComponent<Transform>().SetParent(container, false);
			listObjs.Add(item);
		}
	}


}

/*
 * Spawns and shows the pet sprites of one pet room, either the player's own house or a visited
 * friend's house, for dogs (room type 0), cats (1) and penguins (2). Show and ShowFriend read the
 * pet data from UserData and hide the other types. They then create any missing PetInfo objects
 * through AddDog/AddPet or AddDogFriend/AddPetFriend, and refresh or hide existing ones so that
 * the first N objects match the N pets in the data. Own pets are kept in per-type lists plus
 * petList, an id lookup that GetPet reads, while friend pets live only in their own lists. Objects
 * are reused across calls rather than destroyed, and the UserData.s_isInFriendGarden flag set by
 * Show and ShowFriend tells SelectPet which set to address.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using BestHTTP.JSON;
using System;
using UnityEngine.UI;
using Farm;
using System.Linq;

public class DogMainRoomControl : MonoBehaviour
{
	/// <summary>
	/// Spawn points for dogs: AddDog and AddDogFriend pick one at random, and every dog also
	/// receives the whole array as its point list. An empty array makes the random index 0 and the
	/// lookup throw.
	/// </summary>
	public GameObject[] pointList;
	/// <summary>
	/// Spawn points shared by cats and penguins, used the same way by AddPet and AddPetFriend and
	/// handed to every cat and penguin, own or friend.
	/// </summary>
	public GameObject[] pointListCatRoom;
	/// <summary>
	/// Prefab cloned for every pet of every type; the type is passed in only through
	/// PetInfo.SetData.
	/// </summary>
	public GameObject petAnimGameObject;
	/// <summary>
	/// Own pets indexed by pet type and then pet id, filled by AddDog and AddPet and read by
	/// GetPet. It is created lazily and stays null until the first own pet is added; friend pets
	/// are never entered here.
	/// </summary>
	private Dictionary<int, Dictionary<int, GameObject>> petList;

	public GameObject userHouse;
	public GameObject friendHouse;
	/// <summary>
	/// One experience stack per pet type; Show activates only the one that matches the room being
	/// shown.
	/// </summary>
	public ExpStackHandler dogExpStack;
	public ExpStackHandler catExpStack;
	public ExpStackHandler penguinExpStack;

	/// <summary>
	/// Own pets per type, where index i holds the object for the i-th pet in the server list. Each
	/// list is null until the first pet of that type is added and never shrinks: surplus objects
	/// are only deactivated.
	/// </summary>
	List<PetInfo> listUserPets;
	List<PetInfo> listUserCats;
	List<PetInfo> listUserPenguins;

	/// <summary>
	/// Friend pets per type, kept like the own lists, but ShowFriend creates each list before
	/// adding to it because AddDogFriend and AddPetFriend add to it without a null check.
	/// </summary>
	List<PetInfo> listFriendPets;
	List<PetInfo> listFriendCats;
	List<PetInfo> listFriendPenguins;

	/// <summary>
	/// Delay in seconds between spawns in CreateDogList and CreatePetList, so three pets appear at
	/// about 0, 0.05 and 0.1 seconds.
	/// </summary>
	private float waitTime = 0.05f;

	void Start()
	{
		// Each stack is bound to its pet type once here; Show only toggles their visibility
		// afterwards.
		dogExpStack.SetStack(global::PetType.PET_DOG);
		catExpStack.SetStack(global::PetType.PET_CAT);
		penguinExpStack.SetStack(global::PetType.PET_PENGUIN);
	}

	/// <summary>
	/// Toggles every own dog object; a null list, before any dog exists, is skipped. The five
	/// methods below do the same for the other lists.
	/// </summary>
	public void ShowAllDogs(bool show)
	{
		if (listUserPets != null)
		{
			for (int i = 0; i < listUserPets.Count; i++)
			{
				listUserPets[i].gameObject.SetActive(show);
			}
		}
	}

	public void ShowAllCats(bool show)
	{
		if (listUserCats != null)
		{
			for (int i = 0; i < listUserCats.Count; i++)
			{
				listUserCats[i].gameObject.SetActive(show);
			}
		}
	}

	public void ShowAllPenguins(bool show)
	{
		if (listUserPenguins != null)
		{
			for (int i = 0; i < listUserPenguins.Count; i++)
			{
				listUserPenguins[i].gameObject.SetActive(show);
			}
		}
	}

	public void ShowAllFriendsDogs(bool show)
	{
		if (listFriendPets != null)
		{
			for (int i = 0; i < listFriendPets.Count; i++)
			{
				listFriendPets[i].gameObject.SetActive(show);
			}
		}
	}

	public void ShowAllFriendsCats(bool show)
	{
		if (listFriendCats != null)
		{
			for (int i = 0; i < listFriendCats.Count; i++)
			{
				listFriendCats[i].gameObject.SetActive(show);
			}
		}
	}

	public void ShowAllFriendsPenguins(bool show)
	{
		if (listFriendPenguins != null)
		{
			for (int i = 0; i < listFriendPenguins.Count; i++)
			{
				listFriendPenguins[i].gameObject.SetActive(show);
			}
		}
	}

	/// <summary>
	/// Shows the player's own room for roomType 0 (dogs), 1 (cats) or 2 (penguins); any other value
	/// only switches the houses and clears the friend flag. Each branch shows only the matching
	/// experience stack and hides the other two pet types.
	/// </summary>
	public void Show(int roomType)
	{
		UserData.s_isInFriendGarden = false;
		userHouse.SetActive(true);
		friendHouse.SetActive(false);

		MsgUserPetHouse Pets = UserData.instance.GetPetHouse();

		if (roomType == 0)
		{
			dogExpStack.gameObject.SetActive(true);
			catExpStack.gameObject.SetActive(false);
			penguinExpStack.gameObject.SetActive(false);
			ShowAllCats(false);
			ShowAllPenguins(false);
			// Without a dog an OK dialog is shown instead, and both of its buttons call
			// OnConfirmCancel.
			if (UserData.instance.IsUserHaveAPet(0, false))
			{
				// A null list means no dog was ever spawned, so the coroutine creates all of them
				// over several frames; otherwise the existing objects are reused.
				if (listUserPets == null)
				{
					StartCoroutine(CreateDogList(Pets));
				}
				else
				{
					// An existing object at index i is shown and refreshed with its experience
					// object hidden, and a missing one is appended by AddDog. Example: 4 dogs and
					// 3 objects refresh indexes 0 to 2 and append a fourth.
					for (int i = 0; i < Pets.Pets.Count; i++)
					{
						if (listUserPets.Count > i && listUserPets[i] != null)
						{
							listUserPets[i].gameObject.SetActive(true);
							listUserPets[i].UpdateData();
							listUserPets[i].expObject.SetActive(false);
							listUserPets[i].spamExpComback();
						}
						else
						{
							AddDog(Pets.Pets[i].Id);
						}
					}

					// After the first loop the list holds at least Pets.Pets.Count objects, so the
					// first Count are shown and any surplus from an earlier call is hidden.
					// Example: 2 dogs and 5 objects show 0 and 1 and hide 2 to 4.
					for (int i = 0; i < Pets.Pets.Count; i++)
					{
						listUserPets[i].gameObject.SetActive(true);
					}

					for (int i = Pets.Pets.Count; i < listUserPets.Count; i++)
					{
						listUserPets[i].gameObject.SetActive(false);
					}
				}
			}
			else
			{
				InteractiveDialogHandler.ShowOkDialog(ResourceManager.getText("notice", global::Languages.Package.INGAME, global::Languages.Lang.NONE),
						ResourceManager.getText("dogfeed_no_active", global::Languages.Package.INGAME, global::Languages.Lang.NONE),
						ResourceManager.getText("ok", global::Languages.Package.INGAME, global::Languages.Lang.NONE),
						OnConfirmCancel,
						OnConfirmCancel);
			}
		}
		else if (roomType == 1)
		{
			dogExpStack.gameObject.SetActive(false);
			catExpStack.gameObject.SetActive(true);
			penguinExpStack.gameObject.SetActive(false);
			ShowAllPenguins(false);
			ShowAllDogs(false);
			// Cats and penguins are gated by PetController's state rather than UserData; any state
			// other than Have shows the unlock notice.
			PetController.PetState petState = PetController.instance.GetPetState(roomType);
			if (petState == PetController.PetState.Have)
			{
				MsgPetCollection Cats = UserData.instance.GetPetCollection(roomType);
				if (listUserCats == null)
				{
					StartCoroutine(CreatePetList(roomType, Cats));
				}
				else
				{
					// Same refresh, append and hide steps as the dog branch, applied to
					// listUserCats through AddPet.
					for (int i = 0; i < Cats.Pets.Count; i++)
					{
						if (listUserCats.Count > i && listUserCats[i] != null)
						{
							listUserCats[i].gameObject.SetActive(true);
							listUserCats[i].UpdateData();
							listUserCats[i].expObject.SetActive(false);
							listUserCats[i].spamExpComback();
						}
						else
						{
							AddPet(roomType, Cats.Pets[i].Id);
						}
					}

					for (int i = 0; i < Cats.Pets.Count; i++)
					{
						listUserCats[i].gameObject.SetActive(true);
					}

					for (int i = Cats.Pets.Count; i < listUserCats.Count; i++)
					{
						listUserCats[i].gameObject.SetActive(false);
					}
				}
			}
			else
			{
				string key = "wait_unlockcat_content";
				InteractiveDialogHandler.ShowOkDialog(ResourceManager.getText("notice", global::Languages.Package.INGAME, global::Languages.Lang.NONE),
						ResourceManager.getText(key, global::Languages.Package.INGAME, global::Languages.Lang.NONE),
						ResourceManager.getText("ok", global::Languages.Package.INGAME, global::Languages.Lang.NONE),
						OnConfirmCancelCat,
						OnConfirmCancelCat);
			}
		}
		else if (roomType == 2)
		{
			dogExpStack.gameObject.SetActive(false);
			catExpStack.gameObject.SetActive(false);
			penguinExpStack.gameObject.SetActive(true);
			ShowAllCats(false);
			ShowAllDogs(false);
			PetController.PetState petState = PetController.instance.GetPetState(roomType);
			if (petState == PetController.PetState.Have)
			{
				MsgPetCollection Cats = UserData.instance.GetPetCollection(roomType);
				if (listUserPenguins == null)
				{
					StartCoroutine(CreatePetList(roomType, Cats));
				}
				else
				{
					// Same steps again for penguins: AddPet files each new object under
					// listUserPenguins because roomType is 2 here.
					for (int i = 0; i < Cats.Pets.Count; i++)
					{
						if (listUserPenguins.Count > i && listUserPenguins[i] != null)
						{
							listUserPenguins[i].gameObject.SetActive(true);
							listUserPenguins[i].UpdateData();
							listUserPenguins[i].expObject.SetActive(false);
							listUserPenguins[i].spamExpComback();
						}
						else
						{
							AddPet(roomType, Cats.Pets[i].Id);
						}
					}

					for (int i = 0; i < Cats.Pets.Count; i++)
					{
						listUserPenguins[i].gameObject.SetActive(true);
					}

					for (int i = Cats.Pets.Count; i < listUserPenguins.Count; i++)
					{
						listUserPenguins[i].gameObject.SetActive(false);
					}
				}
			}
			else
			{
				string key = "wait_unlockpenguin_content";
				// The penguin notice reuses OnConfirmCancelCat for both of its buttons.
				InteractiveDialogHandler.ShowOkDialog(ResourceManager.getText("notice", global::Languages.Package.INGAME, global::Languages.Lang.NONE),
					ResourceManager.getText(key, global::Languages.Package.INGAME, global::Languages.Lang.NONE),
					ResourceManager.getText("ok", global::Languages.Package.INGAME, global::Languages.Lang.NONE),
					OnConfirmCancelCat,
					OnConfirmCancelCat);
			}
		}
	}

	/// <summary>
	/// Adds one dog per iteration and waits waitTime between them. An index is skipped when the
	/// list already reaches it, as happens if Show runs again meanwhile and appends the missing
	/// dogs itself, so no index gets a second object. The log line runs for every index, added or
	/// not.
	/// </summary>
	IEnumerator CreateDogList(MsgUserPetHouse Pets)
	{
		int i = 0;
		while (i < Pets.Pets.Count)
		{
			if (listUserPets == null || listUserPets.Count <= i)
				AddDog(Pets.Pets[i].Id);
			Utils.debugYellow("______ADD Dog______: " + Pets.Pets[i].Id);
			yield return new WaitForSeconds(waitTime);
			i++;
		}
	}

	IEnumerator CreatePetList(int petType, MsgPetCollection Pets)
	{
		int i = 0;
		while (i < Pets.Pets.Count)
		{
			// The list is re-read on each iteration because it is null until AddPet creates it on
			// the first spawn; any petType other than PET_CAT is checked against listUserPenguins.
			List<PetInfo> currentList = petType == (int)global::PetType.PET_CAT ? listUserCats : listUserPenguins;
			if (currentList == null || currentList.Count <= i)
				AddPet(petType, Pets.Pets[i].Id);
			Utils.debugYellow("______ADD Cat______: " + Pets.Pets[i].Id);
			yield return new WaitForSeconds(waitTime);
			i++;
		}
	}

	/// <summary>
	/// Shows the visited friend's room from the friend's data (the true argument to GetPetHouse and
	/// GetPetCollection) and sets the friend flag so that SelectPet addresses friend pets.
	/// </summary>
	public void ShowFriend(int roomType)
	{
		// The background is swapped only when a PetRoomController exists; penguins use PenguinRoom
		// and every other type uses RoomName.None.
		if (PetRoomController.instance != null)
		{
			DogPlayHouseHandler.RoomName roomName = DogPlayHouseHandler.RoomName.None;
			if (roomType == (int)PetType.PET_PENGUIN)
			{
				roomName = DogPlayHouseHandler.RoomName.PenguinRoom;
			}

			ResourceManager.getSprite(PetRoomController.GetRoomBGSprName(roomName), ref PetRoomController.instance.BG, false, 1f, true);
		}


		UserData.s_isInFriendGarden = true;
		userHouse.SetActive(false);
		friendHouse.SetActive(true);

		if (roomType == 0)
		{
			ShowAllFriendsCats(false);
			ShowAllFriendsDogs(true);
			ShowAllFriendsPenguins(false);
			MsgUserPetHouse Pets = UserData.instance.GetPetHouse(true);
			// On the first visit every friend dog is created with its data already set by
			// AddDogFriend. Later calls grow the list to the new count, reassign data to the first
			// Count objects because reused objects must take the current pets, and hide the rest.
			if (listFriendPets == null)
			{
				listFriendPets = new List<PetInfo>();
				for (int i = 0; i < Pets.Pets.Count; i++)
				{
					AddDogFriend(Pets.Pets[i].Id);
				}
			}
			else
			{
				if (Pets.Pets.Count > listFriendPets.Count)
				{
					for (int i = listFriendPets.Count; i < Pets.Pets.Count; i++)
					{
						AddDogFriend(Pets.Pets[i].Id);
					}
				}

				for (int i = 0; i < Pets.Pets.Count; i++)
				{
					listFriendPets[i].gameObject.SetActive(true);
					listFriendPets[i].SetData(Pets.Pets[i].Type, Pets.Pets[i].Id, getPointList(), false, false, false);
				}

				for (int i = Pets.Pets.Count; i < listFriendPets.Count; i++)
				{
					listFriendPets[i].gameObject.SetActive(false);
				}
			}
		}
		else if (roomType == 1)
		{
			ShowAllFriendsCats(true);
			ShowAllFriendsDogs(false);
			ShowAllFriendsPenguins(false);

			// Cats follow the same create, grow, reassign and hide steps; cats and penguins both
			// use the cat-room spawn points.
			MsgPetCollection Cats = UserData.instance.GetPetCollection(1, true);
			if (listFriendCats == null)
			{
				listFriendCats = new List<PetInfo>();
				for (int i = 0; i < Cats.Pets.Count; i++)
				{
					AddPetFriend(roomType, Cats.Pets[i].Id);
				}
			}
			else
			{
				if (Cats.Pets.Count > listFriendCats.Count)
				{
					for (int i = listFriendCats.Count; i < Cats.Pets.Count; i++)
					{
						AddPetFriend(roomType, Cats.Pets[i].Id);
					}
				}

				for (int i = 0; i < Cats.Pets.Count; i++)
				{
					listFriendCats[i].gameObject.SetActive(true);
					listFriendCats[i].SetData(Cats.Pets[i].Type, Cats.Pets[i].Id, getCatPointList(), false, false, false);
				}

				for (int i = Cats.Pets.Count; i < listFriendCats.Count; i++)
				{
					listFriendCats[i].gameObject.SetActive(false);
				}
			}
		}
		else if (roomType == 2)
		{
			ShowAllFriendsPenguins(true);
			ShowAllFriendsCats(false);
			ShowAllFriendsDogs(false);

			// Penguins repeat the cat steps against listFriendPenguins.
			MsgPetCollection Penguins = UserData.instance.GetPetCollection(2, true);
			if (listFriendPenguins == null)
			{
				listFriendPenguins = new List<PetInfo>();
				for (int i = 0; i < Penguins.Pets.Count; i++)
				{
					AddPetFriend(roomType, Penguins.Pets[i].Id);
				}
			}
			else
			{
				if (Penguins.Pets.Count > listFriendPenguins.Count)
				{
					for (int i = listFriendPenguins.Count; i < Penguins.Pets.Count; i++)
					{
						AddPetFriend(roomType, Penguins.Pets[i].Id);
					}
				}

				for (int i = 0; i < Penguins.Pets.Count; i++)
				{
					listFriendPenguins[i].gameObject.SetActive(true);
					listFriendPenguins[i].SetData(Penguins.Pets[i].Type, Penguins.Pets[i].Id, getCatPointList(), false, false, false);
				}

				for (int i = Penguins.Pets.Count; i < listFriendPenguins.Count; i++)
				{
					listFriendPenguins[i].gameObject.SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// Both dialog callbacks call send_visitFriend with the player's own game id.
	/// </summary>
	void OnConfirmCancelCat()
	{
		UserData.instance.send_visitFriend(UserData.instance.userGameID);
	}

	void OnConfirmCancel()
	{
		UserData.instance.send_visitFriend(UserData.instance.userGameID);
	}

	/// <summary>
	/// Passes the clicked id to every pet of the given type: to the friend lists while
	/// s_isInFriendGarden is set, otherwise to the own lists. Each PetInfo receives the id itself,
	/// not a match flag, and null lists or types other than 0 to 2 are ignored.
	/// </summary>
	public void SelectPet(int _type, int _id)
	{
		if (UserData.s_isInFriendGarden)
		{
			if (_type == 0)
			{
				if (listFriendPets != null)
				{
					for (int i = 0; i < listFriendPets.Count; i++)
					{
						listFriendPets[i].SetClick(_id);
					}
				}
			}
			else if (_type == 1)
			{
				if (listFriendCats != null)
				{
					for (int i = 0; i < listFriendCats.Count; i++)
					{
						listFriendCats[i].SetClick(_id);
					}
				}
			}
			else if (_type == 2)
			{
				if (listFriendPenguins != null)
				{
					for (int i = 0; i < listFriendPenguins.Count; i++)
					{
						listFriendPenguins[i].SetClick(_id);
					}
				}
			}
		}
		else
		{
			if (_type == 0)
			{
				if (listUserPets != null)
				{
					for (int i = 0; i < listUserPets.Count; i++)
					{
						listUserPets[i].SetClick(_id);
					}
				}
			}
			else if (_type == 1)
			{
				if (listUserCats != null)
				{
					for (int i = 0; i < listUserCats.Count; i++)
					{
						listUserCats[i].SetClick(_id);
					}
				}
			}
			else if (_type == 2)
			{
				if (listUserPenguins != null)
				{
					for (int i = 0; i < listUserPenguins.Count; i++)
					{
						listUserPenguins[i].SetClick(_id);
					}
				}
			}
		}
	}

	#region Add

	/// <summary>
	/// Spawns one own dog and registers it in listUserPets and petList. Random.Range with int
	/// arguments excludes its upper bound, so i is a valid index for any non-empty pointList.
	/// </summary>
	public void AddDog(int _id)
	{
		int i = UnityEngine.Random.Range(0, pointList.Length);

		GameObject newAnimDog = MonoBehaviour.Instantiate(petAnimGameObject) as GameObject;
		// Parenting with worldPositionStays false and then setting the world position puts the dog
		// exactly on the spawn point inside the house, after which the local z is forced to -100.
		newAnimDog.transform.SetParent(userHouse.transform, false);
		newAnimDog.transform.position = pointList[i].transform.position;
		newAnimDog.transform.localPosition = new Vector3(newAnimDog.transform.localPosition.x, newAnimDog.transform.localPosition.y, -100);


		PetInfo Dog = newAnimDog.GetComponent<PetInfo>();
		// Own dogs get true for the two flags that friend dogs get false for, and spamExpOffline
		// runs only for own pets.
		Dog.SetData(0, _id, getPointList(), true, true, false);
		Dog.spamExpOffline();


		if (listUserPets == null)
			listUserPets = new List<PetInfo>();
		listUserPets.Add(Dog);

		if (petList == null)
			petList = new Dictionary<int, Dictionary<int, GameObject>>();

		if (!petList.ContainsKey(0))
			petList.Add(0, new Dictionary<int, GameObject>());

		if (petList[0] == null)
			petList[0] = new Dictionary<int, GameObject>();

		// Dictionary.Add throws ArgumentException when the id is already registered, so each id
		// can be added only once per type.
		petList[0].Add(_id, newAnimDog);
	}

	/// <summary>
	/// Works like AddDog for cats and penguins, except that SetData runs before parenting and
	/// positioning. A petType other than PET_CAT or PET_PENGUIN is still entered in petList but
	/// goes into neither list.
	/// </summary>
	public void AddPet(int petType, int _id)
	{
		int i = UnityEngine.Random.Range(0, pointListCatRoom.Length);

		GameObject newAnimDog = MonoBehaviour.Instantiate(petAnimGameObject) as GameObject;
		PetInfo Dog = newAnimDog.GetComponent<PetInfo>();
		Dog.SetData(petType, _id, getCatPointList(), true, true, false);
		Dog.spamExpOffline();

		newAnimDog.transform.SetParent(userHouse.transform, false);
		newAnimDog.transform.position = pointListCatRoom[i].transform.position;
		newAnimDog.transform.localPosition = new Vector3(newAnimDog.transform.localPosition.x, newAnimDog.transform.localPosition.y, -100);

		if (petList == null)
			petList = new Dictionary<int, Dictionary<int, GameObject>>();

		if (!petList.ContainsKey(petType))
			petList.Add(petType, new Dictionary<int, GameObject>());

		if (petType == (int)global::PetType.PET_CAT)
		{
			if (listUserCats == null)
				listUserCats = new List<PetInfo>();
			listUserCats.Add(Dog);
		}
		else if (petType == (int)global::PetType.PET_PENGUIN)
		{
			if (listUserPenguins == null)
				listUserPenguins = new List<PetInfo>();
			listUserPenguins.Add(Dog);
		}

		petList[petType].Add(_id, newAnimDog);
	}

	/// <summary>
	/// Friend dogs are parented to friendHouse, are never entered in petList (so GetPet cannot
	/// return them) and get no spamExpOffline call. listFriendPets must already exist.
	/// </summary>
	public void AddDogFriend(int _id)
	{
		int i = UnityEngine.Random.Range(0, pointList.Length);

		GameObject newAnimDog = MonoBehaviour.Instantiate(petAnimGameObject) as GameObject;
		newAnimDog.transform.SetParent(friendHouse.transform, false);
		newAnimDog.transform.position = pointList[i].transform.position;
		newAnimDog.transform.localPosition = new Vector3(newAnimDog.transform.localPosition.x, newAnimDog.transform.localPosition.y, -100);

		PetInfo Dog = newAnimDog.GetComponent<PetInfo>();
		listFriendPets.Add(Dog);
		Dog.SetData(0, _id, getPointList(), false, false, false);
	}

	public void AddPetFriend(int petType, int _id)
	{
		int i = UnityEngine.Random.Range(0, pointListCatRoom.Length);

		GameObject newAnimDog = MonoBehaviour.Instantiate(petAnimGameObject) as GameObject;
		newAnimDog.transform.SetParent(friendHouse.transform, false);
		newAnimDog.transform.position = pointListCatRoom[i].transform.position;
		newAnimDog.transform.localPosition = new Vector3(newAnimDog.transform.localPosition.x, newAnimDog.transform.localPosition.y, -100);

		PetInfo Pet = newAnimDog.GetComponent<PetInfo>();

		// A type other than cat or penguin is still created and given its data but goes into no
		// list.
		if (petType == (int)global::PetType.PET_CAT)
		{
			listFriendCats.Add(Pet);
		}
		else if (petType == (int)global::PetType.PET_PENGUIN)
		{
			listFriendPenguins.Add(Pet);
		}
		Pet.SetData(petType, _id, getCatPointList(), false, false, false);
	}

	#endregion

	/// <summary>
	/// Returns the own pet's object for the given type and id, or null when either key is missing.
	/// petList is created by the first own spawn, so a call before any AddDog or AddPet
	/// dereferences null.
	/// </summary>
	public GameObject GetPet(int petType, int _id)
	{
		GameObject petObject = null;
		Dictionary<int, GameObject> yy;
		if (petList.TryGetValue(petType, out yy))
		{
			yy.TryGetValue(_id, out petObject);
		}

		return petObject;
	}

	/// <summary>
	/// Returns the array itself, so every pet that receives it shares the same spawn-point objects.
	/// </summary>
	GameObject[] getPointList()
	{
		return pointList;
	}

	GameObject[] getCatPointList()
	{
		return pointListCatRoom;
	}
}

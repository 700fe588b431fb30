/*
 * Pools coin objects that stand for pet experience. Spawning reuses a picked coin from saveCoins
 * when one exists, otherwise it instantiates the prefab, and the coin then joins idleCoins. Both
 * spawn methods add the full count to a running total but show at most 15 coins scattered below
 * the position. PickAllCoin credits that total at once, flies every idle coin back into the pool,
 * and notifies the pet room according to the type set by SetStack.
 */
using UnityEngine;
using System.Collections.Generic;

public class ExpStackHandler : MonoBehaviour {

    public const int SPAM_COINS_OFFLINE = 100;

    public GameObject prefabCoin;
    /// <summary>
    /// Coins shown and waiting to be picked; saveCoins keeps picked coins for reuse.
    /// </summary>
    List<GameObject> idleCoins;
    List<GameObject> saveCoins;
    int petType;

    /// <summary>
    /// Exp owed, which can exceed the coins shown; only PickAllCoin resets it.
    /// </summary>
    long coinOffline;

    void Awake()
    {
        idleCoins = new List<GameObject>();
        saveCoins = new List<GameObject>();

        coinOffline = 0;
    }

    public void SetStack(int type)
    {
        petType = type;
    }

    public void SpawnACoinOffline(Vector3 _pos, long _count)
    {
        coinOffline += _count;

        // Only the display is capped: a _count of 40 adds 40 to coinOffline but spawns 15 coins.
        if (_count > 15)
            _count = 15;

        for (int i = 0; i < _count; i++)
        {
            float _x = _pos.x + Random.Range(-0.7f, 0.7f);
            float _y = _pos.y + Random.Range(-1.5f, -0.5f);
            float _z = _pos.z;

            SpawnACoin(new Vector3(_x, _y, _z));
        }
    }

    public void SpawnACoinMutil(Vector3 _pos, long _count)
    {
        coinOffline += _count;

        if (_count > 15)
            _count = 15;

        for (int i = 0; i < _count; i++)
        {
            float _x = _pos.x + Random.Range(-0.7f, 0.7f);
            float _y = _pos.y + Random.Range(-1.5f, -0.5f);
            float _z = _pos.z;

            SpawnACoin(new Vector3(_x, _y, _z));
        }
    }

    public void PickACoin(GameObject aCoin)
    {
        ExpHandler expScr = aCoin.GetComponent<ExpHandler>();
        expScr.flyUp();
        saveCoins.Add(aCoin);
        idleCoins.Remove(aCoin);
    }

    public void PickAllCoin()
    {
        Global.sound.play(enumSound.SFX_coin);
        UserData.instance.updateExp(coinOffline, true);
        Global.SpamItem.SpamResource(4, 0, coinOffline, Vector3.zero);
        coinOffline = 0;
        
        // Walks backwards because PickACoin removes each coin from idleCoins.
        for (int i = idleCoins.Count - 1; i >= 0; i--)
        {
            PickACoin(idleCoins[i]);
        }

        // Any type other than 1 counts as a dog.
        if (petType == 1)
            PetRoomController.instance.CollectedCatExp();
        else
            PetRoomController.instance.CollectedDogExp();
    }

    public void SpawnACoin(Vector3 _pos)
    {
        if (saveCoins.Count == 0)
        {
            GameObject aCoin = GameObject.Instantiate(prefabCoin) as GameObject;
            aCoin.transform.parent = transform;
            aCoin.transform.position = _pos;
            ExpHandler expHandler = aCoin.GetComponent<ExpHandler>() as ExpHandler;
            expHandler.stackHandler = this;
            expHandler.dropOut(_pos);
            idleCoins.Add(aCoin);
        }
        else
        {
            // Takes the oldest pooled coin instead of instantiating a new one.
            GameObject aCoin = saveCoins[0];
            idleCoins.Add(aCoin);
            saveCoins.Remove(aCoin);
            ExpHandler expHandler = aCoin.GetComponent<ExpHandler>() as ExpHandler;
            expHandler.dropOut(_pos);
        }
    }
}

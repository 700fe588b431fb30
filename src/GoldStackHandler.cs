/*
 * Keeps a pool of coin objects around a stack position and makes them drop out onto the floor or
 * fly up when picked. Start builds two pools: fixed idle coins with a scattered position each, and
 * spare animation coins used when no idle coin is available. currentCoins counts coins on the
 * floor and is changed from outside through updateCurrentCoins; it gates mouse-up picking and the
 * pick-all coroutines. Start must run before any other method, since they index coinPos and the
 * pools directly.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GoldStackHandler : MonoBehaviour
{
    /// <summary>
    /// Size of the idle pool and of coinPos, so each idle coin owns one slot position.
    /// </summary>
    public const int LIMIT_COINS_PER_STACK = 10;
    /// <summary>
    /// Size of the overflow pool used when idle coins are busy.
    /// </summary>
    public const int LIMIT_ANIM_COINS_PER_STACK = 20;

    private const int DELAY_QUEST_TIME = 2;

    public GameObject[]     IdleCoins;
    public GameObject[]     AnimationCoins;
    public GameObject       prefabCoin;
    public PickGoldHandler  pickZoneScript;

    /// <summary>
    /// currentCoins is the on-floor count used by every pick decision; currentCoinPicked is only
    /// stored and returned here.
    /// </summary>
    public int              currentCoins, currentCoinPicked;
    Vector3[]               coinPos;
    Vector3                 stackCenter;

    bool                    isInited;
    /// <summary>
    /// Set by the pick-all entry points and cleared only by ResetMark.
    /// </summary>
    bool                    markedClean = false;

    public BoxCollider2D    aCollider;

    /// <summary>
    /// Follows currentCoins through updateCurrentCoins: true while it is above zero.
    /// </summary>
    bool canProcessMouseUp = false;

    /// <summary>
    /// Checked once per coroutine step so clearStack can end a running pick loop at its next
    /// resume.
    /// </summary>
    bool needExitCurrentPickLoop = false;
    bool isInPickLoop = false;

    public float            lastPickTime;
    public int              pickCount;
     
    void Start()
    {
        coinPos     = new Vector3[LIMIT_COINS_PER_STACK];
        stackCenter = transform.position;
        IdleCoins   = new GameObject[LIMIT_COINS_PER_STACK];
        for(int i = 0; i < LIMIT_COINS_PER_STACK; i++)
        {
            GameObject coin = GameObject.Instantiate(prefabCoin);
            coin.transform.SetParent(transform);
            // Each slot gets a random offset of up to 0.7 in x and 0.5 in y, and is pulled 0.59
            // toward the camera in z.
            float x = transform.position.x + Random.Range(-0.7f, 0.7f);
            float y = transform.position.y + Random.Range(-0.5f, 0.5f);
            float z = transform.position.z - 0.59f;
            coinPos[i] = new Vector3(x, y, z);
            coin.transform.position = new Vector3(coinPos[i].x, coinPos[i].y, coinPos[i].z);

            CoinHandler handler = coin.GetComponent<CoinHandler>();
            handler.stackHandler = this;
            coin.SetActive(false);

            IdleCoins[i] = coin;
        }

        // Overflow coins get no stored position; they are placed at a borrowed slot position when
        // they drop or fly.
        AnimationCoins = new GameObject[LIMIT_ANIM_COINS_PER_STACK];
        for(int i = 0; i < LIMIT_ANIM_COINS_PER_STACK; i++)
        {
            GameObject coin = GameObject.Instantiate(prefabCoin);
            coin.transform.SetParent(transform);           
            coin.SetActive(false);

            CoinHandler handler = coin.GetComponent<CoinHandler>();
            handler.stackHandler = this;
            AnimationCoins[i] = coin;
        }

        isInited = true;
        canProcessMouseUp = false;
    }

    /// <summary>
    /// Moves the stack: every slot position is re-rolled around dest, and the pick zone is shifted
    /// by how far the centre moved. Example: centre (1,1) and dest (3,0) pass (2,-1) to
    /// CalculateRect.
    /// </summary>
    public void Reload(Vector3 dest)
    {
        float x;
        float y;
        float z;

        float diffX = 0;
        float diffY = 0;
        
        for(int index = 0; index < LIMIT_COINS_PER_STACK; index++)
        {
            x        = dest.x + Random.Range(-0.7f, 0.7f);
            y        = dest.y + Random.Range(-0.5f, 0.5f);
            z        = dest.z - 0.59f;
            
            diffX = dest.x - stackCenter.x;
            diffY = dest.y - stackCenter.y;

            coinPos[index] = new Vector3(x, y, z);
        }
        // Updated only after the offsets are computed, because they are measured from the previous
        // centre.
        stackCenter = dest;
        pickZoneScript.CalculateRect(diffX, diffY);
    }

    public void ResetMark()             { markedClean = false; }
    public bool IsMarkedClean()         { return markedClean; }
    public bool IsInited()              { return isInited; }

    public void     setPickCount(int value)    {
        pickCount = value;
    }

    public int      getPickCount(bool force = false) {
        return pickCount;
    }

    /// <summary>
    /// Hides the idle coins only, leaving the animation pool and all counters untouched.
    /// </summary>
    public void clearNonValidGolds()
    {
        //clear idle
        if (IdleCoins != null)
        {
            for (int i = 0; i < IdleCoins.Length; i++)
            {
                IdleCoins[i].SetActive(false);
            }
        }            
    }

    /// <summary>
    /// Resets the stack completely: pick loops are told to exit, the counters go to zero, and every
    /// coin in both pools is hidden and stopped.
    /// </summary>
    public void clearStack(int supposeCoinOut = -1){
        //turnoff coroutine
        if (isInPickLoop)
        {
            needExitCurrentPickLoop = true;
            StopCoroutine(flyAllCoin());
            StopCoroutine(flyAllCoinNoPick());
        }            
        isInPickLoop = false;

        //force clean
        currentCoins = 0;
        currentCoinPicked = 0;
        
        //clear idle
        CoinHandler coinScript;
        if (IdleCoins != null)
        {
            for (int i = 0; i < IdleCoins.Length; i++)
            {
                IdleCoins[i].SetActive(false);
                coinScript = IdleCoins[i].GetComponent<CoinHandler>();
                if (coinScript != null)
                {
                    coinScript.Stop();
                }
            }
        }

        //clear anim
        if (AnimationCoins != null)
        {
            for (int i = 0; i < AnimationCoins.Length; i++)
            {
                AnimationCoins[i].SetActive(false);
                coinScript = AnimationCoins[i].GetComponent<CoinHandler>();
                if (coinScript != null)
                {
                    coinScript.Stop();
                }
            }
        }
    }

    /// <summary>
    /// Flies up the first idle coin whose CanPick is true, from its own slot. If none qualifies and
    /// index is still negative, a random slot position is chosen and the first animation coin with
    /// a CoinHandler flies from there. A caller passing index 0 or more therefore gets no fallback
    /// when no idle coin is pickable.
    /// </summary>
    public void PickACoin(int index = -1, bool updatePick = true, bool noUpdateCurrentPick = false)
    {
        CoinHandler handler;        
        if (currentCoins <= LIMIT_COINS_PER_STACK)
        {
            for (int i = 0; i < LIMIT_COINS_PER_STACK; i++)
            {
                Vector3 pos = coinPos[i];
                handler = IdleCoins[i].GetComponent<CoinHandler>();
                if (handler != null)
                {
                    if (handler.CanPick())
                    {
                        index = i;
                        handler.flyUp(pos, updatePick, noUpdateCurrentPick);
                        break;
                    }
                }
            }
        }

        if (index < 0)
        {
            index = Random.Range(0, IdleCoins.Length);
            Vector3 pos = coinPos[index];
            for(int i = 0; i < LIMIT_ANIM_COINS_PER_STACK; i++)
            {
                handler = AnimationCoins[i].GetComponent<CoinHandler>();
                if (handler != null)
                {
                    handler.flyUp(pos, updatePick, noUpdateCurrentPick);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Adds the signed delta and flips canProcessMouseUp only when the count crosses zero, so
    /// repeated calls on the same side change nothing.
    /// </summary>
    public void updateCurrentCoins(int addedValue)
    {
        currentCoins += addedValue;
        if (canProcessMouseUp == true && currentCoins <= 0)
        {
            canProcessMouseUp = false;
        }
        else if (canProcessMouseUp == false && currentCoins > 0)
        {
            canProcessMouseUp = true;
        }
    }

    public void setCurrentCoinPicked(int value)
    {
        currentCoinPicked = value;
    }

    public int getCurrentCoinPicked()
    {
        return currentCoinPicked;
    }

    /// <summary>
    /// Returns floor coins plus coins from either pool still animating. Example: currentCoins 4
    /// with 2 coins in flight gives 6.
    /// </summary>
    public int getCurrentCoinOut()
    {
        int outs = 0;

        CoinHandler stackHandler;
        for(int i = 0; i < LIMIT_COINS_PER_STACK; i++)
        {
            stackHandler = IdleCoins[i].GetComponent<CoinHandler>();
            if ( stackHandler != null && stackHandler.IsPlayingAnim() )
            {
                outs++;
            }
        }
        for (int i = 0; i < LIMIT_ANIM_COINS_PER_STACK; i++)
        {
            stackHandler = AnimationCoins[i].GetComponent<CoinHandler>();
            if (stackHandler != null && stackHandler.IsPlayingAnim())
            {
                outs++;
            }
        }

        return currentCoins + outs;
    }

    public int getCurrentCoinOnFloor()
    {
        return currentCoins;
    }

    /// <summary>
    /// Picks one coin per mouse-up while coins are on the floor.
    /// </summary>
    public void ProcessMouseUp()
    {
        if (canProcessMouseUp == true && getCurrentCoinOnFloor() > 0)
        {
            // In a friend's garden the pick is skipped when the bitten-by-dog check returns true
            // for the current friend.
            if (UserData.s_isInFriendGarden == true)
            {
                if (UserData.instance.isGetBittenByDogFriend(UserData.instance.currentFriendGameID) == false)
                {
                    PickACoin();
                }
                else
                {
                }
            }
            else
            {
                PickACoin();
            }
        }
    }

    /// <summary>
    /// Because index is 1, only an idle coin can fly; the overflow pool is never used.
    /// </summary>
    public void FlyACoin()
    {
        PickACoin(1, false, false);
    }

    /// <summary>
    /// Marks the stack clean and starts the picking loop with current-pick updates left on.
    /// </summary>
    public void FlyAllCoins()
    {
        isInPickLoop = true;
        markedClean = true;
        StartCoroutine(flyAllCoin());
    }

    /// <summary>
    /// Picks one coin every 0.1 seconds until currentCoins reaches zero, which relies on something
    /// outside this loop lowering currentCoins through updateCurrentCoins.
    /// </summary>
    IEnumerator flyAllCoin()
    {
        setPickCount(0);
        // Capped at the idle pool size so the loop cannot outlast the visible coins.
        if (currentCoins > LIMIT_COINS_PER_STACK)
        {
            currentCoins = LIMIT_COINS_PER_STACK;
        }
        while (getCurrentCoinOnFloor() > 0)
        {
            if (needExitCurrentPickLoop == true)
            {
                break;
            }
            PickACoin(-1, false, false);
            yield return new WaitForSeconds(0.1f);
        }

        // Forced to zero on exit, so a loop ended early by clearStack still leaves an empty floor
        // count.
        currentCoins = 0;
        isInPickLoop = false;
        needExitCurrentPickLoop = false;
    }

    /// <summary>
    /// Same loop as flyAllCoin, except each pick asks the coin not to update the current pick.
    /// </summary>
    IEnumerator flyAllCoinNoPick()
    {
        setPickCount(0);
        if (currentCoins > LIMIT_COINS_PER_STACK)
        {
            currentCoins = LIMIT_COINS_PER_STACK;
        }
        while (getCurrentCoinOnFloor() > 0)
        {
            if (needExitCurrentPickLoop == true)
            {
                break;
            }
            PickACoin(-1, false, true);
            yield return new WaitForSeconds(0.1f);
        }

        currentCoins = 0;
        isInPickLoop = false;
        needExitCurrentPickLoop = false;
    }

    /// <summary>
    /// mark sets markedClean directly; noUpdateCurrentPick chooses which of the two pick loops
    /// runs.
    /// </summary>
    public void PickAllCoin(bool mark = true, bool noUpdateCurrentPick = false)
    {
        markedClean = mark;
        isInPickLoop = true;
        if (noUpdateCurrentPick == false)
        {
            StartCoroutine(flyAllCoin());
        }
        else
        {
            StartCoroutine(flyAllCoinNoPick());
        }       
    }

    /// <summary>
    /// Drops a coin onto the floor: the first idle coin not yet out drops at its own slot and gets
    /// its index. Otherwise a random slot position is taken, and the first animation coin that is
    /// not animating drops there.
    /// </summary>
    public void SpawnACoin()
    {
        CoinHandler handler;
        bool found = false;
        for (int i = 0; i < LIMIT_COINS_PER_STACK; i++)
        {
            Vector3 pos = coinPos[i];
            handler = IdleCoins[i].GetComponent<CoinHandler>();
            if (handler != null)
            {
                if (handler.IsOut() == false)
                {
                    handler.dropOut(pos, true, i);
                    found = true;
                    break;
                }
            }
        }

        if (found == false)
        {
            bool found2 = false;
            Vector3 pos = coinPos[Random.Range(0, LIMIT_COINS_PER_STACK)];
            for (int i = 0; i < LIMIT_ANIM_COINS_PER_STACK; i++)
            {
                handler = AnimationCoins[i].GetComponent<CoinHandler>();
                if (handler != null)
                {
                    if (handler.IsPlayingAnim() == false)
                    {
                        handler.dropOut(pos, false, 0);
                        found2 = true;
                        break;
                    }
                }
            }
            // When every animation coin is busy, a random one is reused anyway, so a spawn is
            // attempted on every call.
            if (found2 == false)
            {
                handler = AnimationCoins[Random.Range(0, LIMIT_ANIM_COINS_PER_STACK)].GetComponent<CoinHandler>();
                if (handler != null)
                {
                    handler.dropOut(pos, false, 0);
                }
            }
        }
    }

    /// <summary>
    /// Always true; no stack state is checked.
    /// </summary>
    public bool CanPick()
    {
        return true;
    }

}

/*
 * Shows one achievement row: icon, description, progress count, a claim button, reward tiles and a
 * five-star level strip, all read from the MsgQuestProgressAchievement held in info. A public init
 * stores or updates that data and clears isInit. The private init, run from OnEnable or forced by
 * refresh, then builds the visuals once per change. refreshStatus redraws only the texts, progress
 * and button. onClick sends the bonus claim, plays the reward spawn effect and opens a feed dialog
 * worded by the first diamond or gold bonus.
 */
using System;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Farm;
using System.Collections.Generic;

public class AchievementItem : MonoBehaviour
{

    public GameObject pf_reward;
    /// <summary>
    /// Reward tiles kept for reuse across rebuilds; cleanReward creates the list lazily, so it is
    /// null until the first build.
    /// </summary>
    List<RewardItem> listReward;

    public ProgressBarController progressBar;
    public Image icon;
    public Image bgReward;
    public GameObject star;
    public GameObject starEmpty;
    public GameObject container_star;

    public Text txtDescription;
    public Text txtStatus;
    public Text txtDone;

    public float cur_ratio;
    public GameObject btn;

    public MsgQuestProgressAchievement info;
    ArrayList container;
    /// <summary>
    /// Cleared by either public init so the next private init rebuilds; set to true once a build
    /// finishes.
    /// </summary>
    bool isInit;
    float gap_x = 40;
    // Use this for initialization
    public void init(MsgQuestProgressAchievement info_)
    {
        if (container == null) container = new ArrayList();
        info = info_;
        this.name = info.Id.ToString();
        isInit = false;
    }

    /// <summary>
    /// Copies status, actions, bonus and level into the existing info object rather than replacing
    /// it, so info must already be set, and the id and name stay those from the first init.
    /// </summary>
    public void init(MsgQuestProgress info_)
    {
        if (container == null) container = new ArrayList();
        this.name = info.Id.ToString();
        info.Status = info_.Status;
        info.Actions = info_.Actions;
        info.Bonus = info_.Bonus;
        info.Level = info_.Level;

        isInit = false;
    }

    void OnEnable()
    {
        init(false);
    }
    void init(bool force = false)
    {
        if (info != null && info.Actions != null)
        {
            if (!isInit || force)
            {
                ResourceManager.getSprite("achievement_" + info.Id.ToString(), ref icon);
                // Only the first action counts toward progress.
                long complete = info.Actions[0].Complete;
                long requirement = (long)info.Actions[0].Requirement;
                txtStatus.text = string.Format("{0}/{1}", complete.ToString(), requirement.ToString());

                txtDescription.text = ResourceManager.getTextWithPara("des_achievement_" + info.Id, requirement.ToString(), Languages.Package.INGAME);

                // For example 30 of 50 gives 0.6, which keeps the bar and count visible; 50 of 50
                // gives 1, which swaps them for the claim button.
                cur_ratio = complete / (float)requirement;
                progressBar.setRatio(cur_ratio, false);

                if (cur_ratio >= 1f)
                {
                    progressBar.gameObject.SetActive(false);
                    txtStatus.gameObject.SetActive(false);
                    btn.SetActive(true);
                }
                else
                {
                    progressBar.gameObject.SetActive(true);
                    txtStatus.gameObject.SetActive(true);
                    btn.SetActive(false);
                }
                txtDone.gameObject.SetActive(false);
                // Level 4 with status 4 overrides both branches above: the bar, count and button
                // are hidden and the done text is shown.
                if (info.Level == 4 && info.Status == 4)
                {
                    progressBar.gameObject.SetActive(false);
                    txtStatus.gameObject.SetActive(false);
                    btn.SetActive(false);
                    txtDone.gameObject.SetActive(true);
                }

                int len = info.Bonus.Count;
                float gap = 200;
                // Centres the tiles on x 400: with three bonuses x starts at 400 + 100 * (1 - 3) =
                // 200, giving 200, 400 and 600.
                float x = 400 + gap / 2 * (1 - len);
                float y = -54;
                cleanReward();
                for (int i = 0; i < info.Bonus.Count; i++)
                {
                    // Tiles from an earlier build are reactivated and refilled in place; only
                    // missing slots get a new instance.
                    if (listReward.Count > i && listReward[i] != null)
                    {
                        listReward[i].gameObject.SetActive(true);
                        listReward[i].init(info.Bonus[i].Category, info.Bonus[i].Type, info.Bonus[i].Amount, "x", false);
                    }
                    else
                    {
                        GameObject item = GameObject.Instantiate(pf_reward, Vector3.zero, Quaternion.identity) as GameObject;
                        item.transform.SetParent(transform, false);
                        item.GetComponent<RectTransform>().anchoredPosition = new Vector2(x + gap * i, y);
                        RewardItem itemReward = item.GetComponent<RewardItem>();
                        itemReward.init(info.Bonus[i].Category, info.Bonus[i].Type, info.Bonus[i].Amount, "x", false);

                        listReward.Add(itemReward);
                        container.Add(item);
                    }
                }

                len = 5;
                // Five stars 40 apart, centred on zero: x starts at 40 * (1 - 5) / 2 = -80, giving
                // -80, -40, 0, 40 and 80.
                x = gap_x * (1 - len) / 2f;
                for (int i = 4; i >= 0; i--)
                {
                    GameObject item;
                    // Star i is filled when i + 1 is at most the level, and every star is filled
                    // when status is 4; level 2 with another status fills the two leftmost stars
                    // and leaves three empty.
                    if (i + 1 <= info.Level)
                        item = GameObject.Instantiate(star, Vector3.zero, Quaternion.identity) as GameObject;
                    else if (info.Status == 4)
                        item = GameObject.Instantiate(star, Vector3.zero, Quaternion.identity) as GameObject;
                    else
                        item = GameObject.Instantiate(starEmpty, Vector3.zero, Quaternion.identity) as GameObject;
                    item.SetActive(true);
                    item.transform.SetParent(container_star.transform, false);
                    item.GetComponent<RectTransform>().anchoredPosition = new Vector2(x + i * gap_x, 0);
                }
                isInit = true;
            }
        }
    }
    /// <summary>
    /// Creates the list on first use; after that it hides every tile, so the build reactivates only
    /// as many tiles as there are bonuses.
    /// </summary>
    public void cleanReward()
    {
        if (listReward == null)
        {
            listReward = new List<RewardItem>();
        }
        else
        {
            for (int i = 0; i < listReward.Count; i++)
            {
                listReward[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Replaces info and updates the texts, ratio and button states by the same rules as the
    /// private init; reward tiles, stars and isInit are left unchanged.
    /// </summary>
    public void refreshStatus(MsgQuestProgressAchievement info_)
    {
        info = info_;
        long complete = info.Actions[0].Complete;
        long requirement = (long)info.Actions[0].Requirement;
        txtStatus.text = string.Format("{0}/{1}", complete.ToString(), requirement.ToString());

        txtDescription.text = ResourceManager.getTextWithPara("des_achievement_" + info.Id, requirement.ToString(), Languages.Package.INGAME);

        cur_ratio = complete / (float)requirement;
        progressBar.setRatio(cur_ratio, false);

        if (cur_ratio >= 1f)
        {
            progressBar.gameObject.SetActive(false);
            txtStatus.gameObject.SetActive(false);
            btn.SetActive(true);
        }
        else
        {
            progressBar.gameObject.SetActive(true);
            txtStatus.gameObject.SetActive(true);
            btn.SetActive(false);
        }
        txtDone.gameObject.SetActive(false);
        if (info.Level == 4 && info.Status == 4)
        {
            progressBar.gameObject.SetActive(false);
            txtStatus.gameObject.SetActive(false);
            btn.SetActive(false);
            txtDone.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Order matters: tiles are hidden first, the data copy clears isInit, and the forced build
    /// then redraws from the new data.
    /// </summary>
    public void refresh(MsgQuestProgress info_)
    {
        cleanReward();
        init(info_);
        init(true);
    }
    public void onClick()
    {
        UserData.instance.send_getAchievementBonus(info.Id);
        Global.SpamItem.SpamObject(info.Bonus, bgReward.transform.position);

        // Hides the claim button right after sending, so the row no longer offers the claim.
        btn.SetActive(false);
        int diamond = 0;
        int gold = 0;
        // Stops at the first bonus with category 3 or 2, so at most one of the two amounts is set;
        // a gold bonus listed before a diamond bonus yields the gold feed.
        foreach (var item in info.Bonus)
        {
            if (item.Category == 3)
            {
                diamond = (int)item.Amount;
                break;
            }
            else if (item.Category == 2)
            {
                gold = (int)item.Amount;
                break;
            }
        }

        // Without a diamond amount, including when no bonus matches, the gold wording is used,
        // with a gold amount of 0 if none was found.
        if (diamond > 0)
        {
            string feed = ResourceManager.getText("feed_achievement", Languages.Package.INGAME, Languages.Lang.NONE);
            feed = feed.Replace("<user_name>", UserData.instance.GetUserName());
            feed = feed.Replace("<diamond_reward>", Utils.convertNumberToStringWithCommas(diamond));
            feed = feed.Replace("<achievement_name>", txtDescription.text);
            InteractiveDialogHandler.ShowFeed(feed, ActionType.ZALO_FEED_ACHIEVEMENT, info.Id.ToString());
        }
        else
        {
            string feed = ResourceManager.getText("feed_achievement_gold", Languages.Package.INGAME, Languages.Lang.NONE);
            feed = feed.Replace("<user_name>", UserData.instance.GetUserName());
            feed = feed.Replace("<gold_reward>", Utils.convertNumberToStringWithCommas(gold));
            feed = feed.Replace("<achievement_name>", txtDescription.text);
            InteractiveDialogHandler.ShowFeed(feed, ActionType.ZALO_FEED_ACHIEVEMENT, info.Id.ToString());
        }
    }
}

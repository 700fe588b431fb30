/*
 * Renders one pet-diary entry as a row: init finds the friend's social record, avatar and display
 * name, then picks the localized message, share text, feed image and action button from the
 * entry's action and result. The entry, share text, share action type and image name stay in
 * fields, so onClickShare and onClickSteal later act on the same entry. Sharing opens the feed
 * dialog, and its callback marks the entry as fed and swaps the buttons for the shared label.
 * Stealing looks the friend up again and sends a visit request. SendReadLog clears the unread
 * state and checks the whole diary for other unread entries.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using Facebook.MiniJSON;
using Farm;


public class DogLogItem : MonoBehaviour {
    /// <summary>
    /// The entry last passed to init. reInit, the click handlers and SendReadLog all read it, so
    /// init must run before any of them.
    /// </summary>
    MsgUserDiaryEntry info;
    public Text txtShared;
    public GameObject imgNew;
    public AvatarLoader avatar;
    public Text txtContent;
    /// <summary>
    /// Set only in switch branches that enable sharing, and passed to the feed dialog with
    /// shareContent and imgShareName.
    /// </summary>
    ActionType actionType;
    public GameObject btnShare, btnSteal;
    string shareContent;
    bool isRevoked;

    /// <summary>
    /// Rebuilds the row from the stored entry. Calling it before init fails, because init reads
    /// fields of the entry it is given.
    /// </summary>
    public void reInit() { 
        init(this.info);
    }
    public void init(MsgUserDiaryEntry info_) {
        // Every optional element starts hidden so a reused row keeps no buttons or badges from a
        // previous entry. The switch and the Feed and Read checks below turn on only what applies.
        imgNew.SetActive(false);
        btnShare.gameObject.SetActive(false);
        btnSteal.gameObject.SetActive(false);
        txtShared.gameObject.SetActive(false);
        Utils.debug("info_.FriendDisplayName:" + info_.FriendDisplayName);
        this.info = info_;
        string displayName = string.Empty;
        // Friend records known for this game ID. An empty list means no local record, so one is
        // built from the entry's own data.
        List<SNSFriendInfoDetail> sl = SNSFriendInfo.instance.GetSnsDetailListByGameID(info.FriendId);
        SNSFriendInfoDetail sn = null;
        txtContent.text = ResourceManager.getText("finding_info", Languages.Package.INGAME);
        // A local flag, separate from the field of the same name. It becomes true only when friend
        // records were found, and later decides which name a Facebook entry shows.
        bool isRevoked = false;
        // Stays GUEST unless the loop matches a Facebook or Zalo record. GUEST routes the avatar
        // through the record in sn instead of the Facebook ID.
        AccountType fusionAccountLoad = AccountType.GUEST;
        if (sl.Count == 0) {
            Utils.debug("isRevoked" + isRevoked);
            sn = new SNSFriendInfoDetail((int)info.FriendSnsType, info.FriendId, info.FriendId, info.FriendAvatar, false, null, null);
            // Empty game info gives the built record the same shape as a listed friend.
            sn.userGameInfo = new Farm.MsgUserAvatar();
        }
        else {
            // Records are taken in order, and a later match overwrites an earlier one. For a
            // Facebook record followed by a Zalo record, sn ends as the Zalo record and the
            // account type as ZALO. Type 0 is matched as Zalo.
            foreach (SNSFriendInfoDetail item in sl) {
                //1 là FB
                if (item.m_iSnsType == 1) {
                    if (UserData.instance.userFacebookID != null || UserData.instance.userFacebookID != string.Empty) {
                        sn = item;
                        fusionAccountLoad = AccountType.FACEBOOK;
                        continue;
                    }
                }
                if (item.m_iSnsType == 0) {
                    if (UserData.instance.userZaloID != null || UserData.instance.userZaloID != string.Empty) {
                        sn = item;
                        fusionAccountLoad = AccountType.ZALO;
                    }
                }
            }
            isRevoked = true;
        }
        // The fallback name is the entry's own display name, or the friend ID when that is null or
        // empty.
        if (info.FriendDisplayName == null || info.FriendDisplayName == string.Empty) {
            displayName = info.FriendId;
        }
        else {
            displayName = info.FriendDisplayName;
        }

        Image avatarImage = this.avatar.GetComponent<Image>();
        if (avatarImage != null) {
            // Facebook avatars load from the entry's Facebook ID. Every other case uses the type,
            // ID and URL of the chosen record.
            if (fusionAccountLoad == AccountType.FACEBOOK) {
                SocialManagerHandler.LoadPicture(1, info.FriendFBSnsId, info.FriendId, ref avatarImage, 128, 128);
            }
            else {
                SocialManagerHandler.LoadPicture(sn.m_iSnsType, sn.m_sSnsID, sn.m_sUrl, ref avatarImage, 128, 128);
            }
        }

        // A matched social record's name replaces the entry's name. For Facebook without the
        // found-records flag, the friend ID is used instead.
        if (fusionAccountLoad == AccountType.FACEBOOK) {
            if (isRevoked) {
                displayName = sn.m_sName;
            }
            else {
                displayName = info.FriendId;
            }
        }
        else if (fusionAccountLoad == AccountType.ZALO) {
            displayName = sn.m_sName;
        }

        // A last fallback, so an empty name is replaced by the friend ID before it goes into the
        // message.
        if (displayName == string.Empty) {
            displayName = info.FriendId;
        }

        Utils.debug("aaaaaaaaaaaaaaaaaaaaaaaaaa");
        string content = string.Empty;
        // Each action picks a localized message with the name, plus amounts where the key takes
        // them. A successful collect or drop shows the steal button. A bitten result shows the
        // share button and sets the share text and feed action type; GardenId 1 selects the bitten
        // key and other gardens the catbitten key. Unlisted actions leave the message empty.
        switch (info.Action) {
            case FriendAction.FRIEND_ACTION_COLLECT_GOLD:
                if (info.ActionResult == FriendActionResult.FRIEND_ACTION_RESULT_SUCCESS) {
                    content = ResourceManager.getTextWithParas("friend_action_collect_gold", Languages.Package.INGAME, new string[2] { 
                        displayName, info.FriendStealAmount.ToString()
                    });
                    btnSteal.gameObject.SetActive(true);
                } else if (info.ActionResult == FriendActionResult.FRIEND_ACTION_RESULT_BITEN_BY_DOG) {
                    if (info.GardenId == 1) {
                        content = ResourceManager.getTextWithParas("friend_action_collect_gold_bitten", Languages.Package.INGAME, new string[2] {
                            displayName, info.FriendLostAmount.ToString()
                        });
                    } else {
                        content = ResourceManager.getTextWithParas("friend_action_collect_gold_catbitten", Languages.Package.INGAME, new string[2] {
                            displayName, info.FriendLostAmount.ToString()
                        });
                    }

                    shareContent = ResourceManager.getTextWithPara("share_bitten_gold",displayName, Languages.Package.INGAME);
                    imgShareName = "feed_stealgold";
                    btnShare.gameObject.SetActive(true);
                    actionType = Farm.ActionType.ZALO_FEED_STEAL_GOLD;
                }

                break;
            case FriendAction.FRIEND_ACTION_COLLECT_BUG:
                if (info.ActionResult == FriendActionResult.FRIEND_ACTION_RESULT_SUCCESS) {
                    content = ResourceManager.getTextWithParas("friend_action_collect_bug", Languages.Package.INGAME, new string[1] {
                        displayName
                    });
                    btnSteal.gameObject.SetActive(true);
                } else if (info.ActionResult == FriendActionResult.FRIEND_ACTION_RESULT_BITEN_BY_DOG) {
                    if (info.GardenId == 1) {
                        content = ResourceManager.getTextWithParas("friend_action_collect_bug_bitten", Languages.Package.INGAME, new string[2] {
                            displayName, info.FriendLostAmount.ToString()
                        });
                    } else {
                        content = ResourceManager.getTextWithParas("friend_action_collect_bug_catbitten", Languages.Package.INGAME, new string[2] {
                            displayName, info.FriendLostAmount.ToString()
                        });
                    }

                    shareContent = ResourceManager.getTextWithPara("share_bitten_bug", displayName, Languages.Package.INGAME);
                    btnShare.gameObject.SetActive(true);
                    actionType = Farm.ActionType.ZALO_FEED_CATCHBUG;
                }
                // Set after the result check, so success and bitten rows both carry this image
                // name, though only the bitten case shows the share button that uses it.
                imgShareName = "feed_catchbug";
                break;
            case FriendAction.FRIEND_ACTION_DROP_BUG:
                content = ResourceManager.getTextWithParas("friend_action_drop_bug", Languages.Package.INGAME, new string[1] {
                    displayName
                });

                shareContent = ResourceManager.getTextWithPara("share_drop_bug", displayName, Languages.Package.INGAME);
                imgShareName = "feed_invite";
                btnShare.gameObject.SetActive(true);
                actionType = Farm.ActionType.ZALO_FEED_CATCHBUG;
                break;
            case FriendAction.FRIEND_ACTION_DROP_WORM:
                if (info.ActionResult == FriendActionResult.FRIEND_ACTION_RESULT_SUCCESS) {
                    content = ResourceManager.getTextWithParas("friend_action_drop_worm", Languages.Package.INGAME, new string[1] {
                        displayName
                    });
                    btnSteal.gameObject.SetActive(true);
                } else if (info.ActionResult == FriendActionResult.FRIEND_ACTION_RESULT_BITEN_BY_DOG) {
                    if (info.GardenId == 1) {
                        content = ResourceManager.getTextWithParas("friend_action_drop_bug_bitten", Languages.Package.INGAME, new string[2] {
                            displayName, info.FriendLostAmount.ToString()
                        });
                    } else {
                        content = ResourceManager.getTextWithParas("friend_action_drop_bug_catbitten", Languages.Package.INGAME, new string[2] {
                            displayName, info.FriendLostAmount.ToString()
                        });
                    }
                    shareContent = ResourceManager.getTextWithPara("share_bitten_worm", displayName, Languages.Package.INGAME);
                    btnShare.gameObject.SetActive(true);
                    actionType = Farm.ActionType.ZALO_FEED_PUT_WORM;
                }
                imgShareName = "feed_worm";
                break;
            case FriendAction.FRIEND_ACTION_SPRAY_WORM:
                content = ResourceManager.getTextWithParas("friend_action_spay_worm", Languages.Package.INGAME, new string[1] {
                    displayName
                });

                shareContent = ResourceManager.getTextWithPara("share_spray_worm", displayName, Languages.Package.INGAME);
                imgShareName = "feed_spray";
                btnShare.gameObject.SetActive(true);
                actionType = Farm.ActionType.ZALO_INVITE_SPAY;
                break;
            // Visit sets no action type, so sharing it passes whatever actionType holds from an
            // earlier init of this row, or the enum default for a new row.
            case FriendAction.FRIEND_ACTION_VISIT:
                content = ResourceManager.getTextWithParas("friend_action_visit", Languages.Package.INGAME, new string[1] {
                    displayName
                });
                shareContent = ResourceManager.getTextWithPara("share_visit", displayName, Languages.Package.INGAME);
                imgShareName = "feed_invite";
                btnShare.gameObject.SetActive(true);
                break;
        }

        txtContent.text = content;
        // An entry already shared shows only the shared label, overriding any button the switch
        // turned on.
        if (info.Feed) {
            btnShare.gameObject.SetActive(false);
            btnSteal.gameObject.SetActive(false);
            txtShared.gameObject.SetActive(true);
        }
        // The badge follows the read flag at init time. SendReadLog changes the flag but does not
        // hide the badge.
        if (!info.Read) {
            imgNew.SetActive(true);
        }
    }

    /// <summary>
    /// The delete request is sent right after the dialog opens, before callbackShare runs and
    /// independent of it.
    /// </summary>
    public void onClickShare() {
        InteractiveDialogHandler.ShowFeed(shareContent, actionType, imgShareName, 0, new Callback(callbackShare));
        UserData.instance.send_deleteEntry(info.Id);
    }

    /// <summary>
    /// Runs when the feed dialog calls back. It marks the entry as fed locally, reports it with
    /// send_feedLog, and shows the same shared state init shows for fed entries.
    /// </summary>
    private void callbackShare() {
		this.info.Feed = true;
		UserData.instance.send_feedLog (this.info.Id);
        if (this.info.Feed) {
            btnShare.gameObject.SetActive(false);
            btnSteal.gameObject.SetActive(false);
            txtShared.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Finds the friend's record by the entry's social type, 0 with the Zalo ID or 1 with the
    /// Facebook ID, to get the garden code to visit.
    /// </summary>
    public void onClickSteal() {
        SNSFriendInfoDetail sn = null;
        int garI = 0;
        bool isRevoked = false;
        if (this.info.FriendSnsType == AccountType.ZALO && this.info.FriendSnsId != null) {
            sn = SNSFriendInfo.instance.GetSnsDetail(0, this.info.FriendSnsId);
        } else if (this.info.FriendSnsType == AccountType.FACEBOOK && this.info.FriendFBSnsId != null) {
            sn = SNSFriendInfo.instance.GetSnsDetail(1, this.info.FriendFBSnsId);
        }

        // With no record, because the entry has no matching ID or the lookup finds nothing, the
        // visit is sent flagged as revoked with garden code 0.
        if (sn == null) {
            isRevoked = true;
        }
        if (sn != null) {
            garI = sn.userGameInfo.FriendCode;
        }
		// The entry is deleted and forceGradenFriend set before the visit request, and the mail
		// panel is hidden last.
		UserData.instance.send_deleteEntry (info.Id);
        UserData.instance.forceGradenFriend = true;
        UserData.instance.send_visitFriend(this.info.FriendId, garI, isRevoked);
        MailPanelHandler.instance.Hide();
    }

    /// <summary>
    /// Does nothing for a missing or already read entry, so this row sends at most one read log per
    /// entry.
    /// </summary>
    public void SendReadLog() {
        if (this.info != null && !this.info.Read) {
            UserData.instance.send_readLog(this.info.Id);
            // Marked locally right after the request, so a second call does not resend it.
            this.info.Read = true;
            bool hasNew = false;
            // Scans the whole diary for any entry still unread. One unread entry is enough to stop
            // the scan and call NotifyLog. If every entry reads as read, hasNew stays false and no
            // notify is sent.
            if (UserData.instance.petDiary != null && UserData.instance.petDiary.Entries != null) {
                foreach (MsgUserDiaryEntry item in UserData.instance.petDiary.Entries) {
                    if (!item.Read) {
                        hasNew = true;
                        break;
                    }
                }
            }

            if (hasNew) {
                MailPanelHandler.instance.NotifyLog();
            }
        }
    }

    void OnEnable() {

    }

    /// <summary>
    /// The feed image name passed to the feed dialog, assigned in init's switch alongside
    /// shareContent.
    /// </summary>
    string imgShareName = string.Empty;
}

/*
 * Holds the display data of one mail entry, read from XML attributes, and the rewards it grants.
 * ReadXml fills the string properties from attributes of the current element, then builds Rewards
 * from the reward elements that follow. ReceiveAllRewards calls ReceiveReward on each reward in
 * that list. Rewards stays null until ReadXml has run.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class Mail
{
     public Mail(string id)
    {
        Id = id;
    }

    public string Id
    {
        get;
        private set;
    }

    public string PrefabName
    {
        get;
        private set;
    }

    public string IconName
    {
        get;
        private set;
    }

    public string UISpriteName
    {
        get;
        private set;
    }

    public string TitleTextKey
    {
        get;
        private set;
    }

    public string MailTextKey
    {
        get;
        private set;
    }

    public string ButtonTextKey
    {
        get;
        private set;
    }

    public List<MailRewardBase> Rewards{ get; private set;}

    public void ReceiveAllRewards()
    {
        // Runs in list order; a reward whose XML failed to parse was never added, so it is not
        // received.
        Rewards.ForEach(x => x.ReceiveReward());
    }

    public bool ReadXml(XmlReader reader)
    {
        reader.MoveToContent();
        // XmlReader.GetAttribute returns null for a missing attribute, so any of these properties
        // may be null.
        PrefabName = reader.GetAttribute("prefabName");
        IconName = reader.GetAttribute("iconName");
        UISpriteName = reader.GetAttribute("uiSprite");
        TitleTextKey = reader.GetAttribute("titleTextKey");
        MailTextKey = reader.GetAttribute("mailTextKey");
        ButtonTextKey = reader.GetAttribute("buttonTextKey");

        // A fresh list on every call, so reading twice does not mix rewards from two sources.
        Rewards = new List<MailRewardBase>();

        try
        {
            reader.MoveToContent();
            // ReadToFollowing searches forward in document order, not only inside the current
            // element.
            while (reader.ReadToFollowing("reward"))
            {
                reader.MoveToContent();
                if (reader.NodeType == XmlNodeType.Element)
                {
                    // The reward parses from the subtree reader, which covers only this reward
                    // element. The type attribute is read from the outer reader, which still sits
                    // on that element.
                    XmlReader subReader = reader.ReadSubtree();
                    string actionType = reader.GetAttribute("type");
                    MailRewardBase reward = null;
                    switch (actionType)
                    {
                        case "coins":
                            reward = new CoinsMailReward();
                            break;
                        case "booster":
                            reward = new BoosterMailReward();
                            break;
                        // Unknown types are logged and skipped, and parsing goes on with the next
                        // reward element.
                        default:
                            Debug.LogFormat("Unknown action type: {0}", actionType);
                            break;
                    }
            
                    if (reward != null && reward.ReadXml(subReader))
                    {
                        Rewards.Add(reward);
                    }
                }
            }
            return true;
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message);
        }
        return false;
    }
}

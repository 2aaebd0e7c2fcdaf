/*
 * Fills three labels from UserData once, in Start: gold, credit in the ticket label, and
 * creditValue in the reputation label. Awake may first copy the label references from an
 * XDataPlayerInfo_UI. Nothing refreshes the labels later.
 */
using UnityEngine;
using xGameUtility;
using selneRo.Project.Assets.Scripts.DataManager;

namespace selneRo.Project.UIScript
{
    public class PlayerInfo_UI : MonoBehaviour
    {
        public UILabel userGold;
        public UILabel userTicket;
        public UILabel userReputation;

        // Use this for initialization
        void Start()
        {
            UpdateUserInfo();
        }

        void UpdateUserInfo()
        {
            // Each label is optional, and a null label is skipped.
            if (userGold != null)
            {
                userGold.text = TSingleton<UserData>.GetInstance().charGold.ToString();
            }

            if (userTicket != null)
            {
                userTicket.text = TSingleton<UserData>.GetInstance().charCredit.ToString();
            }
            if (userReputation != null)
            {
                userReputation.text = TSingleton<UserData>.GetInstance().charCreditValue.ToString();
            }
        }

        void Awake()
        {
            // Awake runs before Start, so the copied label references are in place when Start
            // fills them.
            XDataPlayerInfo_UI self = GetComponent<XDataPlayerInfo_UI>();
            if (self != null)
            {
                enabled = self.enabled;
                this.userGold = self.userGold;
                this.userTicket = self.userTicket;
                this.userReputation = self.userReputation;
            }
        }
    }
}

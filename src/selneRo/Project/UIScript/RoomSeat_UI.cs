/*
 * Shows one seat of the current room, chosen by teamId and seatPosition. When the widget is
 * enabled it looks up the seat, draws the occupant and subscribes to seat changes; when disabled
 * it unsubscribes and drops its references. Each seat change redraws the seat. This includes the
 * occupant's name, head, frame and kick button, and moves the ReadyState listener from the
 * previous occupant to the new one. Clicking an empty seat asks to move there, and the close
 * button asks to kick the occupant.
 */
using UnityEngine;
using xGameUtility;
using selneRo.GameLogic.GameHallLogic.RoomSystem;

namespace selneRo.Project.UIScript
{
    public class RoomSeat_UI : MonoBehaviour
    {
        /// <summary>
        /// Together these pick which seat of RoomSystem's current room this widget shows; they are
        /// read on every OnEnable.
        /// </summary>
        public int teamId;
        public int seatPosition;

        public GameObject objHasPlayerNode;
        public GameObject objNoPlayerNode;
        public UILabel lbPlayerName;
        public UITexture texPlayerHead;
        public UITexture texPlayerHeadFrame;
        public GameObject objFrameEffect;
        public GameObject objReadyState;
        public GameObject objUnreadyState;

        public GameObject objCloseButton;

        /// <summary>
        /// The seat being shown and the occupant whose ReadyState this widget currently listens to;
        /// OnDisable clears both.
        /// </summary>
        private RoomSeat mSeatInfo;
        private RoomPlayer mCurrentPlayer;


        /// <summary>
        /// Name colour used for the local player's own seat; all other names are drawn in white.
        /// </summary>
        private readonly Color SELF_NAME_COLOR = new Color(0.64705884f, 0.627451f, 0.16862746f);
        /// <summary>
        /// Copies inspector values from a sibling XDataRoom_SeatUI-style config component
        /// (XDataRoomSeat_UI) when one is present.
        /// </summary>
        void Awake()
        {
            var cfg = GetComponent<XDataRoomSeat_UI>();
            if (cfg != null)
            {
                this.enabled = cfg.enabled;
                this.teamId = cfg.teamId;
                this.seatPosition = cfg.seatPosition;
                this.objHasPlayerNode = cfg.objHasPlayerNode;
                this.objNoPlayerNode = cfg.objNoPlayerNode;
                this.lbPlayerName = cfg.lbPlayerName;
                this.texPlayerHead = cfg.texPlayerHead;
                this.texPlayerHeadFrame = cfg.texPlayerHeadFrame;
                this.objFrameEffect = cfg.objFrameEffect;
                this.objReadyState = cfg.objReadyState;
                this.objUnreadyState = cfg.objUnreadyState;
                this.objCloseButton = cfg.objCloseButton;

            }
			
        }
        /// <summary>
        /// mSeatInfo must be resolved before UpdateSeatPlayer, which returns early while it is
        /// null; this assumes CurrentRoom exists whenever the seat is enabled.
        /// </summary>
        void OnEnable()
        {
            mSeatInfo = TSingleton<RoomSystem>.GetInstance().CurrentRoom.GetSeat(teamId, seatPosition);
            UpdateSeatPlayer();
            InitEvent();
            InitButtonEvent();
        }

        /// <summary>
        /// RemoveEvent runs before the references are nulled, so it can still unsubscribe from the
        /// seat and the occupant.
        /// </summary>
        void OnDisable()
        {
            RemoveEvent();
            mSeatInfo = null;
            mCurrentPlayer = null;
        }

        /// <summary>
        /// The close button shows only to the room host, on every seat except the host's own, and
        /// that includes empty seats. Non-hosts never see it, and a null RoomInfo counts as not
        /// host.
        /// </summary>
        private void SetKickButton()
        {
            bool ishost = false;
            if (TSingleton<RoomSystem>.GetInstance().CurrentRoom.RoomInfo != null &&
                TSingleton<RoomSystem>.GetInstance().CurrentRoom.RoomInfo.HostID ==
                TSingleton<selneRo.Project.Assets.Scripts.DataManager.UserData>.GetInstance().charId)
            {
                ishost = true;
            }

            if (ishost)
            {
                if (mCurrentPlayer != null)
                {
                    if (mCurrentPlayer.CharID == TSingleton<selneRo.Project.Assets.Scripts.DataManager.UserData>.GetInstance().charId)
                    {
                        objCloseButton.SetActive(false);
                    }
                    else
                    {
                        objCloseButton.SetActive(true);
                    }
                }
                else
                {
                    objCloseButton.SetActive(true);
                }
            }
            else
            {
                objCloseButton.SetActive(false);
            }

        }

        void InitEvent()
        {
            if (mSeatInfo != null)
            {
                mSeatInfo.OnSeatPlayerChanged += _OnSeatPlayerChange;
            }
        }

        void RemoveEvent()
        {
            if (mSeatInfo != null)
            {
                mSeatInfo.OnSeatPlayerChanged -= _OnSeatPlayerChange;
            }
            if (mCurrentPlayer != null)
            {
                mCurrentPlayer.ReadyState.RemoveListener(OnPlayerReadyStateChanged);
            }
        }

        /// <summary>
        /// Assigning onClick replaces any earlier handler, so repeated enables do not stack kick
        /// handlers.
        /// </summary>
        void InitButtonEvent()
        {
            UIEventListener.Get(objCloseButton).onClick = OnClickKick;
        }

        void _OnSeatPlayerChange()
        {
            UpdateSeatPlayer();
        }

        /// <summary>
        /// Refreshes the whole seat from mSeatInfo.RoomPlayer; it is called on enable and on every
        /// OnSeatPlayerChanged.
        /// </summary>
        void UpdateSeatPlayer()
        {
            if (mSeatInfo == null)
            {
                return;
            }

            RoomPlayer seatPlayer = mSeatInfo.RoomPlayer;
            bool hasPlayer = seatPlayer != null;

            if (objHasPlayerNode)
            {
                objHasPlayerNode.SetActive(hasPlayer);
            }
            if (objNoPlayerNode)
            {
                objNoPlayerNode.SetActive(!hasPlayer);
            }

            // The old occupant's listener is removed before the swap, so a player who left no
            // longer drives this seat's ready marks.
            if (mCurrentPlayer != null)
            {
                mCurrentPlayer.ReadyState.RemoveListener(OnPlayerReadyStateChanged);
            }
            mCurrentPlayer = seatPlayer;

            if (seatPlayer != null)
            {
                lbPlayerName.text = _GetPlayerName();

                if (_IsNativePlayerSeat())
                {
                    lbPlayerName.color = SELF_NAME_COLOR;
                }
                else
                {
                    lbPlayerName.color = Color.white;
                }

                // Requests the head icon with a callback that fetches the icon again by the same
                // ServerID and CharHead. The callback captures seatPlayer, so a late callback uses
                // the player it was requested for, and it skips the assignment if the texture is
                // gone.
                TSingleton<RemoteScript.SummonerIconMgr>.GetInstance().GetCharIcon(seatPlayer.ServerID, seatPlayer.CharHead,
                   delegate(object obj)
                   {
                       if (texPlayerHead)
                       {
                           texPlayerHead.mainTexture = TSingleton<RemoteScript.SummonerIconMgr>.GetInstance().GetCharIcon(seatPlayer.ServerID, seatPlayer.CharHead);
                       }
                   });
                ShapeFrameDisplay.ShowFrameInfo(new ShapeFrameDisplay.Param()
                {
                    texHeadFrame = texPlayerHeadFrame,
                    objEffectRoot = objFrameEffect
                }, seatPlayer.HeadFrame);

                seatPlayer.ReadyState.AddListener(OnPlayerReadyStateChanged);
            }
            // Runs for empty seats too, so the kick button is updated even when there is no
            // occupant.
            SetKickButton();
        }
        /// <summary>
        /// Host names are prefixed with UI string 541 and a space; with no occupant the result is
        /// an empty string.
        /// </summary>
        string _GetPlayerName()
        {
            if (mCurrentPlayer == null)
            {
                return string.Empty;
            }
            string name = mCurrentPlayer.CharName;
            if (RoomHelper.PlayerIsRoomHost(mCurrentPlayer.CharID))
            {
                name = GameLogic.UILogic.UIStringHelper.GetUIStringInfo(541) + " " + name;
            }
            return name;
        }
        bool _IsNativePlayerSeat()
        {
            if (mCurrentPlayer != null && mCurrentPlayer.CharID == TSingleton<selneRo.Project.Assets.Scripts.DataManager.UserData>.GetInstance().charId)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// The ready and unready marks are mutually exclusive and follow cur; either may be left
        /// unassigned.
        /// </summary>
        void OnPlayerReadyStateChanged(bool cur, bool last)
        {
            if (objReadyState)
            {
                objReadyState.SetActive(cur);
            }
            if (objUnreadyState)
            {
                objUnreadyState.SetActive(!cur);
            }
        }
        /// <summary>
        /// NGUI sends OnClick to the seat; only an empty seat triggers a position change request,
        /// and clicking an occupied seat does nothing.
        /// </summary>
        void OnClick()
        {
            if (mSeatInfo == null)
            {
                return;
            }
            if (mSeatInfo.RoomPlayer == null)
            {
                TSingleton<RoomSystem>.GetInstance().CurrentRoom.RequestChangePostion(mSeatInfo.TeamID, mSeatInfo.SeatPosition);
            }

        }

        /// <summary>
        /// Kicks whoever occupies the seat when the button is pressed; if the seat is unresolved or
        /// empty, nothing is sent.
        /// </summary>
        void OnClickKick(GameObject go)
        {
            if (mSeatInfo != null && mSeatInfo.RoomPlayer != null)
            {

                TSingleton<RoomSystem>.GetInstance().CurrentRoom.RequestKickOutPlayer(mSeatInfo.RoomPlayer.CharID);
            }
        }
    }
}

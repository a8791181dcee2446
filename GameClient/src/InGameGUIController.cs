/*
 * Wires the in-game HUD to its scene objects and server events when the scene starts, and holds
 * the state the HUD keeps between frames. Start caches the world camera and registers five
 * callbacks with ServerGUIBridge. It then finds template objects under the panel tagged
 * BuildingSpritesPanel: the OK/Cancel and video widgets, timer, harvest button, health bars,
 * building bubble and building text. Next it either starts the DelayedStart coroutine or sends a
 * user-info request, depending on GVar.Instance.loadFromNet. Last, it hides dialogs, the IAP
 * overlay and the broadcast boxes, and caches the quick-chat labels. The per-building dictionaries
 * and the -1 or true defaults on the counter and visibility fields hold until other code changes
 * them.
 */
using Base;
using System;
using System.Collections.Generic;
using UnityEngine;
using Debug = UnityEngine.Debug;

public partial class InGameGUIController : MonoBehaviour
{
	public Camera uiCam;

	public UILabel coinLabel;

	public UILabel coinMaxLabel;

	public Transform coinSliderParent;

	public Transform coinIcon;

	public GameObject coinParticleEffect;

	public UILabel supplyLabel;

	/// <summary>
	/// Set in Start from the supply label's local scale, and only when supplyLabel is assigned;
	/// otherwise it keeps the default Vector3.zero.
	/// </summary>
	private Vector3 resourceLabelsOriginalScale;

	public UILabel supplyMaxLabel;

	public Transform supplySliderParent;

	public Transform supplyIcon;

	public GameObject supplyParticleEffect;

	public UILabel medalLabel;

	public Transform medalIcon;

	public GameObject medalParticleEffect;

	public UILabel allianceMoneyLabel;

	public UILabel allianceMoneyMaxLabel;

	public Transform allianceMoneySliderParent;

	public Transform allianceMoneyIcon;

	public GameObject allianceMoneyParticleEffect;

	public UILabel engineersLabel;

	public UILabel rankLabel;

	public UILabel playerName;

	public UILabel allianceName;

	public UILabel shieldDuration;

	public UISprite allianceBanner;

	public UISprite allianceFrame;

	public UILabel visitRank;

	public UILabel visitPlayerName;

	public UILabel visitAllianceName;

	public UILabel visitLevel;

	public Transform visitXpSliderParent;

	public GameObject uiRoot;

	public ShopSubMenu shopSubMenu;

	public TrainSubMenu trainSubMenu;

	public BattleSubMenu battleSubMenu;

	public MessageDialog messageDialog;

	public InfoBuildingSubMenu infoBuildingSubMenu;

	public BuildingUpgradeSubmenu buildingUpgradeSubmenu;

	public FindMatchSubMenu findMatchSubMenu;

	public SelectDefenceUnitSubMenu selectDefenceUnitSubMenu;

	public TechCenterSubMenu techCenterSubMenu;

	public AllianceSubMenu allianceSubMenu;

	public AllianceWarSubMenu allianceWarSubMenu;

	public AchievementsSubMenu achievementsSubMenu;

	public TutorialGUI tutorialSubMenu;

	public FinishWithMedalsPopup finishWithMedalsPopup;

	public ChatSubMenu chatSubMenu;

	public bool chatMenuVisible = true;

	public TopListSubMenu topListSubmenu;

	public AttackDefenceLogSubMenu attackDefenceLogSubMenu;

	public WarStartedEndedSubMenu warStartedEndedSubMenu;

	public SettingsSubMenu settingsSubMenu;

	public ReplaySubMenu replaySubMenu;

	public CreditsSubMenu creditsSubMenu;

	public RankTimerSubMenu rankTimerSubMenu;

	public AllianceInfoSubMenu allianceInfoSubMenu;

	public LevelUpSubMenu levelUpSubMenu;

	public DiscountSubmenu discountSubMenu;

	public AnnouncementSubMenu announcementSubMenu;

	public BuildingReinforcementSubMenu buildingReinforcementSubMenu;

	public ResearchCenterSubMenu researchCenterSubMenu;

	public DailyTasksSubMenu dailyTasksSubMenu;

	public NoActionTipsSubMenu NoActionTips;

	public BagSubMenu BagMenu;

	public SpItemSubMenu SpItemMenu;

	public EventSubMenu EventMenu;

	public VipTimeoutSubMenu VipTimeoutMenu;

	public MissionsCombineSubMenu missionsCombineMenu;

	public GameObject visitOtherHud;

	public SubMenuGiftToR GiftToBigR;

	public DlgMonthCard dlgMonthCard;

	public OneGiftMenu oneGiftMenu;

	public BuffPushMenu buffPushMenu;

	public BlackMarketSubMenu blackMarket;

	public FacebookLikeSubMenu facebookLikeSubMenu;

	public GameObject topMid;

	public GameObject topRightCorner;

	public GameObject topLeftCorner;

	public GameObject botRightCorner;

	public GameObject botLeftCorner;

	public GameObject editorButton;

	public GameObject leaderBoardButton;

	public GameObject chatButton;

	public GameObject bagButton;

	public GameObject allianceParent;

	public GameObject battleRankParent;

	public GameObject nameLevelParent;

	public GameObject warParent;

	public GameObject medalsParent;

	public GameObject allianceMoneyParent;

	public GameObject logsButton;

	public GameObject settingsButton;

	public GameObject friendsButton;

	public GameObject communityButton;

	public GameObject dailyTasksButton;

	public GameObject battleButton;

	public GameObject eventButton;

	public GameObject vipButton;

	public GameObject giftToR;

	public GameObject BlackMarketButton;

	public GameObject contextMenuParent;

	public GameObject[] contextButtons;

	public UISprite levelBadge;

	public UILabel levelBadgeNumber;

	public UISprite editorBadge;

	public UILabel editorBadgeNumber;

	public UISprite newBuildingsBadge;

	public UILabel newBuildingsBadgeNumber;

	public UILabel levelNumber;

	public Transform experienceSliderParent;

	public GameObject levelUpParticleEffect;

	public UISprite chatBadge;

	public UILabel chatBadgeNumber;

	public UISprite logBadge;

	public UILabel logBadgeNumber;

	public UISprite rankBadge;

	public UILabel rankBadgeNumber;

	public UISprite settingsBadge;

	public UILabel settingsBadgeNumber;

	public UISprite dailyMissionsBadge;

	public UILabel dailyMissionsBadgeNumber;

	public UILabel contextBuildingLabel;

	public UILabel contextBuildingReinforcementLabel;

	public GameObject notificationParent;

	public GameObject redNotificationText;

	public GameObject whiteNotificationText;

	public GameObject warButton;

	public GameObject blackVeilParent;

	public GameObject cinematicBarsParent;

	public GameObject looneyToonsParent;

	public GameObject tutorialParent;

	public UISprite shieldIcon;

	/// <summary>
	/// Found in Start through the MainCamera tag rather than assigned in the inspector.
	/// </summary>
	private Camera worldCam;

	public GameObject vignette;

	public AsianFontLoader asianFontLoader;

	public NetContentLoadAnimation netContentLoadAnimation;

	private GameObject okCancelParent;

	private GameObject showVideoParent;

	private bool showParticleAfterContextMenuShow;

	private bool didShopHideContextMenu;

	private bool didContextMenuHideBottomCornerButtons;

	private bool doesHarvestButtonNeedTimedUpdate;

	private GameObject timerCloneable;

	/// <summary>
	/// Template objects found once in Start under the building sprites panel; they are the scene's
	/// originals, so changing them changes what any copy made from them starts as.
	/// </summary>
	private GameObject harvestButtonCloneable;

	private UILabel harvestAmountLabelCloneable;

	private GameObject barEnemiesCloneable;

	private GameObject barFriendliesCloneable;

	private GameObject buildingBubbleCloneable;

	private Transform okCancelTarget;

	private Transform showVideoTarget;

	private bool useAdditionalOkCancelOffset;

	private bool forceRefreshOkCancelPosition;

	private bool forceRefreshShowVideoPosition;

	private UILabel buildingTextLabel;

	private UILabel buildingLevelLabel;

	private BuildingBase buildingTextBuilding;

	private UISprite blackVeilSprite;

	private Color blackVeilStartColor;

	private Color blackVeilStartColorOrg;

	private UISprite cinematicBarTopUISprite;

	private UISprite cinematicBarBottomUISprite;

	private Color cinematicBarsStartColor;

	/// <summary>
	/// Shares the InGameGUIState type with oldState further down, so the two can be compared or
	/// swapped directly.
	/// </summary>
	private InGameGUIController.InGameGUIState currentState;

	private Vector3 topMidShowPosition;

	private Vector3 topRightCornerShowPosition;

	private Vector3 topLeftCornerShowPosition;

	private Vector3 botRightCornerShowPosition;

	private Vector3 botLeftCornerShowPosition;

	private GameObject highLightObject;

	private GameObject levelUpParticleHolder;

	private GameObject androidExitDialog;

	private GameObject googleSignOutDialog;

	private Vector3 contextMenuShowPosition;

	private Vector3 okCancelShowPosition;

	private Vector3 showVideoShowPosition;

	/// <summary>
	/// Offscreen local positions for the three top HUD groups: 1500 units up on the y axis.
	/// </summary>
	private readonly Vector3 topMidHidePosition = new Vector3(0f, 1500f, 0f);

	private readonly Vector3 topRightCornerHidePosition = new Vector3(0f, 1500f, 0f);

	private readonly Vector3 topLeftCornerHidePosition = new Vector3(0f, 1500f, 0f);

	/// <summary>
	/// The bottom corners move 2000 units down, farther than the 1500 used for the top groups and
	/// the OK/Cancel, video and veil widgets.
	/// </summary>
	private readonly Vector3 botRightCornerHidePosition = new Vector3(0f, -2000f, 0f);

	private readonly Vector3 botLeftCornerHidePosition = new Vector3(0f, -2000f, 0f);

	private readonly Vector3 okCancelHidePosition = new Vector3(0f, -1500f, 0f);

	private readonly Vector3 showVideoHidePosition = new Vector3(0f, -1500f, 0f);

	private readonly Vector3 blackVeilHidePosition = new Vector3(0f, -1500f, 0f);

	/// <summary>
	/// Half a second, held as a readonly field, so it cannot be reassigned after construction.
	/// </summary>
	private readonly float tweenDuration = 0.5f;

	private Base.BuildingType newBuildingType;

	private string OnGuiDebugText;

	private bool selectEnemy;

	private int selectedEnemy;

	private BuildingBase lastBoostTargetBuilding;

	private BuildingBase lastSellTargetBuilding;

	private BuildingBase lastCancelUpgradeBuilding;

	private BuildingBase lastCancelBuildBuilding;

	private BuildingBase lastFinishUpgradeBuilding;

	private BuildingBase lastFinishBuildBuilding;

	private DestroyableBase lastCancelDestroyable;

	private IsometricCameraJalvovik isometricCameraJalvovik;

	/// <summary>
	/// Read in Start from the child named Sprite of the first context button, and only when
	/// contextButtons and its first element are both non-null; otherwise it stays Vector3.zero.
	/// </summary>
	private Vector3 contextMenuSpriteLocalPosition;

	/// <summary>
	/// Copied from the world camera in Start and applied at once to the building text's parent, so
	/// that text shares the camera's orientation.
	/// </summary>
	private Quaternion worldCamRotation;

	private bool updatePlayerAndAlliance;

	private bool warSituationChanged;

	private float okAndCancelLastClickTime;

	private float messageDialogLastClickTime;

	[HideInInspector]
	public float mainHudLastClickTime;

	private bool wasAchievementCompletedHandlerAddedSuccesfully;

	private bool isDelayedStartDone;

	private bool showHqLevelUpSubMenu;

	private bool showLevelUpSubMenu;

	private bool showWarmasterSubMenu;

	private bool isOkButtonGrey;

	private bool hasWarMasterCornerBeenSet;

	private float lastBasicUiStateTimeStamp;

	private bool newDailyMissionsReceived;

	private float lastBackButtonClickTime;

	private bool isQuitDialogSetupDone;

	private GameObject QuickChatBox;

	private UILabel QuickChatBtnLabel;

	private UILabel QuickChatMsg;

	private UILabel QuickChatMsg_next;

	private GameObject BroadcastBox_Top;

	private GameObject BroadcastBox_Bot;

	private UILabel BroadMsgTop_clone;

	private UILabel BroadMsgBot_clone;

	private bool iapShowStarted;

	private Transform iapShowrotateCircle;

	private bool isShowCircle;

	private bool bShowSpExit;

	private InGameGUIController.InGameGUIState oldState;

	public bool isPopupByEvent;

	/// <summary>
	/// System.Timers.Timer raises its Elapsed event on a thread-pool thread, not on Unity's main
	/// thread, so these timers run apart from the frame loop.
	/// </summary>
	private System.Timers.Timer NoActionTimer;

	private System.Timers.Timer IAPTimer;

	/// <summary>
	/// Marked volatile so a write made on one thread, for example from a System.Timers.Timer
	/// callback, is seen by reads on another thread instead of a cached value.
	/// </summary>
	private volatile bool iapTimedOut;

	/// <summary>
	/// Static, so the count is shared by every instance of this controller and persists while the
	/// class stays loaded.
	/// </summary>
	private static int PayVerificationCount;

	private bool isHandlerTimer;

	public int buffType;

	public bool isOpen;

	private int _buildNum;

	private int _steelNum;

	private int _moneyNum;

	public bool NewQuickMsg;

	public bool NewAllianceQuickMsg;

	private bool bAllianceQuickMsg;

	public ChatMessage QuickChatMessage;

	public ChatMessage QuickChatMessageAlliance;

	public readonly float blackCloudFadeDuration = 0.55f;

	/// <summary>
	/// The cached HUD amounts all start at -1, which no count or level shown in the HUD uses; a
	/// first real value therefore always differs from the cached one.
	/// </summary>
	private int coinAmount = -1;

	private int maxCoinAmount = -1;

	private int supplyAmount = -1;

	private int maxSupplyAmount = -1;

	private int medalAmount = -1;

	private int engineerAmount = -1;

	private int maxEngineerAmount = -1;

	private int allianceMoneyAmount = -1;

	private int maxAllianceMoneyAmount = -1;

	private int levelNumberAmount = -1;

	private int experienceAmount = -1;

	/// <summary>
	/// The visibility flags start as true rather than false, so the controller starts out treating
	/// these elements as shown.
	/// </summary>
	private bool contextMenuVisible = true;

	/// <summary>
	/// DateTime.MinValue is earlier than any real time, so a check of this value against the
	/// current time finds it already passed.
	/// </summary>
	private DateTime nextHarvestButtonUpdate = DateTime.MinValue;

	private int harvestButtonIndex = -1;

	private int harvestBuildingId = -1;

	private bool okCancelVisible = true;

	private bool showVideoVisible = true;

	private bool buildingTextVisible = true;

	private int buildingTextObjectId = -1;

	private int buildingTextlastLevelNumber = -1;

	private Vector3 buildingTextOriginalPos = Vector3.zero;

	private bool messageDialogVisible = true;

	private bool finishWithMedalsVisible = true;

	private bool blackVeilVisible = true;

	private string debugSaveAsEnemyName = "EnemyName";

	/// <summary>
	/// Seven slots fixed at construction, each null until assigned.
	/// </summary>
	private InGameGUIController.ContextMenuButtonAction[] buttonActions = new InGameGUIController.ContextMenuButtonAction[7];

	/// <summary>
	/// The hide offset depends on the UI root height: 500 units down when AspectRatioHelper reports
	/// iPhone height, 1500 units down otherwise.
	/// </summary>
	private Vector3 contextMenuHidePosition
	{
		get
		{
			if (AspectRatioHelper.IsUIRootIphoneHeight())
			{
				return new Vector3(0f, -500f, 0f);
			}
			return new Vector3(0f, -1500f, 0f);
		}
	}

	/// <summary>
	/// The sprite offset follows the same height test: 5 units down on iPhone-height roots, 16
	/// units down otherwise.
	/// </summary>
	private Vector3 contextMenuButtonSpriteOffset
	{
		get
		{
			if (AspectRatioHelper.IsUIRootIphoneHeight())
			{
				return new Vector3(0f, -5f, 0f);
			}
			return new Vector3(0f, -16f, 0f);
		}
	}

	/// <summary>
	/// Each of these maps is created empty with the instance and keyed by an int.
	/// </summary>
	private Dictionary<int, GameObject> harvestButtonGameObjects = new Dictionary<int, GameObject>();

	private Dictionary<int, GameObject> developAndTrainTimerGameObjects = new Dictionary<int, GameObject>();

	private Dictionary<int, GameObject> buildAndUpgradeTimerGameObjects = new Dictionary<int, GameObject>();

	private Dictionary<int, GameObject> buildBubblesGameObjects = new Dictionary<int, GameObject>();

	private Dictionary<int, BarHandler> healthBarEnemyBuildingsBarHandlers = new Dictionary<int, BarHandler>();

	private Dictionary<int, BarHandler> healthBarFriendlyBarHandlers = new Dictionary<int, BarHandler>();

	private Dictionary<int, float> healingEffectDuration = new Dictionary<int, float>();

	/// <summary>
	/// Static and null at first, so one timer slot is shared by all instances of the controller.
	/// </summary>
	private static System.Timers.Timer PayVerificationTimer = null;

	private List<UILabel> BroadObjlist_Top = new List<UILabel>();

	private List<UILabel> BroadObjlist_Bot = new List<UILabel>();

	private List<string> BroadMsgList_Top = new List<string>();

	private List<string> BroadMsgList_Bot = new List<string>();

	public bool IsFinishWithMedalsVisible()
	{
		return finishWithMedalsVisible;
	}

	private void Start()
	{
		worldCam = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
		if (supplyLabel != null)
		{
			resourceLabelsOriginalScale = supplyLabel.transform.localScale;
		}
		// Five handlers are registered here, and all of them are registered before the network
		// request below is sent.
		ServerGUIBridge.AddListenerToPlayerAndAllianceInfoReceived(PlayerAndAllianceInfoReceived);
		ServerGUIBridge.AddListenerToWarStarted(WarStarted);
		ServerGUIBridge.AddListenerToWarEnded(WarEnded);
		ServerGUIBridge.AddListenerToPlayerAllianceDataReceived(PlayerAllianceInfoUpdated);
		ServerGUIBridge.AddListenerToDailyMissionsReceived(NewDailyMissionsReceived);
		// Transform.Find returns null for a missing child path, and the .gameObject or
		// GetComponent call after it then throws. The tagged panel and each of the named children
		// must therefore exist.
		GameObject buildingSpritesPanel = GameObject.FindGameObjectWithTag("BuildingSpritesPanel");
		okCancelParent = buildingSpritesPanel.transform.Find("OkAndCancel").gameObject;
		showVideoParent = buildingSpritesPanel.transform.Find("ShowVideo").gameObject;
		timerCloneable = buildingSpritesPanel.transform.Find("TimerObject").gameObject;
		harvestButtonCloneable = buildingSpritesPanel.transform.Find("HarvestButton").gameObject;
		harvestAmountLabelCloneable = buildingSpritesPanel.transform.Find("HarvestAmountText/Label").GetComponent<UILabel>();
		barEnemiesCloneable = buildingSpritesPanel.transform.Find("HealthBarHolder/Bar_Enemies").gameObject;
		// Both health-bar templates are turned off, so the originals never show in the scene.
		barEnemiesCloneable.SetActive(false);
		barFriendliesCloneable = buildingSpritesPanel.transform.Find("HealthBarHolder/Bar_Friendlies").gameObject;
		barFriendliesCloneable.SetActive(false);
		buildingBubbleCloneable = buildingSpritesPanel.transform.Find("Building bubble").gameObject;
		buildingTextLabel = buildingSpritesPanel.transform.Find("BuildingTextParent/BuildingText").GetComponent<UILabel>();
		buildingLevelLabel = buildingSpritesPanel.transform.Find("BuildingTextParent/LevelText").GetComponent<UILabel>();
		worldCamRotation = worldCam.transform.rotation;
		buildingTextLabel.transform.parent.rotation = worldCamRotation;
		// A non-null array must have at least one element; an empty array would throw
		// IndexOutOfRangeException when index 0 is read.
		if (contextButtons != null && contextButtons[0] != null)
		{
			contextMenuSpriteLocalPosition = contextButtons[0].transform.Find("Sprite").localPosition;
		}
		// With local loading, setup continues in the DelayedStart coroutine. With network loading,
		// Start only sends NetClient.SendRequestUserInfo and does not start DelayedStart here.
		if (!GVar.Instance.loadFromNet)
		{
			StartCoroutine(DelayedStart());
		}
		else
		{
			NetClient.SendRequestUserInfo();
		}
		if (finishWithMedalsPopup != null)
		{
			finishWithMedalsPopup.Init();
		}
		// The vignette must be assigned here, because its transform is read to go two levels up
		// and look for the exit confirmation panel. When that panel is found, it is cached and
		// hidden.
		Transform exitConfirmation = vignette.transform.parent.parent.Find("Panel - Exit Confirmation");
		if (exitConfirmation != null)
		{
			androidExitDialog = exitConfirmation.gameObject;
			androidExitDialog.SetActive(false);
		}
		// The sign-in window is found under the same ancestor and likewise starts hidden if it
		// exists.
		Transform signInWindow = vignette.transform.parent.parent.Find("Sign In window");
		if (signInWindow != null)
		{
			googleSignOutDialog = signInWindow.gameObject;
			googleSignOutDialog.SetActive(false);
		}
		if (vignette != null)
		{
			GUIHelper.AdjustVignette(vignette);
		}
		if (looneyToonsParent != null)
		{
			// The IAPblack overlay under looneyToonsParent starts inactive; nothing happens if
			// either object is missing.
			Transform iapBlack = looneyToonsParent.transform.Find("IAPblack");
			if (iapBlack != null)
			{
				iapBlack.gameObject.SetActive(false);
			}
		}
		// Quick chat and broadcast setup run only when botLeftCorner is assigned. Inside this
		// block, every QuickChatBox path must exist, and topMid must be assigned, because its
		// transform is read without a check.
		if (botLeftCorner != null)
		{
			QuickChatBox = botLeftCorner.transform.Find("QuickChatBox").gameObject;
			QuickChatMsg = botLeftCorner.transform.Find("QuickChatBox/ChatContext/Label - ChatMsg").GetComponent<UILabel>();
			QuickChatMsg_next = botLeftCorner.transform.Find("QuickChatBox/ChatContext/Label - ChatMsg1").GetComponent<UILabel>();
			QuickChatBtnLabel = botLeftCorner.transform.Find("QuickChatBox/Button - Change/Label").GetComponent<UILabel>();
			// The broadcast layer is optional. When it is found, both system-message boxes and
			// their labels are cached and the boxes are deactivated, so they start hidden.
			Transform broadcastLayer = topMid.transform.parent.parent.Find("Panel - Broadcast layer/BotMid");
			if (broadcastLayer != null)
			{
				BroadcastBox_Top = broadcastLayer.Find("SysMsg_Top").gameObject;
				BroadcastBox_Bot = broadcastLayer.Find("SysMsg_Bot").gameObject;
				BroadMsgTop_clone = BroadcastBox_Top.transform.Find("Context/Label - ChatMsg").GetComponent<UILabel>();
				BroadMsgBot_clone = BroadcastBox_Bot.transform.Find("Context/Label - ChatMsg").GetComponent<UILabel>();
				BroadcastBox_Top.SetActive(value: false);
				BroadcastBox_Bot.SetActive(value: false);
			}
		}
	}
}

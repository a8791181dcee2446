/// <summary>
/// The player's own alliance, or the hint to join one.
/// </summary>
public class AllianceSubMenu : SubMenuBase
{
	public UILabel nameLabel;

	public UILabel membersLabel;

	/// <summary>
	/// Without an alliance the alliances to join (numbered for the join buttons), in one the members
	/// (numbered for the member buttons).
	/// </summary>
	public UILabel allianceListLabel;

	/// <summary>
	/// The name for a search, a new alliance or an edit.
	/// </summary>
	public UIInput allianceNameInput;

	private bool showSearchResult;

	private AllianceListMessage shownList;

	private AllianceUsersUpdate7 shownUsers;

	private long shownAllianceId = -1;

	private string shownAllianceName;

	/// <summary>
	/// The HUD button asks the server for fresh data: the player's alliance, or the alliances to join.
	/// </summary>
	public void OpenedFromHudButton()
	{
		if (!GVar.Instance.loadFromNet)
		{
			return;
		}
		if (GVar.Instance.user.allianceId > 0)
		{
			NetClient.SendGetAllianceData(GVar.Instance.user.allianceId);
			NetClient.SendRequestAllianceUserList(GVar.Instance.user.allianceId);
		}
		else
		{
			showSearchResult = false;
			NetClient.SendRequestAlliancesList();
		}
	}

	// The server's answers come after the menu opened; joining, creating or leaving also shows on the HUD.
	private void Update()
	{
		// The HUD starts its submenus (Init) once the base is loaded.
		if (parentScript == null)
		{
			return;
		}
		User user = GVar.Instance.user;
		// The server has sent the player's alliance data; User gives the join bonus only once.
		if (user.getAllianceJoinBonus)
		{
			user.getAllianceJoinBonus = false;
			user.ReceiveAllianceJoinBonus();
		}
		if (shownAllianceId != user.allianceId || shownAllianceName != user.allianceName)
		{
			if (shownAllianceId >= 0 && shownAllianceId != user.allianceId && targetParent.activeSelf)
			{
				OpenedFromHudButton();
			}
			if (user.allianceId == 0 && GVar.Instance.playerMap.GetCurrentMapMode() == PlayerMap.MapMode.Home)
			{
				parentScript.UpdatePlayerAllianceInfo(string.Empty);
			}
		}
		else if (!targetParent.activeSelf || (shownList == AllianceList() && shownUsers == ServerGUIBridge.allianceUsers))
		{
			return;
		}
		PopulateSubMenu();
	}

	private AllianceListMessage AllianceList()
	{
		return showSearchResult ? ServerGUIBridge.searchAllianceListMessage : ServerGUIBridge.allianceListMessage;
	}

	protected override void PopulateSubMenu()
	{
		bool inAlliance = GVar.Instance.user.allianceId > 0;
		shownAllianceId = GVar.Instance.user.allianceId;
		shownAllianceName = GVar.Instance.user.allianceName;
		nameLabel.text = inAlliance ? GVar.Instance.user.allianceName : TextManager.GetText("HINT_ALLIANCE_NOJOIN");
		membersLabel.text = inAlliance ? GVar.Instance.user.allianceMemberCount.ToString() : string.Empty;
		AllianceListMessage list = shownList = AllianceList();
		AllianceUsersUpdate7 users = shownUsers = ServerGUIBridge.allianceUsers;
		allianceListLabel.text = string.Empty;
		if (!inAlliance && list != null && list.names != null)
		{
			for (int i = 0; i < list.names.Length; i++)
			{
				allianceListLabel.text += (i + 1) + ". " + list.names[i] + "  " + list.playerCounts[i] + "  " + StringHelper.GetSpaceToResourceAmount(list.battleRanks[i]) + "\n";
			}
		}
		if (inAlliance && users != null && users.names != null)
		{
			for (int i = 0; i < users.names.Length; i++)
			{
				allianceListLabel.text += (i + 1) + ". " + users.names[i] + "  " + (AllianceAction.PromotionStatusType)users.statuses[i] + "\n";
			}
		}
	}

	public void SearchAllianceButtonClicked()
	{
		if (GVar.Instance.loadFromNet && allianceNameInput.value.Trim().Length > 0)
		{
			showSearchResult = true;
			NetClient.SearchAlliance(allianceNameInput.value.Trim());
		}
	}

	/// <summary>
	/// The join button of the listed alliance with that number.
	/// </summary>
	public void JoinAllianceButtonClicked(int number)
	{
		if (GVar.Instance.loadFromNet && GVar.Instance.user.allianceId <= 0 && shownList != null && shownList.ids != null && number >= 1 && number <= shownList.ids.Length)
		{
			NetClient.SendRequestJoinAlliance(shownList.ids[number - 1]);
		}
	}

	/// <summary>
	/// An open alliance that takes every battle rank, with the first frame and banner and no description.
	/// </summary>
	public void CreateAllianceButtonClicked()
	{
		if (GVar.Instance.loadFromNet && GVar.Instance.user.allianceId <= 0 && allianceNameInput.value.Trim().Length > 0)
		{
			NetClient.SendRequestCreateAlliance(allianceNameInput.value.Trim(), 0, 0, 1, 1, string.Empty);
			allianceNameInput.value = string.Empty;
		}
	}

	public void LeaveAllianceButtonClicked()
	{
		if (GVar.Instance.loadFromNet && GVar.Instance.user.allianceId > 0)
		{
			NetClient.SendRequestLeaveFromAlliance();
		}
	}

	// The commander and the captains lead: they edit the alliance and promote or demote its members.
	private bool IsLeader()
	{
		AllianceAction.PromotionStatusType rank = (AllianceAction.PromotionStatusType)GVar.Instance.user.allianceStatus;
		return GVar.Instance.loadFromNet && GVar.Instance.user.allianceId > 0
			&& (rank == AllianceAction.PromotionStatusType.COMMANDER || rank == AllianceAction.PromotionStatusType.CAPTAIN);
	}

	/// <summary>
	/// The alliance gets the typed name; the rest stays as the server last sent it.
	/// </summary>
	public void EditAllianceButtonClicked()
	{
		GetAllianceData data = ServerGUIBridge.allianceData;
		if (IsLeader() && data != null && data.allianceId == GVar.Instance.user.allianceId && allianceNameInput.value.Trim().Length > 0)
		{
			NetClient.SendRequestEditAlliance(allianceNameInput.value.Trim(), (byte)data.type, data.minRank, data.flagFrame, data.flagBanner, data.description);
			allianceNameInput.value = string.Empty;
		}
	}

	/// <summary>
	/// The listed member with that number goes one rank up: private, sergeant, lieutenant, captain.
	/// </summary>
	public void PromoteMemberButtonClicked(int number)
	{
		ChangeMemberRank(number, 1);
	}

	public void DemoteMemberButtonClicked(int number)
	{
		ChangeMemberRank(number, -1);
	}

	private static readonly AllianceAction.PromotionStatusType[] memberRanks = {
		AllianceAction.PromotionStatusType.PRIVATE, AllianceAction.PromotionStatusType.SERGEANT,
		AllianceAction.PromotionStatusType.LIUTENANT, AllianceAction.PromotionStatusType.CAPTAIN,
	};

	private void ChangeMemberRank(int number, int step)
	{
		if (!IsLeader() || shownUsers == null || shownUsers.ids == null || number < 1 || number > shownUsers.ids.Length)
		{
			return;
		}
		int now = System.Array.IndexOf(memberRanks, (AllianceAction.PromotionStatusType)shownUsers.statuses[number - 1]);
		int rank = now + step;
		if (now >= 0 && rank >= 0 && rank < memberRanks.Length)
		{
			NetClient.SendAlliancePromotionAction(shownUsers.ids[number - 1], memberRanks[rank]);
			NetClient.SendRequestAllianceUserList(GVar.Instance.user.allianceId);
		}
	}

	public void CloseAlliance()
	{
		CloseTo(InGameGUIController.InGameGUIState.Basic);
	}
}

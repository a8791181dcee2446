/*
 * Shows the player's bag as pages of item slots, with a detail panel for the selected slot and a
 * count dialog for using several items at once. resetItemGroup copies the bag from
 * GVar.Instance.user.BagItem into ItemGroupList in stacks of at most 999. resetPageItems then
 * paints one page of that list into the ItemList slots and picks a selection through
 * setItemSelect, which fills the detail panel. BagUseItemClicked spends one unit or card right
 * away and opens the dialog for other kinds, where the slider drives ItemToUse through
 * UpdateSliderText. UseItem changes the user's bag, and UpdateItemInfo then rebuilds the list
 * before repainting, the same order Init uses.
 */
using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// A slot position has two forms: curSelectIndex is the slot within the shown page, and the list
/// index is curSelectIndex + (curPage - 1) * PageItemCount. With 8 slots per page, slot 2 on page 3
/// is list entry 18. Every method that reads ItemGroupList at the selection recomputes this sum
/// from the current page.
/// </summary>
public class BagSubMenu : SubMenuBase {

	public override void Init ()
	{
		base.Init ();
		// Labels are found by child name, so if a child is renamed in the scene, Find returns null
		// and this line throws.
		targetParent.transform.Find ("TabText").GetComponent<UILabel> ().text = TextManager.GetText ("HUD_BAG");
		btnPrePage.transform.Find("Text").GetComponent<UILabel>().text = TextManager.GetText("BTN_PREPAGE");
		btnNextpage.transform.Find("Text").GetComponent<UILabel>().text = TextManager.GetText("BTN_NEXTPAGE");
		// The page size is the number of slot objects wired into ItemList, so it follows the
		// scene. It must be set before resetPageItems, which divides by it.
		PageItemCount = ItemList.Length;
		// The list is rebuilt before the page is painted because resetPageItems reads
		// ItemGroupList to count pages and fill slots.
		resetItemGroup ();
		resetPageItems ();
		// The menu is painted and then hidden, so its first page is already filled when it is
		// shown.
		targetParent.SetActive (false);
	}

	// PUBLIC VARS

	public UILabel curItemName;
	public UILabel curItemTime0;
	public UILabel curItemTime1;
	public UILabel curItemAmount;
	public UILabel curItemDes;
	public UISprite curItemIcon;
	public UISprite curIconDouble;
	public UIButton btnUseItem;
	public GameObject btnPrePage;
	public GameObject btnNextpage;
	public UILabel PageText;
	/// <summary>
	/// One GameObject per visible slot. Each slot's name must carry its slot number after an
	/// underscore for onItemClick to parse.
	/// </summary>
	public GameObject[] ItemList;
	private int PageItemCount;
	public GameObject dlg_useItem;
	public GameObject warningObj;
	public UILabel WarningText ; 
	public UILabel UseItemText;
	public UILabel ItemNumText;
	public UIButton Item_plus;
	public UIButton Item_reduce;
	public UISlider slider;

	/// <summary>
	/// Stacks built from the user's bag, in bag order, each a BagItem whose amount is at most
	/// ItemGroupMax; pages are cut from this list.
	/// </summary>
	public ArrayList ItemGroupList = new ArrayList ();
	/// <summary>
	/// curPage is 1-based. MaxPage starts at 5, but resetPageItems recomputes it in Init before any
	/// paging button can read it.
	/// </summary>
	private int curPage = 1  ; 
	private int MaxPage = 5  ; 
	/// <summary>
	/// Slot index within the current page, or -1 when nothing is selected; it is never a list
	/// index.
	/// </summary>
	private int curSelectIndex = -1 ; 
	/// <summary>
	/// Largest amount one stack holds; bigger bag entries are split by resetItemGroup.
	/// </summary>
	private readonly int ItemGroupMax=999;

	// PRIVATE VARS
	private int SelectItemAmountMax;
	/// <summary>
	/// Cap on the dialog count, assigned only in initDlg for resource items from how much the user
	/// can still collect.
	/// </summary>
	private int ItemCanUseMax;
	/// <summary>
	/// Count that UseItem passes to userBagItem; the dialog keeps it in step with the slider, and
	/// the unit and card paths set it to 1.
	/// </summary>
	private int ItemToUse;
	/// <summary>
	/// Info for the stack the dialog was opened on; UpdateSliderText reads its main type, sub type
	/// and Param.
	/// </summary>
	private BagManager.BagItemInfo selectItemInfo;

	// EVENT HANDLERS

	public void Update()
	{
		// Polls the slider while the use dialog is open. The whole count under the slider is
		// compared with ItemToUse first, so the labels and buttons are rebuilt only when a drag
		// reaches a new count. For a stack of 10 with the slider at 0.35, the count is 3, and
		// nothing is redone until the slider reaches 0.4 or drops below 0.3.
		if (dlg_useItem.active)
		{
			int currentItemToUse = (int)(SelectItemAmountMax * slider.value);
			if (currentItemToUse != ItemToUse)
				UpdateSliderText();
		}
	}

	private void BagCloseButtonClicked()
	{
		// Leaving the bag asks the parent controller to switch the HUD back to its basic state.
		parentScript.ChangeStateTo (InGameGUIController.InGameGUIState.Basic,true);
	}

	private void BagPrepageClicked()
	{
		if (curPage < 2)
			return;

		// The selection is dropped before the page changes. resetPageItems, called with its
		// default resetSelect, then picks slot 0 of the new page, or nothing if that page is
		// empty.
		curSelectIndex = -1;
		curPage--;
		resetPageItems ();
		
	}
	
	private void BagNextpageClicked()
	{
		// MaxPage was set by the last resetPageItems, so this bound matches the list as of the
		// last repaint.
		if (curPage >= MaxPage)
			return ;

		curSelectIndex = -1;
		curPage++;
		resetPageItems ();

	}

	private void BagUseItemClicked()
	{
		// With 8 slots per page, slot 3 on page 2 gives list index 11. This assumes a real
		// selection, since setSelectItemInfo shows the use button only for a non-empty stack.
		int index = curSelectIndex+(curPage-1)*PageItemCount;
		var itemtype = ((BagItem)ItemGroupList [index]).type;
		BagManager.BagItemInfo item = BagManager.GetItemInfoByType (itemtype);

		// Units and cards skip the count dialog. Exactly one is spent at once, after a check that
		// the base has room for it.
		if(item.MainType == BagManager.ItemMainType.Unit)
		{
			// With no free unit slot, the item is kept and a red notice is shown instead.
			if (GVar.Instance.playerBase.GetAmountOfEmptySlots () == 0) {
				parentScript.ShowRedNotificationText(LocalizationHelper.GetActionResultText(ActionResult.NoSpaceInUnitSlots), typeof(TrainSubMenu).Name);
				return;
			}

			// ItemToUse must be set here because UseItem reads it, and the dialog that normally
			// sets it is not opened on this path.
			ItemToUse = 1;
			UseItem();
		}
		else if(item.MainType == BagManager.ItemMainType.Card)
		{
			// For card items, SubType holds the card type, so it is cast to compare with what sits
			// in the card slots.
			BattleCardBase.CardType cardType = (BattleCardBase.CardType)item.SubType;
			if (GVar.Instance.playerBase.GetAmountOfEmptyBattleCardSlots () == 0) {
				parentScript.ShowRedNotificationText(LocalizationHelper.GetActionResultText(ActionResult.NoSpaceInCardSlots), typeof(TechCenterSubMenu).Name);
				return;
			}
			// If a card of this type already sits in any card slot, the use is refused, so this
			// path never adds a second card of one type.
			for (int i = 0; i < GVar.Instance.playerBase.cardSlots.Count; ++i) {
				if (GVar.Instance.playerBase.cardSlots[i].cardType == cardType) {
					parentScript.ShowRedNotificationText(TextManager.GetText("ONLY_ONE_CARD_ALLOWED"), typeof(TechCenterSubMenu).Name);
					return;
				}
			}
			
			ItemToUse = 1;
			UseItem();
		}
		else
		{
			// Resource, speed-up and any other items go through the count dialog. initDlg must run
			// before the dialog shows so the slider and limits belong to this stack.
			initDlg();
			dlg_useItem.SetActive(true);
		}
	}
	//点击时调用方法 
	private void onItemClick(GameObject caller) {
		// The slot number is read from the clicked object's name after the first underscore, so a
		// slot named "slot_4" selects slot 4. A name without an underscore, or with a non-numeric
		// part there, makes this throw.
		int index =int.Parse( caller.name.Split('_')[1]);
		setItemSelect (index);
	}
	private void setItemSelect(int index){
		// An index below zero or above PageItemCount means no selection. The detail panel goes
		// blank, the old highlight is cleared and the index is stored as is, which is how -1 gets
		// set.
		if (index < 0 || index>PageItemCount) {
			setSelectItemInfo(BagManager.BagItemType.None, 0);
			if(curSelectIndex != -1)
				ItemList[curSelectIndex].transform.Find("select").gameObject.SetActive(false);
			curSelectIndex = index;
			return;
		}
		// The slot can still be empty on the last page. For 25 stacks with 12 slots per page, slot
		// 4 on page 3 gives list index 28, past the end, so the else branch blanks the panel.
		int realindex = index + (curPage - 1) * PageItemCount;
		if (realindex >= 0 && realindex < ItemGroupList.Count) {
			setSelectItemInfo(((BagItem)ItemGroupList [realindex]).type, ((BagItem)ItemGroupList [realindex]).amount);
			// The previous highlight is turned off before curSelectIndex moves, since afterwards
			// its slot would no longer be known.
			if(curSelectIndex != -1)
				ItemList[curSelectIndex].transform.Find("select").gameObject.SetActive(false);
			curSelectIndex = index;
			ItemList[curSelectIndex].transform.Find("select").gameObject.SetActive(true);
		}
		else {
			// On this branch curSelectIndex and the highlight are left as they were.
			setSelectItemInfo(BagManager.BagItemType.None, 0);
		}
	}
	//重新设置 itemcontrol的物品数量
	private void resetPageItems( bool resetSelect=true) {
		// Counts pages, clamps the page, fills the slots and sets the selection, in that order.
		// The clamp must come after the count because the slot filling reads curPage.
		int count = ItemGroupList.Count;
		// An empty bag still has one page, so the page text reads 1 / 1 and curPage stays 1.
		// Otherwise MaxPage is count / PageItemCount rounded up: 25 stacks with 12 slots give 2
		// plus 1 for the remainder, so 3 pages, while 24 give exactly 2.
		if (count == 0)
			MaxPage = 1;
		else
			MaxPage = count % PageItemCount == 0? count / PageItemCount: count / PageItemCount + 1;
		// A page that is gone, as when its last item was used, gives way to the new last page.
		if (curPage > MaxPage)
			curPage = MaxPage;

		// start is the list index shown in slot 0, and amount is how many slots get items. On page
		// 3 of 25 stacks with 12 slots, start is 24 and amount is 25 - 24 = 1; a full middle page
		// gives 12.
		int start = (curPage - 1) * PageItemCount;
		int amount = 0;
		if (count < start)
			amount = 0;
		else if (count > curPage * PageItemCount)
			amount = PageItemCount;
		else
			amount = count - start;

		for (int i = 0; i < amount; ++i) {
			setItemInfo(ItemList[i].transform, ((BagItem)ItemGroupList[start + i]).type, ((BagItem)ItemGroupList[start + i]).amount);
		}
		// Slots past amount are blanked, so a short last page shows nothing left over from the
		// page shown before.
		for (int i = amount; i < PageItemCount; ++i) {
			setItemInfo(ItemList[i].transform, BagManager.BagItemType.None, 0);
		}

		// Hiding the buttons at the ends matches the bounds checked in BagPrepageClicked and
		// BagNextpageClicked.
		if (MaxPage == 1) {
			btnPrePage.SetActive(false);
			btnNextpage.SetActive(false);
		}
		else
		{
			if(curPage ==1)
			{
				btnPrePage.SetActive(false);
				btnNextpage.SetActive(true);
			}else if (curPage == MaxPage)
			{
				btnPrePage.SetActive(true);
				btnNextpage.SetActive(false);
			}else
			{
				btnPrePage.SetActive(true);
				btnNextpage.SetActive(true);
			}
		}
		
		PageText.text =  string.Empty + curPage + " / " + MaxPage ; 

		// With resetSelect, the first slot is chosen, or nothing when the page is empty. Without
		// it, the old slot number is applied again, and setItemSelect blanks the panel if that
		// slot now lies past the end of the list.
		if (resetSelect) {
			if(amount == 0){
				setItemSelect(-1);
			}else{
				setItemSelect(0);
			}
		} else {
			setItemSelect(curSelectIndex);
		}
	}
	//重新设置 items 
	public static void setItemInfo(Transform Item, BagManager.BagItemType type, int amount) {

		// Paints one slot for an item type and stack size. The icon's atlas, scale and position
		// are reset first because slots are reused across kinds, and the unit and card branches
		// change all three; without the reset, an icon would keep the previous item's look. A null
		// Transform is ignored.
		if(Item==null)return;
		
		Item.Find ("Icon").GetComponent<UISprite>().atlas = ControllerHelper.atlasHandler.Atlas_Banners;
		Item.Find ("Icon").transform.localScale = Vector3.one;
		Item.Find ("Icon").transform.localPosition = Vector3.zero;
		// An empty slot hides every child and disables its UIButtonMessage, if it has one, so
		// clicking it sends no message.
		if (type == BagManager.BagItemType.None) {
			Item.Find("bg").GetComponent<UISprite>().spriteName = "BagItem_bg_black";
			Item.Find("Icon").gameObject.SetActive(false);
			Item.Find("timenum").gameObject.SetActive(false);
			Item.Find("timeText").gameObject.SetActive(false);
			Item.Find("amount").gameObject.SetActive(false);
			Item.Find("bot").gameObject.SetActive(false);
			Item.Find("Icon-double").gameObject.SetActive(false);
			Item.Find("select").gameObject.SetActive(false);
			if(Item.GetComponent<UIButtonMessage>() != null)
				Item.GetComponent<UIButtonMessage>().enabled = false;
		}
		else {
			BagManager.BagItemInfo info = BagManager.GetItemInfoByType(type);
			Item.Find("Icon").gameObject.SetActive(true);
			Item.Find("timenum").gameObject.SetActive(true);
			Item.Find("timeText").gameObject.SetActive(true);
			Item.Find("amount").gameObject.SetActive(true);
			Item.Find("bot").gameObject.SetActive(true);
			// The double badge and selection highlight start hidden; the speed-up branch turns the
			// badge on, and setItemSelect handles the highlight.
			Item.Find("Icon-double").gameObject.SetActive(false);
			Item.Find("select").gameObject.SetActive(false);
			// The background color tier comes from GetBgIconName. Types it does not list get the
			// same black background as an empty slot.
			Item.Find("bg").GetComponent<UISprite>().spriteName = BagSubMenu.GetBgIconName(type);
			if(Item.GetComponent<UIButtonMessage>() != null)
				Item.GetComponent<UIButtonMessage>().enabled = true;
			// Resources show an amount rather than a duration, so timeText is hidden and timenum
			// carries the amount.
			if(info.MainType == BagManager.ItemMainType.Resource){
				GameResource.ResourceType t = (GameResource.ResourceType)info.SubType;
				Item.Find("timeText").gameObject.SetActive(false);
				if(t == GameResource.ResourceType.Coins){
					Item.Find("Icon").GetComponent<UISprite>().spriteName = "HD_hud_coins_icon";
					Item.Find("Icon").GetComponent<UISprite>().SetDimensions(60,62);
				}
				else if(t == GameResource.ResourceType.Supplies){
					Item.Find("Icon").GetComponent<UISprite>().spriteName = "HD_hud2_steel_icon";
					Item.Find("Icon").GetComponent<UISprite>().SetDimensions(60,62);
				}
				// Param is shortened with w for ten thousands and k for thousands. 20000 shows 2w
				// and 5000 shows 5k, while exactly 10000 shows 10k because the first test is
				// strictly greater.
				if(info.Param > 10000)
					Item.Find("timenum").GetComponent<UILabel>().text = string.Empty + info.Param / 10000 + "w";
				else if(info.Param > 1000)
					Item.Find("timenum").GetComponent<UILabel>().text = string.Empty + info.Param / 1000 + "k";
				else
					Item.Find("timenum").GetComponent<UILabel>().text = string.Empty + info.Param;
			}
			else  if(info.MainType == BagManager.ItemMainType.SpeedUp){
				// For speed-ups, SubType is read as a GVar.SpeedUp; the gold and steel boosts also
				// show the double badge.
				GVar.SpeedUp t = (GVar.SpeedUp)info.SubType;
				if(t == GVar.SpeedUp.BuildSpeed) {
					Item.Find("Icon").GetComponent<UISprite>().spriteName = "HD_battletime_icon_medium";
					Item.Find("Icon").GetComponent<UISprite>().SetDimensions(50,61);
				} else if (t == GVar.SpeedUp.GoldSpeed){			
					Item.Find("Icon-double").gameObject.SetActive(true);
					Item.Find("Icon").GetComponent<UISprite>().spriteName = "BagItem_oilwell";
					Item.Find("Icon").GetComponent<UISprite>().SetDimensions(90,74);
				} else if (t == GVar.SpeedUp.SteelSpeed){
					Item.Find("Icon-double").gameObject.SetActive(true);
					Item.Find("Icon").GetComponent<UISprite>().spriteName = "BagItem_steelfactory";
					Item.Find("Icon").GetComponent<UISprite>().SetDimensions(90,74);
				}

				// Only the largest nonzero unit is shown, so 1 day and 6 hours shows 1 with the
				// day abbreviation. When days, hours and minutes are all zero, timenum shows 0 and
				// timeText keeps its earlier text.
				int timevalue = 0;
				if(info.time.Days > 0)
				{
					timevalue = info.time.Days;
					Item.Find("timeText").GetComponent<UILabel>().text = TextManager.GetText("DAY_ABBREVIATION");
					Item.Find("timeText").localPosition = new Vector3(-25,35,0);
				}
					
				else if(info.time.Hours > 0)
				{
					timevalue = info.time.Hours;
					Item.Find("timeText").GetComponent<UILabel>().text = TextManager.GetText("HOUR_ABBREVIATION");
				}
					
				else if(info.time.Minutes > 0)
				{
					timevalue = info.time.Minutes;
					Item.Find("timeText").GetComponent<UILabel>().text = TextManager.GetText("MINUTE_ABBREVIATION");
				}
				Item.Find("timenum").GetComponent<UILabel>().text = string.Empty + timevalue;
				// Two-digit values move the unit label right so it clears the number: 30 minutes
				// puts it at x -10, and 5 minutes at x -25.
				if (timevalue > 9) {
					Item.Find("timeText").localPosition = new Vector3(-10, 35, 0);
				} else {
					Item.Find("timeText").localPosition = new Vector3(-25, 35, 0);
				}
			}
			else  if(info.MainType == BagManager.ItemMainType.Unit){
				// Unit icons come from the unit atlas at full art size, then each type is shrunk
				// with localScale and shifted with localPosition to fit the slot. A unit type with
				// no branch here keeps the reset scale and position.
				Item.Find("Icon").GetComponent<UISprite>().atlas = ControllerHelper.atlasHandler.Atlas_Unit;
				UnitBase.UnitType t = (UnitBase.UnitType)info.SubType;
				Item.Find("timenum").gameObject.SetActive(false);
				Item.Find("timeText").gameObject.SetActive(false);
				if(t == UnitBase.UnitType.Rifleman){
					Item.Find("Icon").GetComponent<UISprite>().spriteName = SpriteNameHelper.GetBigIconNameWithUnitType(t);
					Item.Find("Icon").GetComponent<UISprite>().SetDimensions(562,558);
					Item.Find("Icon").transform.localScale = new Vector3(0.18f, 0.18f, 1f);
					Item.Find("Icon").transform.localPosition = new Vector3(10f, -5f, 0f);
				}
				else if (t == UnitBase.UnitType.Grenadier){
					Item.Find("Icon").GetComponent<UISprite>().spriteName = SpriteNameHelper.GetBigIconNameWithUnitType(t);
					Item.Find("Icon").GetComponent<UISprite>().SetDimensions(562,558);
					Item.Find("Icon").transform.localScale = new Vector3(0.18f, 0.18f, 1f);
					Item.Find("Icon").transform.localPosition = new Vector3(10f, 0f, 0f);
				}
				else if (t == UnitBase.UnitType.MissileTrooper){
					Item.Find("Icon").GetComponent<UISprite>().spriteName = SpriteNameHelper.GetBigIconNameWithUnitType(t);
					Item.Find("Icon").GetComponent<UISprite>().SetDimensions(630,558);
					Item.Find("Icon").transform.localScale = new Vector3(0.16f, 0.16f, 1f);
					Item.Find("Icon").transform.localPosition = new Vector3(5f, 0f, 0f);
				}
				else if (t == UnitBase.UnitType.Paratrooper){
					Item.Find("Icon").GetComponent<UISprite>().spriteName = SpriteNameHelper.GetBigIconNameWithUnitType(t);
					Item.Find("Icon").GetComponent<UISprite>().SetDimensions(562,558);
					Item.Find("Icon").transform.localScale = new Vector3(0.18f, 0.18f, 1f);
					Item.Find("Icon").transform.localPosition = new Vector3(10f, -5f, 0f);
				}
				else if (t == UnitBase.UnitType.LightArmouredCar){
					Item.Find("Icon").GetComponent<UISprite>().spriteName = SpriteNameHelper.GetBigIconNameWithUnitType(t);
					Item.Find("Icon").GetComponent<UISprite>().SetDimensions(562,558);
					Item.Find("Icon").transform.localScale = new Vector3(0.18f, 0.18f, 1f);
					Item.Find("Icon").transform.localPosition = new Vector3(10f, -5f, 0f);
				}
				else if (t == UnitBase.UnitType.ArmouredFightingVehicle){
					Item.Find("Icon").GetComponent<UISprite>().spriteName = SpriteNameHelper.GetBigIconNameWithUnitType(t);
					Item.Find("Icon").GetComponent<UISprite>().SetDimensions(630,558);
					Item.Find("Icon").transform.localScale = new Vector3(0.18f, 0.18f, 1f);
					Item.Find("Icon").transform.localPosition = new Vector3(10f, -5f, 0f);
				}
				else if (t == UnitBase.UnitType.BombRobot){
					Item.Find("Icon").GetComponent<UISprite>().spriteName = SpriteNameHelper.GetBigIconNameWithUnitType(t);
					Item.Find("Icon").GetComponent<UISprite>().SetDimensions(630,558);
					Item.Find("Icon").transform.localScale = new Vector3(0.18f, 0.18f, 1f);
					Item.Find("Icon").transform.localPosition = new Vector3(10f, -5f, 0f);
				}
				else if (t == UnitBase.UnitType.MissileTank){
					Item.Find("Icon").GetComponent<UISprite>().spriteName = SpriteNameHelper.GetBigIconNameWithUnitType(t);
					Item.Find("Icon").GetComponent<UISprite>().SetDimensions(562,558);
					Item.Find("Icon").transform.localScale = new Vector3(0.18f, 0.18f, 1f);
					Item.Find("Icon").transform.localPosition = new Vector3(10f, -5f, 0f);
				}
				else if (t == UnitBase.UnitType.AttackHelicopter){
					Item.Find("Icon").GetComponent<UISprite>().spriteName = SpriteNameHelper.GetBigIconNameWithUnitType(t);
					Item.Find("Icon").GetComponent<UISprite>().SetDimensions(630,558);
					Item.Find("Icon").transform.localScale = new Vector3(0.18f, 0.18f, 1f);
					Item.Find("Icon").transform.localPosition = new Vector3(10f, -5f, 0f);
				}
				else if (t == UnitBase.UnitType.Drone){
					Item.Find("Icon").GetComponent<UISprite>().spriteName = SpriteNameHelper.GetBigIconNameWithUnitType(t);
					Item.Find("Icon").GetComponent<UISprite>().SetDimensions(562,558);
					Item.Find("Icon").transform.localScale = new Vector3(0.18f, 0.18f, 1f);
					Item.Find("Icon").transform.localPosition = new Vector3(12f, -10f, 0f);
				}
				else if (t == UnitBase.UnitType.Gunship){
					Item.Find("Icon").GetComponent<UISprite>().spriteName = SpriteNameHelper.GetBigIconNameWithUnitType(t);
					Item.Find("Icon").GetComponent<UISprite>().SetDimensions(556,558);
					Item.Find("Icon").transform.localScale = new Vector3(0.16f, 0.16f, 1f);
					Item.Find("Icon").transform.localPosition = new Vector3(0f, 0f, 0f);
				}
				else if (t == UnitBase.UnitType.Jetpack){
					Item.Find("Icon").GetComponent<UISprite>().spriteName = SpriteNameHelper.GetBigIconNameWithUnitType(t);
					Item.Find("Icon").GetComponent<UISprite>().SetDimensions(630,558);
					Item.Find("Icon").transform.localScale = new Vector3(0.18f, 0.18f, 1f);
					Item.Find("Icon").transform.localPosition = new Vector3(10f, -5f, 0f);
				}
				else if (t == UnitBase.UnitType.Hovercraft){
					Item.Find("Icon").GetComponent<UISprite>().spriteName = SpriteNameHelper.GetBigIconNameWithUnitType(t);
					Item.Find("Icon").GetComponent<UISprite>().SetDimensions(586,382);
					Item.Find("Icon").transform.localScale = new Vector3(0.21f, 0.21f, 1f);
					Item.Find("Icon").transform.localPosition = new Vector3(10f, -5f, 0f);
				}
			}
			else if(info.MainType == BagManager.ItemMainType.Card){
				// Cards use the card atlas the same way, each card type with its own size, scale
				// and offset.
				Item.Find("Icon").GetComponent<UISprite>().atlas = ControllerHelper.atlasHandler.Atlas_Card;
				BattleCardBase.CardType t = (BattleCardBase.CardType)info.SubType;
				Item.Find("timenum").gameObject.SetActive(false);
				Item.Find("timeText").gameObject.SetActive(false);
				if(t == BattleCardBase.CardType.ArtilleryStrike){
					Item.Find("Icon").GetComponent<UISprite>().spriteName = SpriteNameHelper.GetBigIconNameWithBattleCardType(t);
					Item.Find("Icon").GetComponent<UISprite>().SetDimensions(630,558);
					Item.Find("Icon").transform.localScale = new Vector3(0.127f,0.127f,1);
					Item.Find("Icon").transform.localPosition = new Vector3(1,5,0);
				}
				else if (t == BattleCardBase.CardType.Assault){
					Item.Find("Icon").GetComponent<UISprite>().spriteName = SpriteNameHelper.GetBigIconNameWithBattleCardType(t);
					Item.Find("Icon").GetComponent<UISprite>().SetDimensions(372,376);
					Item.Find("Icon").transform.localScale = new Vector3(0.2f,0.2f,1);
					Item.Find("Icon").transform.localPosition = new Vector3(1,5,0);
				}
				else if (t == BattleCardBase.CardType.Medic){
					Item.Find("Icon").GetComponent<UISprite>().spriteName = SpriteNameHelper.GetBigIconNameWithBattleCardType(t);
					Item.Find("Icon").GetComponent<UISprite>().SetDimensions(352,376);
					Item.Find("Icon").transform.localScale = new Vector3(0.22f,0.2f,1);
					Item.Find("Icon").transform.localPosition = new Vector3(1,5,0);
				}
				else if (t == BattleCardBase.CardType.Speed){
					Item.Find("Icon").GetComponent<UISprite>().spriteName = SpriteNameHelper.GetBigIconNameWithBattleCardType(t);
					Item.Find("Icon").GetComponent<UISprite>().SetDimensions(352,376);
					Item.Find("Icon").transform.localScale = new Vector3(0.25f,0.25f,1);
					Item.Find("Icon").transform.localPosition = new Vector3(1,5,0);
				}
				else if (t == BattleCardBase.CardType.EMP){
					Item.Find("Icon").GetComponent<UISprite>().spriteName = SpriteNameHelper.GetBigIconNameWithBattleCardType(t);
					Item.Find("Icon").GetComponent<UISprite>().SetDimensions(352,376);
					Item.Find("Icon").transform.localScale = new Vector3(0.21f,0.21f,1);
					Item.Find("Icon").transform.localPosition = new Vector3(1,5,0);
				}
				else if (t == BattleCardBase.CardType.Armour){
					Item.Find("Icon").GetComponent<UISprite>().spriteName = SpriteNameHelper.GetBigIconNameWithBattleCardType(t);
					Item.Find("Icon").GetComponent<UISprite>().SetDimensions(352,376);
					Item.Find("Icon").transform.localScale = new Vector3(0.25f,0.25f,1);
					Item.Find("Icon").transform.localPosition = new Vector3(1,5,0);
				}
				else if (t == BattleCardBase.CardType.Nuke){
					Item.Find("Icon").GetComponent<UISprite>().spriteName = SpriteNameHelper.GetBigIconNameWithBattleCardType(t);
					Item.Find("Icon").GetComponent<UISprite>().SetDimensions(352,376);
					Item.Find("Icon").transform.localScale = new Vector3(0.25f,0.25f,1);
					Item.Find("Icon").transform.localPosition = new Vector3(1,5,0);
				}
			}
			// Every non-empty slot shows its stack size after an x, so a full stack shows x999.
			Item.Find("amount").GetComponent<UILabel>().text = "x" + amount;
		}
	}
	/// <summary>
	/// Fills the detail panel for the selected stack, using its own sprites and offsets, larger
	/// than the slot's. The icon is reset first, as in setItemInfo. This method is also where
	/// btnUseItem gets shown, so it decides which items can be used from the bag.
	/// </summary>
	private void setSelectItemInfo(BagManager.BagItemType type, int amount) {
		
		curItemIcon.atlas = ControllerHelper.atlasHandler.Atlas_Banners;
		curItemIcon.transform.localScale = Vector3.one;
		curItemIcon.transform.localPosition = Vector3.zero;
		// With no selection, the panel shows a placeholder bag icon and a fixed text, and the use
		// button stays hidden.
		if (type == BagManager.BagItemType.None) { 
			curItemName.gameObject.SetActive(false);
			curItemTime0.gameObject.SetActive(false);
			curItemTime1.gameObject.SetActive(false);
			curItemAmount.gameObject.SetActive(false);
			curIconDouble.gameObject.SetActive(false);
			btnUseItem.gameObject.SetActive(false);
			curItemIcon.spriteName = "Icon_bag";
			curItemIcon.SetDimensions(148,200);
			curItemDes.text = TextManager.GetText("BAGITEM_DES_NONE");
		}
		else {
			BagManager.BagItemInfo info = BagManager.GetItemInfoByType(type);
			curItemName.gameObject.SetActive(true);
			curItemTime0.gameObject.SetActive(true);
			curItemTime1.gameObject.SetActive(true);
			curItemAmount.gameObject.SetActive(true);
			curIconDouble.gameObject.SetActive(false);
			// The use button starts hidden, and only the resource, unit and card branches show it,
			// so speed-up items get no use button here.
			btnUseItem.gameObject.SetActive(false);
			curItemName.text = BagSubMenu.GetItemName(info);
			curItemDes.text = GetItemDes(info);
			// The count shown is the selected stack's amount, not the total of that type across
			// all stacks.
			curItemAmount.text = TextManager.GetText("BAGITEM_HAVE") + amount;
			
			if(info.MainType == BagManager.ItemMainType.Resource){
				GameResource.ResourceType t = (GameResource.ResourceType)info.SubType;
				curItemTime1.gameObject.SetActive(false);
				btnUseItem.gameObject.SetActive(true);
				if(t == GameResource.ResourceType.Coins){
					curItemIcon.spriteName = "HD_shop_image_gold01";
					curItemIcon.SetDimensions(240,220);
				}
				else if(t == GameResource.ResourceType.Supplies){
					curItemIcon.spriteName = "HD_shop_image_steel01";
					curItemIcon.SetDimensions(280,160);
				}
				// Same shortening as in setItemInfo, so 50000 shows 5w.
				if(info.Param > 10000)
					curItemTime0.text = string.Empty + info.Param / 10000 + "w";
				else if(info.Param > 1000)
					curItemTime0.text = string.Empty + info.Param / 1000 + "k";
				else
					curItemTime0.text = string.Empty + info.Param;
			}
			else  if(info.MainType == BagManager.ItemMainType.SpeedUp){
				GVar.SpeedUp t = (GVar.SpeedUp)info.SubType;
				if(t == GVar.SpeedUp.BuildSpeed) {
					curItemIcon.spriteName = "BagItem_Clock";
					curItemIcon.SetDimensions(126,146);
				} else if (t == GVar.SpeedUp.GoldSpeed){			
					curIconDouble.gameObject.SetActive(true);
					curItemIcon.spriteName = "BagItem_oilwell";
					curItemIcon.SetDimensions(190,147);
				} else if (t == GVar.SpeedUp.SteelSpeed){
					curIconDouble.gameObject.SetActive(true);
					curItemIcon.spriteName = "BagItem_steelfactory";
					curItemIcon.SetDimensions(175,147);
				}

				// Same largest-unit rule as the slot, with the unit label at x -45 for two digits
				// and -60 for one.
				int timevalue = 0;
				if(info.time.Days > 0)
				{
					timevalue = info.time.Days;
					curItemTime1.text = TextManager.GetText("DAY_ABBREVIATION");
				}
					
				else if(info.time.Hours > 0)
				{
					timevalue = info.time.Hours;
					curItemTime1.text = TextManager.GetText("HOUR_ABBREVIATION");
				}
					
				else if(info.time.Minutes > 0)
				{
					timevalue = info.time.Minutes;
					curItemTime1.text = TextManager.GetText("MINUTE_ABBREVIATION");
				}
				curItemTime0.text = string.Empty + timevalue;
				if (timevalue > 9) {
					curItemTime1.transform.localPosition = new Vector3(-45, 125, 0);
				} else {
					curItemTime1.transform.localPosition = new Vector3(-60, 125, 0);
				}
			}
			else  if(info.MainType == BagManager.ItemMainType.Unit){
				// Per-unit size, scale and offset for the panel are set separately and differ from
				// the values used in setItemInfo.
				curItemIcon.atlas = ControllerHelper.atlasHandler.Atlas_Unit;
				UnitBase.UnitType t = (UnitBase.UnitType)info.SubType;
				curItemTime0.gameObject.SetActive(false);
				curItemTime1.gameObject.SetActive(false);
				btnUseItem.gameObject.SetActive(true);
				if(t == UnitBase.UnitType.Rifleman){
					curItemIcon.spriteName = SpriteNameHelper.GetBigIconNameWithUnitType(t);
					curItemIcon.SetDimensions(562,558);
					curItemIcon.transform.localScale = new Vector3(0.5f,0.5f,1);
					curItemIcon.transform.localPosition = new Vector3(20,10,0);
				}
				else if (t == UnitBase.UnitType.Grenadier){
					curItemIcon.spriteName = SpriteNameHelper.GetBigIconNameWithUnitType(t);
					curItemIcon.SetDimensions(562,558);
					curItemIcon.transform.localScale = new Vector3(0.5f,0.5f,1);
					curItemIcon.transform.localPosition = new Vector3(25,15,0);
				}
				else if (t == UnitBase.UnitType.MissileTrooper){
					curItemIcon.spriteName = SpriteNameHelper.GetBigIconNameWithUnitType(t);
					curItemIcon.SetDimensions(630,558);
					curItemIcon.transform.localScale = new Vector3(0.5f,0.5f,1);
					curItemIcon.transform.localPosition = new Vector3(0,30,0);
				}
				else if (t == UnitBase.UnitType.Paratrooper){
					curItemIcon.spriteName = SpriteNameHelper.GetBigIconNameWithUnitType(t);
					curItemIcon.SetDimensions(558,558);
					curItemIcon.transform.localScale = new Vector3(0.5f,0.5f,1);
					curItemIcon.transform.localPosition = new Vector3(25,15,0);
				}
				else if (t == UnitBase.UnitType.LightArmouredCar){
					curItemIcon.spriteName = SpriteNameHelper.GetBigIconNameWithUnitType(t);
					curItemIcon.SetDimensions(562,558);
					curItemIcon.transform.localScale = new Vector3(0.5f,0.5f,1);
					curItemIcon.transform.localPosition = new Vector3(25,15,0);
				}
				else if (t == UnitBase.UnitType.ArmouredFightingVehicle){
					curItemIcon.spriteName = SpriteNameHelper.GetBigIconNameWithUnitType(t);
					curItemIcon.SetDimensions(630,558);
					curItemIcon.transform.localScale = new Vector3(0.61f,0.61f,1);
					curItemIcon.transform.localPosition = new Vector3(20,25,0);
				}
				else if (t == UnitBase.UnitType.BombRobot){
					curItemIcon.spriteName = SpriteNameHelper.GetBigIconNameWithUnitType(t);
					curItemIcon.SetDimensions(630,558);
					curItemIcon.transform.localScale = new Vector3(0.64f,0.64f,1);
					curItemIcon.transform.localPosition = new Vector3(38,23,0);
				}
				else if (t == UnitBase.UnitType.MissileTank){
					curItemIcon.spriteName = SpriteNameHelper.GetBigIconNameWithUnitType(t);
					curItemIcon.SetDimensions(562,558);
					curItemIcon.transform.localScale = new Vector3(0.5f,0.5f,1);
					curItemIcon.transform.localPosition = new Vector3(10,-5,0);
				}
				else if (t == UnitBase.UnitType.AttackHelicopter){
					curItemIcon.spriteName = SpriteNameHelper.GetBigIconNameWithUnitType(t);
					curItemIcon.SetDimensions(630,558);
					curItemIcon.transform.localScale = new Vector3(0.58f,0.58f,1);
					curItemIcon.transform.localPosition = new Vector3(27,15,0);
				}
				else if (t == UnitBase.UnitType.Drone){
					curItemIcon.spriteName = SpriteNameHelper.GetBigIconNameWithUnitType(t);
					curItemIcon.SetDimensions(562,558);
					curItemIcon.transform.localScale = new Vector3(0.5f,0.5f,1);
					curItemIcon.transform.localPosition = new Vector3(30,0,0);
				}
				else if (t == UnitBase.UnitType.Gunship){
					curItemIcon.spriteName = SpriteNameHelper.GetBigIconNameWithUnitType(t);
					curItemIcon.SetDimensions(562,558);
					curItemIcon.transform.localScale = new Vector3(0.5f,0.5f,1);
					curItemIcon.transform.localPosition = new Vector3(10,20,0);
				}
				else if (t == UnitBase.UnitType.Jetpack){
					curItemIcon.spriteName = SpriteNameHelper.GetBigIconNameWithUnitType(t);
					curItemIcon.SetDimensions(630,558);
					curItemIcon.transform.localScale = new Vector3(0.59f,0.59f,1);
					curItemIcon.transform.localPosition = new Vector3(10,-5,0);
				}
				else if (t == UnitBase.UnitType.Hovercraft){
					curItemIcon.spriteName = SpriteNameHelper.GetBigIconNameWithUnitType(t);
					curItemIcon.SetDimensions(586,382);
					curItemIcon.transform.localScale = new Vector3(0.7f,0.7f,1);
					curItemIcon.transform.localPosition = new Vector3(30,10,0);
				}
			}
			else if(info.MainType == BagManager.ItemMainType.Card){
				// In the panel, every card type gets the same size, scale and offset; only the
				// sprite differs.
				curItemIcon.atlas = ControllerHelper.atlasHandler.Atlas_Card;
				BattleCardBase.CardType t = (BattleCardBase.CardType)info.SubType;
				curItemTime0.gameObject.SetActive(false);
				curItemTime1.gameObject.SetActive(false);
				btnUseItem.gameObject.SetActive(true);
				if(t == BattleCardBase.CardType.ArtilleryStrike){
					curItemIcon.spriteName = SpriteNameHelper.GetBigIconNameWithBattleCardType(t);
					curItemIcon.SetDimensions(352,376);
					curItemIcon.transform.localScale = new Vector3(0.67f,0.67f,1);
					curItemIcon.transform.localPosition = new Vector3(3,42,0);
				}
				else if (t == BattleCardBase.CardType.Assault){
					curItemIcon.spriteName = SpriteNameHelper.GetBigIconNameWithBattleCardType(t);
					curItemIcon.SetDimensions(352,376);
					curItemIcon.transform.localScale = new Vector3(0.67f,0.67f,1);
					curItemIcon.transform.localPosition = new Vector3(3,42,0);
				}
				else if (t == BattleCardBase.CardType.Medic){
					curItemIcon.spriteName = SpriteNameHelper.GetBigIconNameWithBattleCardType(t);
					curItemIcon.SetDimensions(352,376);
					curItemIcon.transform.localScale = new Vector3(0.67f,0.67f,1);
					curItemIcon.transform.localPosition = new Vector3(3,42,0);
				}
				else if (t == BattleCardBase.CardType.Speed){
					curItemIcon.spriteName = SpriteNameHelper.GetBigIconNameWithBattleCardType(t);
					curItemIcon.SetDimensions(352,376);
					curItemIcon.transform.localScale = new Vector3(0.67f,0.67f,1);
					curItemIcon.transform.localPosition = new Vector3(3,42,0);
				}
				else if (t == BattleCardBase.CardType.EMP){
					curItemIcon.spriteName = SpriteNameHelper.GetBigIconNameWithBattleCardType(t);
					curItemIcon.SetDimensions(352,376);
					curItemIcon.transform.localScale = new Vector3(0.67f,0.67f,1);
					curItemIcon.transform.localPosition = new Vector3(3,42,0);
				}
				else if (t == BattleCardBase.CardType.Armour){
					curItemIcon.spriteName = SpriteNameHelper.GetBigIconNameWithBattleCardType(t);
					curItemIcon.SetDimensions(352,376);
					curItemIcon.transform.localScale = new Vector3(0.67f,0.67f,1);
					curItemIcon.transform.localPosition = new Vector3(3,42,0);
				}
				else if (t == BattleCardBase.CardType.Nuke){
					curItemIcon.spriteName = SpriteNameHelper.GetBigIconNameWithBattleCardType(t);
					curItemIcon.SetDimensions(352,376);
					curItemIcon.transform.localScale = new Vector3(0.67f,0.67f,1);
					curItemIcon.transform.localPosition = new Vector3(3,42,0);
				}
			}
		}

	}

	

	public void resetItemGroup() {
		// Rebuilds the stack list from the user's bag. Entries of type None are skipped; others
		// are cut into full stacks of ItemGroupMax with the remainder last, so 2100 items give
		// 999, 999 and 102. An amount of 999 or less, 0 included, gives one stack of that amount.
		ItemGroupList.Clear ();
		int listsize = GVar.Instance.user.BagItem.Count;
		for (int i = 0; i < listsize; ++i) {
			BagItem item = GVar.Instance.user.BagItem [i];
			if (item.type != BagManager.BagItemType.None) {
				int n = item.amount;
				while (n > ItemGroupMax) {
					ItemGroupList.Add (new BagItem (item.type, ItemGroupMax));
					n -= ItemGroupMax;
				}
				ItemGroupList.Add (new BagItem (item.type, n));

			}
		}
	}

	/// <summary>
	/// Builds the display name from the item info. Resources are matched on raw SubType values 1
	/// and 2 and formatted with Param; speed-ups are formatted with GetTimeString; units and cards
	/// use their localized type names. Any other main or sub type yields an empty string.
	/// </summary>
	public static string GetItemName(BagManager.BagItemInfo iteminfo) {
		if(iteminfo.MainType == BagManager.ItemMainType.Resource)
		{
			if(iteminfo.SubType == 1 )
			{
				return string.Format(TextManager.GetText("BAGITEM_NAME_Coin"),iteminfo.Param);
			}else if(iteminfo.SubType==2)
			{
				return string.Format(TextManager.GetText("BAGITEM_NAME_Supplies"),iteminfo.Param);
			}
		}
		else if(iteminfo.MainType == BagManager.ItemMainType.SpeedUp)
		{
			GVar.SpeedUp t = (GVar.SpeedUp)iteminfo.SubType;
			if(t == GVar.SpeedUp.BuildSpeed)
			{
				return string.Format(TextManager.GetText("BAGITEM_NAME_BuildSpeed"),GetTimeString(iteminfo.time));
			}else if( t == GVar.SpeedUp.GoldSpeed)
			{
				return string.Format(TextManager.GetText("BAGITEM_NAME_GoldSpeed"),GetTimeString(iteminfo.time));
			}else if (t == GVar.SpeedUp.SteelSpeed)
			{
				return string.Format(TextManager.GetText("BAGITEM_NAME_SteelSpeed"),GetTimeString(iteminfo.time));
			}
		}
		else if(iteminfo.MainType == BagManager.ItemMainType.Unit){
			UnitBase.UnitType t = (UnitBase.UnitType)iteminfo.SubType;
			return LocalizationHelper.GetLocalizedUnitType(t);
		}
		else if(iteminfo.MainType == BagManager.ItemMainType.Card){
			BattleCardBase.CardType t = (BattleCardBase.CardType)iteminfo.SubType;
			return LocalizationHelper.GetLocalizedCardString(t);
		}
		return string.Empty;
	}
	
	/// <summary>
	/// Branches like GetItemName but returns description texts; unit and card descriptions put the
	/// localized name into a shared format. Unmatched types yield an empty string.
	/// </summary>
	public string GetItemDes(BagManager.BagItemInfo iteminfo) {
		if(iteminfo.MainType == BagManager.ItemMainType.Resource)
		{
			if(iteminfo.SubType == 1 )
			{
				return string.Format(TextManager.GetText("BAGITEM_DES_Coin"),iteminfo.Param);
			}else if(iteminfo.SubType==2)
			{
				return string.Format(TextManager.GetText("BAGITEM_DES_Supplies"),iteminfo.Param);
			}
		}
		else if(iteminfo.MainType == BagManager.ItemMainType.SpeedUp)
		{
			GVar.SpeedUp t = (GVar.SpeedUp)iteminfo.SubType;
			if(t == GVar.SpeedUp.BuildSpeed)
			{
				return string.Format(TextManager.GetText("BAGITEM_DES_BuildSpeed"),GetTimeString(iteminfo.time));
			}else if( t == GVar.SpeedUp.GoldSpeed)
			{
				return string.Format(TextManager.GetText("BAGITEM_DES_GoldSpeed"),GetTimeString(iteminfo.time));
			}else if (t == GVar.SpeedUp.SteelSpeed)
			{
				return string.Format(TextManager.GetText("BAGITEM_DES_SteelSpeed"),GetTimeString(iteminfo.time));
			}
		}
		else if(iteminfo.MainType == BagManager.ItemMainType.Unit){
			UnitBase.UnitType t = (UnitBase.UnitType)iteminfo.SubType;
			return string.Format(TextManager.GetText("BAGITEM_DES_UNIT"),LocalizationHelper.GetLocalizedUnitType(t));
		}
		else if(iteminfo.MainType == BagManager.ItemMainType.Card){
			BattleCardBase.CardType t = (BattleCardBase.CardType)iteminfo.SubType;
			return string.Format(TextManager.GetText("BAGITEM_DES_UNIT_MYK"),LocalizationHelper.GetLocalizedCardString(t));
		}
		return string.Empty;
	}

	/// <summary>
	/// Returns only the largest nonzero unit with its abbreviation and drops the rest. 90 minutes
	/// becomes 1 hour, and a duration under one minute gives an empty string.
	/// </summary>
	public static string GetTimeString(System.TimeSpan time){
		if(time.Days > 0)
		{
			return time.Days + TextManager.GetText("DAY_ABBREVIATION");
		}else if(time.Hours > 0)
		{
			return time.Hours + TextManager.GetText("HOUR_ABBREVIATION");
		}else if(time.Minutes > 0)
		{
			return time.Minutes + TextManager.GetText("MINUTE_ABBREVIATION");
		}else
		{
			return string.Empty;
		}
	}

	/// <summary>
	/// Maps item types to background sprite names by tier. Types not listed, BagItemType.None
	/// included, fall through to black.
	/// </summary>
	public static string GetBgIconName(BagManager.BagItemType type){
		switch (type) {
		case BagManager.BagItemType.BuildSpeed_5m:
		case BagManager.BagItemType.SupplieSpeed_1h_2:
		case BagManager.BagItemType.CoinsSpeed_1h_2:
		case BagManager.BagItemType.Res_Supplies_2k:
		case BagManager.BagItemType.Res_Supplies_5k:
		case BagManager.BagItemType.Res_Coins_2k:
		case BagManager.BagItemType.Res_Coins_5k:
		case BagManager.BagItemType.Unit_Rifleman:
			return "BagItem_bg_gray";
		case BagManager.BagItemType.BuildSpeed_30m:
		case BagManager.BagItemType.SupplieSpeed_2h_2:
		case BagManager.BagItemType.CoinsSpeed_2h_2:
		case BagManager.BagItemType.Res_Supplies_10k:
		case BagManager.BagItemType.Res_Supplies_20k:
		case BagManager.BagItemType.Res_Supplies_50k:
		case BagManager.BagItemType.Res_Coins_10k:
		case BagManager.BagItemType.Res_Coins_20k:
		case BagManager.BagItemType.Res_Coins_50k:
		case BagManager.BagItemType.Unit_Grenadier:
		case BagManager.BagItemType.Unit_LightArmouredCar:
			return "BagItem_bg_green";
		case BagManager.BagItemType.BuildSpeed_1h:
		case BagManager.BagItemType.SupplieSpeed_6h_2:
		case BagManager.BagItemType.CoinsSpeed_6h_2:
		case BagManager.BagItemType.Res_Supplies_100k:
		case BagManager.BagItemType.Res_Supplies_150k:
		case BagManager.BagItemType.Res_Supplies_200k:
		case BagManager.BagItemType.Res_Coins_100k:
		case BagManager.BagItemType.Res_Coins_150k:
		case BagManager.BagItemType.Res_Coins_200k:
		case BagManager.BagItemType.Unit_Paratrooper:
		case BagManager.BagItemType.Unit_ArmouredFightingVehicle:
		case BagManager.BagItemType.Unit_AttackHelicopter:
			return "BagItem_bg_blue";
		case BagManager.BagItemType.BuildSpeed_1d:
		case BagManager.BagItemType.SupplieSpeed_1d_2:
		case BagManager.BagItemType.CoinsSpeed_1d_2:
		case BagManager.BagItemType.Unit_MissileTank:
		case BagManager.BagItemType.Unit_MissileTrooper:
		case BagManager.BagItemType.Unit_BombRobot:
		case BagManager.BagItemType.Unit_Drone:
		case BagManager.BagItemType.Unit_Gunship:
		case BagManager.BagItemType.Unit_Jetpack:
		case BagManager.BagItemType.Unit_Hovercraft:
		case BagManager.BagItemType.Card_ArtilleryStrike:
		case BagManager.BagItemType.Card_Assault:
		case BagManager.BagItemType.Card_Medic:
		case BagManager.BagItemType.Card_Speed:
		case BagManager.BagItemType.Card_EMP:
		case BagManager.BagItemType.Card_Armour:
		case BagManager.BagItemType.Card_Nuke:
			return "BagItem_bg_megenta";
		
		default:break;
		}
		return "BagItem_bg_black";
	}
	/// <summary>
	/// 更新bagitem info
	/// </summary>
	/// <param name="resetSelect">默认值为不强制resetpage</param>
	public void UpdateItemInfo(bool resetSelect=false) {
		// Refreshes everything after the bag changes. With no selection, the page must pick a new
		// one, so resetSelect is forced on. The list is rebuilt before the page is repainted so
		// the page reads the new contents.
		if (curSelectIndex == -1)
			resetSelect = true;

		resetItemGroup ();
		resetPageItems (resetSelect);
				
		// If a slot is still selected, its stack is shown again from the rebuilt list, and the
		// panel blanks when the list no longer reaches that slot.
		if (curSelectIndex >= 0) {
			int realindex = curSelectIndex + (curPage - 1) * PageItemCount;
			if (realindex < ItemGroupList.Count) {
				setSelectItemInfo(((BagItem)ItemGroupList [realindex]).type, ((BagItem)ItemGroupList [realindex]).amount);
			}
			else {
				setSelectItemInfo(BagManager.BagItemType.None, 0);
			}
		}
	}

	public void BackButton()
	{
		// When the use dialog is open, the back button closes it; only when the dialog is closed
		// does it leave the bag.
		if (dlg_useItem.active)
			CloseDlgUseItem();
		else
			BagCloseButtonClicked();
	}

	private void initDlg()
	{
		// The selected stack's amount becomes the slider's full scale, and its info is kept in
		// selectItemInfo for the dialog labels.
		int index = curSelectIndex + (curPage - 1) * PageItemCount;
		SelectItemAmountMax = ((BagItem)ItemGroupList [index]).amount;
		selectItemInfo = BagManager.GetItemInfoByType (((BagItem)ItemGroupList [index]).type);
		
		if(selectItemInfo.MainType == BagManager.ItemMainType.Resource)
		{
			//在使用道具界面要根据 maxResourceLimit对使用数量进行限制;
			GameResource.ResourceType resourceType = (GameResource.ResourceType)selectItemInfo.SubType;
			// The cap is the room left for the resource divided by what one item gives, rounded
			// up. 25000 of room at 10000 per item gives 3, so the last item can exceed the room,
			// and the warning text names that overflow.
			ItemCanUseMax = (int)Math.Ceiling((double)GVar.Instance.user.HowMuchCanStillCollect(resourceType)/selectItemInfo.Param);
			WarningText.text = TextManager.GetText("RESOVERFLOW_" + resourceType.ToString());
		}
		

		// The slider starts full, and UpdateSliderText then pulls it down to any cap, so the
		// dialog opens on the largest allowed count.
		slider.value = 1f;
		UpdateSliderText();
	}

	public void UseItem()
	{
		// A stack of 1 is gone once used, so the selection is reset rather than left on a slot
		// that may now hold another stack or nothing.
		int index = curSelectIndex + (curPage - 1) * PageItemCount;
		bool resetselec = false;
		if (((BagItem)ItemGroupList[index]).amount == 1)
			resetselec = true;

		// The bag is changed on the user object, so the list here is stale until UpdateItemInfo
		// rebuilds it after the dialog is closed.
		GVar.Instance.user.userBagItem(((BagItem)ItemGroupList [index]).type, ItemToUse, -1);

		CloseDlgUseItem();
		UpdateItemInfo(resetselec);
	}

	public void ItemPlus()
	{
		// Steps the count through the slider, so the same clamps apply as for a drag. With 3 of
		// 10, the slider goes to 0.4 and the count reads back as 4 unless a cap stops it.
		slider.value = (float)(ItemToUse + 1) / (float)SelectItemAmountMax;
		UpdateSliderText();
	}

	public void ItemReduce()
	{
		// Steps down the same way; the lower clamp in UpdateSliderText keeps the count at 1 or
		// more.
		slider.value = (float)(ItemToUse - 1) / (float)SelectItemAmountMax;
		UpdateSliderText();
	}

	public void CloseDlgUseItem()
	{
		dlg_useItem.SetActive(false);
	}

	public void UpdateSliderText()
	{
		// Both buttons are enabled first and then disabled by whichever limits apply, so neither
		// stays off from an earlier count.
		Item_reduce.isEnabled = true;
		Item_plus.isEnabled = true;
		// The count is the slider's fraction of the stack, cut toward zero, so 0.55 of 10 gives 5.
		ItemToUse = (int)(slider.value * SelectItemAmountMax);

		// Counts below 1 are raised to 1 and the slider is snapped to match, so Update sees no
		// change on the next frame.
		if (ItemToUse <= 1)
		{
			ItemToUse = 1;
			Item_reduce.isEnabled = false;
			slider.value = (float)ItemToUse / (float)SelectItemAmountMax;
		}
		// The cap check runs after the floor, so a cap below 1 leaves the count at the cap.
		// Reaching the cap shows the overflow warning and snaps the slider: a stack of 10 with a
		// cap of 3, opened at full, ends at 3 with the slider at 0.3.
		if (ItemToUse >= ItemCanUseMax)
		{
			ItemToUse = ItemCanUseMax;
			Item_plus.isEnabled = false;
			slider.value = (float)ItemToUse / (float)SelectItemAmountMax;
			warningObj.SetActive(true);
		}
		else
		{
			warningObj.SetActive(false);
		}

		// Plus is also disabled at the whole stack, where the slider is already full.
		if (ItemToUse == SelectItemAmountMax)
			Item_plus.isEnabled = false;

		// For resources, the text shows the total gained, the count times Param, so 3 items of
		// 10000 show 30000.
		if(selectItemInfo.MainType == BagManager.ItemMainType.Resource)
		{
			GameResource.ResourceType resourceType = (GameResource.ResourceType)selectItemInfo.SubType;
			UseItemText.text =  TextManager.GetText("RESCANGET_" + resourceType.ToString()) + ColorHelper.ColorToNguiHex(ColorHelper.nameYellow) + ItemToUse * selectItemInfo.Param;
		}

		// The count label reads count over stack size, such as 3 / 10, after a yellow color prefix
		// from ColorHelper.
		ItemNumText.text = ColorHelper.ColorToNguiHex(ColorHelper.nameYellow) + ItemToUse + " / " + SelectItemAmountMax;
	}

}

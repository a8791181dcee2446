/*
 * Runs a shop panel that offers six items drawn from a fixed 31-entry catalog, shows each with its
 * price, stock and icon, and handles buying and paid restocking. The current stock lives in a
 * serializable manager that is saved to PlayerPrefs via BinaryFormatter, Base64 and URL escaping,
 * and is reloaded in Start and on every PopulateSubMenu. PopulateSubMenu builds a new stock when
 * fewer than six items are saved and otherwise redraws the saved one. A build takes
 * server-recommended catalog keys first, then random unused keys, then optionally one free item
 * priced at most 50. Buying lowers stock, restocking raises the restock price, and both then
 * redraw and save.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

public class BlackMarketSubMenu : SubMenuBase
{
    /// <summary>
    /// Holds the persisted shop state: the six offered items, the current restock price and whether
    /// the next build may add a free item. It must stay serializable because saveData/loadData
    /// write it with BinaryFormatter, and BMItem is serializable for the same reason.
    /// </summary>
    [System.Serializable]
    public class BMItemManager
    {
        /// <summary>
        /// Set to true by ResetItem. A freshly constructed manager, including the one written by
        /// ResetBlackMarketData, has it false.
        /// </summary>
        public bool Init = false;
        public DateTime refreshTime;
        /// <summary>
        /// Medal cost of the next paid restock. 0 means the restock is charged nothing and the
        /// label shows no price; RefreshPriceDouble moves it through 5, 10, 20 and so on.
        /// </summary>
        public int refreshPrice = 0;
        /// <summary>
        /// When true, GenerateBlackMarketItems fills only five slots randomly and adds a free sixth
        /// item, then clears this flag, so only the first build after a reset gets a free item.
        /// </summary>
        public bool canFreeBuyFirst = true;
        public List<BMItem> items = new List<BMItem>();

        /// <summary>
        /// The parameterless form leaves canFreeBuyFirst false. LoadData uses it as the fallback,
        /// while ResetBlackMarketData passes true to grant a free item on the next build.
        /// </summary>
        public BMItemManager(bool canFree = false)
        {
            canFreeBuyFirst = canFree;
        }

        /// <summary>
        /// Empties the old list in place and then adopts the caller's list by reference without
        /// copying it. Anyone still holding the old list will see it empty.
        /// </summary>
        public void ResetItem(List<BMItem> _items)
        {
            items.Clear();
            Init = true;
            items = _items;
        }

        /// <summary>
        /// Restock price progression: the first paid restock sets 0 to 5, and each later one
        /// doubles it, e.g. 5 -&gt; 10 -&gt; 20 -&gt; 40. Nothing shown here caps it; it only
        /// returns to 0 when a new manager is saved.
        /// </summary>
        public void RefreshPriceDouble()
        {
            if (refreshPrice == 0) 
            {
                refreshPrice = 5;
            }
            else
            {
                refreshPrice = refreshPrice * 2;
            }
        }
    }

    /// <summary>
    /// One shop entry: the bag item it grants, how many are left, its price, and priceType, which
    /// is both an index into the price tag array in SetBlackMarketItem and cast to
    /// GameResource.ResourceType when charging.
    /// </summary>
    [System.Serializable]
    public class BMItem
    {
        public BagManager.BagItemType type;
        public int remainCount;
        public int price;
        public int priceType;
        public bool isfreeFirst = false;

        /// <summary>
        /// _property is read positionally as {remainCount, price, priceType}. Missing trailing
        /// entries become 0, e.g. {20, 5} gives price 5 and priceType 0.
        /// </summary>
        public BMItem(BagManager.BagItemType _type, int[] _property)
        {
            type = _type;
            // A null or empty array only logs an error and leaves every numeric field at 0.
            if (_property != null && _property.Length > 0)
            {
                remainCount = (_property.Length > 0 ? _property[0] : 0);
                price = (_property.Length > 1 ? _property[1] : 0);
                priceType = (_property.Length > 2 ? _property[2] : 0);
            }
            else
            {
                Debug.LogError("bbbbbbbbbbbb    BMItem _property is null");
            }
        }

        /// <summary>
        /// Copy constructor. The generator copies catalog entries with it so that stock decrements
        /// and the free flag change only the offered copy, never the catalog in AllBMItems.
        /// </summary>
        public BMItem(BMItem _item)
        {
            if (_item != null)
            {
                type = _item.type;
                remainCount = _item.remainCount;
                price = _item.price;
                priceType = _item.priceType;
                isfreeFirst = _item.isfreeFirst;
            }
            else
            {
                Debug.LogError("bbbbbbbbbbbb    BMItem _property is null");
            }

        }

        /// <summary>
        /// Looks up the bag item info for this type and passes it to BagSubMenu for the display
        /// name.
        /// </summary>
        public string GetItemName()
        {
            return BagSubMenu.GetItemName(BagManager.GetItemInfoByType(type));
        }

        public void SetFirstBuyFree(bool _state)
        {
            isfreeFirst = _state;
        }
    }

    /// <summary>
    /// Time.realtimeSinceStartup of the last accepted click. It is shared by the buy, restock and
    /// talk handlers, so an accepted click on one also throttles the others.
    /// </summary>
    private float blackMarketSubMenuLastClickTime;

    /// <summary>
    /// The six slot roots, in slot order. RefreshBlackMarketItems indexes 0..5, so at least six
    /// must be assigned. Each needs the child paths that SetBlackMarketItem looks up.
    /// </summary>
    public Transform[] ItemTransforms;

    //UI Text
    public UILabel blackMarketRefreshTimeLabel;
    public UILabel dialogueLabel;
    public UILabel refreshPriceLabel;

    /// <summary>
    /// Replaced on every LoadData, so any in-memory change must be followed by SaveData before
    /// PopulateSubMenu or Start runs again.
    /// </summary>
    public BMItemManager currentBMItems;

    private float blackMarketSubMenuInitTime;
    private int indexRefresh;
    /// <summary>
    /// Catalog keyed 0..30. Generation and the price filters index it by 0..Count-1, so keys must
    /// stay contiguous from 0.
    /// </summary>
    public Dictionary<int, BMItem> AllBMItems;

    /// <summary>
    /// Builds the catalog. Every entry uses priceType 3, which maps to the medals tag in the price
    /// tag array. Adding an entry means using the next key (31 here) so that Random.Range(0, Count)
    /// and the index loops can reach it.
    /// </summary>
    public BlackMarketSubMenu()
    {
        Dictionary<int, BMItem> _allBMItems = new Dictionary<int, BMItem>();
        // Entry format is {remainCount, price, priceType}. This one offers 500 units at a price of
        // 2.
        _allBMItems.Add(0, new BMItem(BagManager.BagItemType.Res_Coins_2k, new int[] { 500, 2, 3 }));
        _allBMItems.Add(1, new BMItem(BagManager.BagItemType.Res_Supplies_2k, new int[] { 500, 2, 3 }));
        _allBMItems.Add(2, new BMItem(BagManager.BagItemType.BuildSpeed_5m, new int[] { 50, 1, 3 }));
        _allBMItems.Add(3, new BMItem(BagManager.BagItemType.BuildSpeed_30m, new int[] { 20, 5, 3 }));
        _allBMItems.Add(4, new BMItem(BagManager.BagItemType.BuildSpeed_1h, new int[] { 5, 10, 3 }));
        _allBMItems.Add(5, new BMItem(BagManager.BagItemType.SupplieSpeed_1h_2, new int[] { 50, 10, 3 }));
        _allBMItems.Add(6, new BMItem(BagManager.BagItemType.CoinsSpeed_1h_2, new int[] { 50, 10, 3 }));
        _allBMItems.Add(7, new BMItem(BagManager.BagItemType.SupplieSpeed_2h_2, new int[] { 20, 20, 3 }));
        _allBMItems.Add(8, new BMItem(BagManager.BagItemType.CoinsSpeed_2h_2, new int[] { 20, 20, 3 }));
        _allBMItems.Add(9, new BMItem(BagManager.BagItemType.SupplieSpeed_6h_2, new int[] { 5, 60, 3 }));
        _allBMItems.Add(10, new BMItem(BagManager.BagItemType.CoinsSpeed_6h_2, new int[] { 5, 60, 3 }));
        _allBMItems.Add(11, new BMItem(BagManager.BagItemType.Unit_Rifleman, new int[] { 20, 1, 3 }));
        _allBMItems.Add(12, new BMItem(BagManager.BagItemType.Unit_Grenadier, new int[] { 20, 2, 3 }));
        _allBMItems.Add(13, new BMItem(BagManager.BagItemType.Unit_Paratrooper, new int[] { 20, 2, 3 }));
        _allBMItems.Add(14, new BMItem(BagManager.BagItemType.Unit_MissileTrooper, new int[] { 20, 5, 3 }));
        _allBMItems.Add(15, new BMItem(BagManager.BagItemType.Unit_LightArmouredCar, new int[] { 15, 15, 3 }));
        _allBMItems.Add(16, new BMItem(BagManager.BagItemType.Unit_ArmouredFightingVehicle, new int[] { 10, 50, 3 }));
        _allBMItems.Add(17, new BMItem(BagManager.BagItemType.Unit_BombRobot, new int[] { 2, 240, 3 }));
        _allBMItems.Add(18, new BMItem(BagManager.BagItemType.Unit_MissileTank, new int[] { 10, 80, 3 }));
        _allBMItems.Add(19, new BMItem(BagManager.BagItemType.Unit_AttackHelicopter, new int[] { 15, 30, 3 }));
        _allBMItems.Add(20, new BMItem(BagManager.BagItemType.Unit_Drone, new int[] { 15, 20, 3 }));
        _allBMItems.Add(21, new BMItem(BagManager.BagItemType.Unit_Gunship, new int[] { 2, 300, 3 }));
        _allBMItems.Add(22, new BMItem(BagManager.BagItemType.Unit_Jetpack, new int[] { 10, 60, 3 }));
        _allBMItems.Add(23, new BMItem(BagManager.BagItemType.Unit_Hovercraft, new int[] { 2, 250, 3 }));
        _allBMItems.Add(24, new BMItem(BagManager.BagItemType.Card_ArtilleryStrike, new int[] { 10, 5, 3 }));
        _allBMItems.Add(25, new BMItem(BagManager.BagItemType.Card_Assault, new int[] { 10, 6, 3 }));
        _allBMItems.Add(26, new BMItem(BagManager.BagItemType.Card_Medic, new int[] { 10, 2, 3 }));
        _allBMItems.Add(27, new BMItem(BagManager.BagItemType.Card_Speed, new int[] { 5, 3, 3 }));
        _allBMItems.Add(28, new BMItem(BagManager.BagItemType.Card_EMP, new int[] { 5, 5, 3 }));
        _allBMItems.Add(29, new BMItem(BagManager.BagItemType.Card_Armour, new int[] { 5, 5, 3 }));
        _allBMItems.Add(30, new BMItem(BagManager.BagItemType.Card_Nuke, new int[] { 1, 100, 3 }));

        AllBMItems = _allBMItems;
    }

    /// <summary>
    /// Loads saved stock before anything reads currentBMItems, then adjusts the restock button's
    /// collider and the dialogue label's position, size and shrink-to-fit overflow in code.
    /// </summary>
    void Start()
    {
        LoadData();
        refreshPriceLabel.transform.parent.GetComponent<BoxCollider>().size = new Vector3(210, 55, 0);
        dialogueLabel.transform.localPosition = new Vector3(-132f, 10f, 0f);
        dialogueLabel.fontSize = 23;
        dialogueLabel.spacingX = -2;
        dialogueLabel.SetDimensions(266, 80);
        dialogueLabel.overflowMethod = global::UILabel.Overflow.ShrinkContent;
    }

    /// <summary>
    /// Keeps the panel root hidden after base initialisation; showing it is left to SubMenuBase.
    /// </summary>
    public override void Init()
    {
        base.Init();
        targetParent.SetActive(false);
    }

    /// <summary>
    /// Called when the panel opens. It resets the countdown, reloads saved stock, builds or redraws
    /// the six slots, and sets the restock label.
    /// </summary>
    protected override void PopulateSubMenu()
    {
        // Points the countdown at a fixed time of day on today's date. Both the date string and
        // its parse use the current culture. The updater component is added the first time it is
        // missing.
        if (blackMarketRefreshTimeLabel.GetComponent<LabelTimeUpdater>() != null)
        {
            blackMarketRefreshTimeLabel.GetComponent<LabelTimeUpdater>().SetNewEndTime(DateTime.Parse(DateTime.Now.ToShortDateString() + " 15:59:59"), false);
        }
        else
        {
            blackMarketRefreshTimeLabel.gameObject.AddComponent<LabelTimeUpdater>();
            blackMarketRefreshTimeLabel.GetComponent<LabelTimeUpdater>().Init(DateTime.Parse(DateTime.Now.ToShortDateString() + " 15:59:59"), false);
        }

        // Reloading here picks up a reset written by the static ResetBlackMarketData while the
        // panel was closed.
        LoadData();
        // Fewer than six items, which includes the empty list of a reset manager, means
        // RefreshBlackMarketItems could not fill every slot, so a full new stock is built.
        if (this.currentBMItems.items == null || this.currentBMItems.items.Count < 6)
        {
            GenerateBlackMarketItems();
        }
        else
        {
            RefreshBlackMarketItems();
        }
        // A price of 0 shows only the restock text; a positive price is prefixed with the medals
        // tag.
        if (currentBMItems.refreshPrice > 0)
            refreshPriceLabel.text = StringHelper.medalsTag + currentBMItems.refreshPrice.ToString() + "  立即进货";
        else
            refreshPriceLabel.text = "立即进货";
    }

    /// <summary>
    /// Fills one slot from an item: name, remaining count, buy button state and icon. Both
    /// arguments must be non-null or it only logs which one was null.
    /// </summary>
    public void SetBlackMarketItem(Transform itemTrans, BMItem itemInfo)
    {
        if (itemTrans && itemInfo != null)
        {
            // FindChild throws if a slot lacks ItemName, ItemRemain, ItemIcon, BuyButton/Label or
            // BuyButton/Background.
            UILabel ItemName = itemTrans.FindChild("ItemName").GetComponent<UILabel>();
            UILabel ItemRemain = itemTrans.FindChild("ItemRemain").GetComponent<UILabel>();
            UISprite ItemIcon = itemTrans.FindChild("ItemIcon").GetComponent<UISprite>();
            UILabel BuyButtonLabel = itemTrans.FindChild("BuyButton/Label").GetComponent<UILabel>();
            UISprite BuyButton = itemTrans.FindChild("BuyButton/Background").GetComponent<UISprite>();

            // Looks the atlas handler up by GameObject name once and caches it in the shared
            // static for later calls.
            if (ControllerHelper.atlasHandler == null)
            {
                ControllerHelper.atlasHandler = GameObject.Find("AtlasHandler").GetComponent<AtlasHandler>();
            }

            ItemName.text = itemInfo.GetItemName();
            ItemRemain.text = "剩余:" + Mathf.Clamp(itemInfo.remainCount, 0, itemInfo.remainCount).ToString();

            // Indexed by priceType, so priceType must be 0..5; catalog entries use 3, the medals
            // tag.
            string[] priceTags = new string[] { "", StringHelper.coinsTag, StringHelper.steelTag, StringHelper.medalsTag, StringHelper.allianceTag, "" };


            // Items in stock get an enabled, clickable button. Free items show free-of-charge text
            // on a different sprite and tint; paid ones show the price tag and price.
            if (itemInfo.remainCount > 0)
            {
                BuyButton.atlas = ControllerHelper.atlasHandler.Atlas_Edges;
                if (!itemInfo.isfreeFirst)
                {
                    BuyButtonLabel.text = priceTags[itemInfo.priceType] + "[FFFF00]  " + itemInfo.price.ToString();
                    BuyButton.transform.parent.GetComponent<UIButton>().normalSprite = "HD_buy_now_button";
                    BuyButton.transform.parent.GetComponent<UIButton>().defaultColor = Color.white;
                    BuyButton.spriteName = "HD_buy_now_button";
                    BuyButton.color = Color.white;
                }
                else
                {
                    BuyButtonLabel.text = "[FFFF00]免费";
                    BuyButton.transform.parent.GetComponent<UIButton>().normalSprite = "HD_buy_button";
                    BuyButton.transform.parent.GetComponent<UIButton>().defaultColor = new Color(0xD4 / 255f, 0xFF / 255f, 0x0D / 255f, 0xff / 255f);
                    BuyButton.spriteName = "HD_buy_button";
                    BuyButton.color = new Color(0xD4 / 255f, 0xFF / 255f, 0x0D / 255f, 0xff / 255f);
                }
                BuyButton.transform.parent.GetComponent<BoxCollider>().enabled = true;
            }
            else
            {
                // Sold-out items keep showing their price but use a greyscale atlas and a disabled
                // collider, so BlackMarketItemBuyClick cannot be reached for them from this slot.
                BuyButton.atlas = ControllerHelper.atlasHandler.greyScales[5];
                BuyButtonLabel.text = priceTags[itemInfo.priceType] + "[FFFF00]  " + itemInfo.price.ToString();
                BuyButton.transform.parent.GetComponent<BoxCollider>().enabled = false;
            }
            
            // The icon is chosen by the item's main type, with SubType cast to the matching enum.
            // Each branch sets atlas, sprite, size and offset. A sub type with no branch leaves
            // the sprite from the slot's previous item.
            BagManager.BagItemInfo bagItemInfo = BagManager.GetItemInfoByType(itemInfo.type);

            if (bagItemInfo.MainType == BagManager.ItemMainType.Resource)
            {
                ItemIcon.atlas = ControllerHelper.atlasHandler.Atlas_Banners;
                GameResource.ResourceType _resType = (GameResource.ResourceType)bagItemInfo.SubType;
                if (_resType == GameResource.ResourceType.Coins)
                {
                    ItemIcon.spriteName = "HD_shop_image_gold01";
                    ItemIcon.SetDimensions(148, 131);
                    ItemIcon.transform.localPosition = new Vector3(-65f, 0f, 0f);
                }
                else if (_resType == GameResource.ResourceType.Supplies)
                {
                    ItemIcon.spriteName = "HD_shop_image_steel01";
                    ItemIcon.SetDimensions(152, 89);
                    ItemIcon.transform.localPosition = new Vector3(-65f, 0f, 0f);
                }
            }
            else if (bagItemInfo.MainType == BagManager.ItemMainType.Bonus)
            {
                ItemIcon.atlas = ControllerHelper.atlasHandler.Atlas_Banners;
                GVar.SpeedUp _speedUpType = (GVar.SpeedUp)bagItemInfo.SubType;
                if (_speedUpType == GVar.SpeedUp.BuildSpeed)
                {
                    ItemIcon.spriteName = "HD_battletime_icon_medium";
                    ItemIcon.SetDimensions(65, 79);
                    ItemIcon.transform.localPosition = new Vector3(-65f, 0f, 0f);
                }
                else if (_speedUpType == GVar.SpeedUp.GoldSpeed)
                {
                    ItemIcon.spriteName = "BagItem_oilwell";
                    ItemIcon.SetDimensions(133, 103);
                    ItemIcon.transform.localPosition = new Vector3(-65f, 0f, 0f);
                }
                else if (_speedUpType == GVar.SpeedUp.SteelSpeed)
                {
                    ItemIcon.spriteName = "BagItem_steelfactory";
                    ItemIcon.SetDimensions(123, 103);
                    ItemIcon.transform.localPosition = new Vector3(-65f, 0f, 0f);
                }
            }
            else if (bagItemInfo.MainType == BagManager.ItemMainType.Unit)
            {
                ItemIcon.atlas = ControllerHelper.atlasHandler.Atlas_Unit;
                UnitBase.UnitType _unitType = (UnitBase.UnitType)bagItemInfo.SubType;
                if (_unitType == UnitBase.UnitType.Rifleman)
                {
                    ItemIcon.spriteName = SpriteNameHelper.GetBigIconNameWithUnitType(_unitType);
                    ItemIcon.SetDimensions(332, 229);
                    ItemIcon.transform.localPosition = new Vector3(-55f, -35f, 0f);
                }
                else if (_unitType == UnitBase.UnitType.Grenadier)
                {
                    ItemIcon.spriteName = SpriteNameHelper.GetBigIconNameWithUnitType(_unitType);
                    ItemIcon.SetDimensions(342, 220);
                    ItemIcon.transform.localPosition = new Vector3(-25f, -5f, 0f);
                }
                else if (_unitType == UnitBase.UnitType.MissileTrooper)
                {
                    ItemIcon.spriteName = SpriteNameHelper.GetBigIconNameWithUnitType(_unitType);
                    ItemIcon.SetDimensions(348, 153);
                    ItemIcon.transform.localPosition = new Vector3(-65f, 0f, 0f);
                }
                else if (_unitType == UnitBase.UnitType.Paratrooper)
                {
                    ItemIcon.spriteName = SpriteNameHelper.GetBigIconNameWithUnitType(_unitType);
                    ItemIcon.SetDimensions(318, 201);
                    ItemIcon.transform.localPosition = new Vector3(-15f, -10f, 0f);
                }
                else if (_unitType == UnitBase.UnitType.LightArmouredCar)
                {
                    ItemIcon.spriteName = SpriteNameHelper.GetBigIconNameWithUnitType(_unitType);
                    ItemIcon.SetDimensions(285, 243);
                    ItemIcon.transform.localPosition = new Vector3(0f, -15f, 0f);
                }
                else if (_unitType == UnitBase.UnitType.ArmouredFightingVehicle)
                {
                    ItemIcon.spriteName = SpriteNameHelper.GetBigIconNameWithUnitType(_unitType);
                    ItemIcon.SetDimensions(327, 280);
                    ItemIcon.transform.localPosition = new Vector3(-30f, 0f, 0f);
                }
                else if (_unitType == UnitBase.UnitType.BombRobot)
                {
                    ItemIcon.spriteName = SpriteNameHelper.GetBigIconNameWithUnitType(_unitType);
                    ItemIcon.SetDimensions(281, 279);
                    ItemIcon.transform.localPosition = new Vector3(-15f, 0f, 0f);
                }
                else if (_unitType == UnitBase.UnitType.MissileTank)
                {
                    ItemIcon.spriteName = SpriteNameHelper.GetBigIconNameWithUnitType(_unitType);
                    ItemIcon.SetDimensions(252, 251);
                    ItemIcon.transform.localPosition = new Vector3(0f, -15f, 0f);
                }
                else if (_unitType == UnitBase.UnitType.AttackHelicopter)
                {
                    ItemIcon.spriteName = SpriteNameHelper.GetBigIconNameWithUnitType(_unitType);
                    ItemIcon.SetDimensions(187, 178);
                    ItemIcon.transform.localPosition = new Vector3(-45f, -10f, 0f);
                }
                else if (_unitType == UnitBase.UnitType.Drone)
                {
                    ItemIcon.spriteName = SpriteNameHelper.GetBigIconNameWithUnitType(_unitType);
                    ItemIcon.SetDimensions(287, 279);
                    ItemIcon.transform.localPosition = new Vector3(0f, -35f, 0f);
                }
                else if (_unitType == UnitBase.UnitType.Gunship)
                {
                    ItemIcon.spriteName = SpriteNameHelper.GetBigIconNameWithUnitType(_unitType);
                    ItemIcon.SetDimensions(167, 246);
                    ItemIcon.transform.localPosition = new Vector3(-45f, -15f, 0f);
                }
                else if (_unitType == UnitBase.UnitType.Jetpack)
                {
                    ItemIcon.spriteName = SpriteNameHelper.GetBigIconNameWithUnitType(_unitType);
                    ItemIcon.SetDimensions(308, 153);
                    ItemIcon.transform.localPosition = new Vector3(-45f, 0f, 0f);
                }
                else if (_unitType == UnitBase.UnitType.Hovercraft)
                {
                    ItemIcon.spriteName = SpriteNameHelper.GetBigIconNameWithUnitType(_unitType);
                    ItemIcon.SetDimensions(251, 164);
                    ItemIcon.transform.localPosition = new Vector3(-15f, -10f, 0f);
                }
            }
            else if (bagItemInfo.MainType == BagManager.ItemMainType.Card)
            {
                ItemIcon.atlas = ControllerHelper.atlasHandler.Atlas_Card;
                BattleCardBase.CardType _cardType = (BattleCardBase.CardType)bagItemInfo.SubType;
                if (_cardType == BattleCardBase.CardType.Airstrike)
                {
                    ItemIcon.spriteName = SpriteNameHelper.GetBigIconNameWithBattleCardType(_cardType);
                    ItemIcon.SetDimensions(120, 150);
                    ItemIcon.transform.localPosition = new Vector3(-65f, 0f, 0f);
                }
                else if (_cardType == BattleCardBase.CardType.Assault)
                {
                    ItemIcon.spriteName = SpriteNameHelper.GetBigIconNameWithBattleCardType(_cardType);
                    ItemIcon.SetDimensions(170, 150);
                    ItemIcon.transform.localPosition = new Vector3(-65f, 0f, 0f);
                }
                else if (_cardType == BattleCardBase.CardType.Medic)
                {
                    ItemIcon.spriteName = SpriteNameHelper.GetBigIconNameWithBattleCardType(_cardType);
                    ItemIcon.SetDimensions(140, 150);
                    ItemIcon.transform.localPosition = new Vector3(-65f, 0f, 0f);
                }
                else if (_cardType == BattleCardBase.CardType.Speed)
                {
                    ItemIcon.spriteName = SpriteNameHelper.GetBigIconNameWithBattleCardType(_cardType);
                    ItemIcon.SetDimensions(150, 161);
                    ItemIcon.transform.localPosition = new Vector3(-65f, -10f, 0f);
                }
                else if (_cardType == BattleCardBase.CardType.EMP)
                {
                    ItemIcon.spriteName = SpriteNameHelper.GetBigIconNameWithBattleCardType(_cardType);
                    ItemIcon.SetDimensions(140, 130);
                    ItemIcon.transform.localPosition = new Vector3(-65f, 0f, 0f);
                }
                else if (_cardType == BattleCardBase.CardType.Armour)
                {
                    ItemIcon.spriteName = SpriteNameHelper.GetBigIconNameWithBattleCardType(_cardType);
                    ItemIcon.SetDimensions(154, 165);
                    ItemIcon.transform.localPosition = new Vector3(-65f, 0f, 0f);
                }
                else if (_cardType == BattleCardBase.CardType.Nuke)
                {
                    ItemIcon.spriteName = SpriteNameHelper.GetBigIconNameWithBattleCardType(_cardType);
                    ItemIcon.SetDimensions(123, 131);
                    ItemIcon.transform.localPosition = new Vector3(-65f, 0f, 0f);
                }
            }
        }
        else
        {
            Debug.LogError(" itemTrans > " + (itemTrans == null) + " ; itemInfo > " + (itemInfo == null));
        }
    }

    /// <summary>
    /// Builds a fresh six-item stock. Example: the server returns "text#3|7" and canFreeBuyFirst is
    /// true. Keys 3 and 7 are copied first and currentIDs becomes "3|7". Random unused keys then
    /// fill up to five items, and a free copy of an unused item priced at most 50 becomes the
    /// sixth. The result is stored, saved, drawn and given the opening dialogue.
    /// </summary>
    public void GenerateBlackMarketItems()
    {
        List<BMItem> _currentBMItems = new List<BMItem>();
        string currentIDs = String.Empty;
        // The reply is read as "dialogue#key|key|...", with catalog keys after the '#'.
        string backString = PaySDK.sendMsgToSvr(PaySDK.MSG_ID_Promotion_G1, "100");
        int notRecommendItemCount = 6;
        // Only a reply with exactly one '#' is used for recommendations; otherwise all slots are
        // random.
        if (backString.Split('#').Length == 2)
        {
            string _recommendItems = backString.Split('#')[1];
            if (!string.IsNullOrEmpty(_recommendItems))
            {
                notRecommendItemCount = notRecommendItemCount - _recommendItems.Split('|').Length;
                currentIDs = currentIDs + _recommendItems;
                // Each recommended key must exist in AllBMItems, or int.Parse or the dictionary
                // lookup throws. Recommended copies are never free.
                for (int i = 0; i < _recommendItems.Split('|').Length; i++)
                {
                    BMItem _item = new BMItem(AllBMItems[int.Parse(_recommendItems.Split('|')[i])]);
                    _item.isfreeFirst = false;
                    _currentBMItems.Add(_item);
                }
            }
        }
        // Random slots are five when a free item will be added afterwards and six otherwise. If
        // recommendations already reach the count, no random items are added.
        int count =6;
        if (this.currentBMItems.canFreeBuyFirst)
        {
            count = 5;
        }

        while (_currentBMItems.Count < count)
        {
            // Random.Range with int bounds excludes the upper bound, so keys are 0..Count-1,
            // matching the catalog keys.
            int key = UnityEngine.Random.Range(0, AllBMItems.Count);
            // Wrapping both the ID list and the key in '|' makes the match exact, e.g. "|3|7|"
            // does not contain "|1|" even though it contains the digit sequence, so no key is
            // offered twice.
            if (!("|" + currentIDs + "|").Contains("|" + key.ToString() + "|"))
            {
                currentIDs = currentIDs + "|" + key.ToString();
                BMItem _item = new BMItem(AllBMItems[key]);
                _item.isfreeFirst = false;
                _currentBMItems.Add(_item);
            }
        }

        if (this.currentBMItems.canFreeBuyFirst)
        {
            // Picks the free item from catalog entries priced at most 50 that are not already
            // offered. The copy is flagged free, and the manager's flag is cleared so the next
            // build adds no free item.
            List<BMItem> _tempBMItems = GetBlackMarketItemByPrice(50, false, currentIDs);
            BMItem _item = new BMItem(_tempBMItems[UnityEngine.Random.Range(0, _tempBMItems.Count)]);
            _item.isfreeFirst = true;
            _currentBMItems.Add(_item);
            this.currentBMItems.canFreeBuyFirst = false;
        }

        // Saves before drawing, so a build survives even if drawing fails.
        this.currentBMItems.ResetItem(_currentBMItems);
        SaveData();
        RefreshBlackMarketItems();
        dialogueLabel.text = TextManager.GetText("BLACKMARKET_DIALOGUE0");
    }

    /// <summary>
    /// Static daily reset: it overwrites the saved manager with a new one whose canFreeBuyFirst is
    /// true, leaving the items empty and the restock price 0. The next PopulateSubMenu then
    /// rebuilds with a free item.
    /// </summary>
    public static void ResetBlackMarketData()
    {
        Debug.Log("bbbbbbbbbbbb 每日重置黑市数据 ; " + GVar.Instance.timestamp + " ; " + GVar.Instance.user.LastLoginDate);
        saveData<BlackMarketSubMenu.BMItemManager>(new BlackMarketSubMenu.BMItemManager(true));
    }

    /// <summary>
    /// Redraws all six slots from currentBMItems and sets the dialogue from the server reply's text
    /// before '#', or from a random dialogue key 1..5 when that text is empty.
    /// </summary>
    public void RefreshBlackMarketItems()
    {
        // Requires at least six items and six slot transforms; PopulateSubMenu guarantees the item
        // count before calling.
        for (int i = 0; i < 6; i++)
        {
            SetBlackMarketItem(ItemTransforms[i], currentBMItems.items[i]);
        }
        // Sends the same promotion request as GenerateBlackMarketItems, so a build followed by
        // this redraw queries the server twice.
        string backString = PaySDK.sendMsgToSvr(PaySDK.MSG_ID_Promotion_G1, "100");
        if (!string.IsNullOrEmpty(backString) && !string.IsNullOrEmpty(backString.Split('#')[0]))
        {
            dialogueLabel.text = backString.Split('#')[0];
        }
        else
            dialogueLabel.text = TextManager.GetText("BLACKMARKET_DIALOGUE" + UnityEngine.Random.Range(1, 6).ToString());  
    }

    /// <summary>
    /// Returns catalog entries whose price is at least (moreThan) or at most the given price,
    /// skipping keys listed in the '|'-separated ignoreID. The entries are the catalog objects
    /// themselves, so callers copy them before changing them.
    /// </summary>
    public List<BMItem> GetBlackMarketItemByPrice(int price, bool moreThan, string ignoreID)
    {
        List<BMItem> _tempBMItems = new List<BMItem>();
        for (int i = 0; i < AllBMItems.Count; i++)
        {
            if (moreThan)
            {
                // For example, with price 50, moreThan false and ignoreID "3|7", key 2 (price 1)
                // is kept, while key 3 is skipped even though its price 5 qualifies.
                if (AllBMItems[i].price >= price && !("|" + ignoreID + "|").Contains("|" + i.ToString() + "|"))
                {
                    _tempBMItems.Add(AllBMItems[i]);
                }
            }
            else
            {
                if (AllBMItems[i].price <= price && !("|" + ignoreID + "|").Contains("|" + i.ToString() + "|"))
                {
                    _tempBMItems.Add(AllBMItems[i]);
                }
            }
        }
        return _tempBMItems;
    }

    /// <summary>
    /// Same price filter without an ignore list; the entries returned are catalog objects, not
    /// copies.
    /// </summary>
    public List<BMItem> GetBlackMarketItemByPrice(int price, bool moreThan)
    {
        List<BMItem> _tempBMItems = new List<BMItem>();
        for (int i = 0; i < AllBMItems.Count; i++)
        {
            if (moreThan)
            {
                if (AllBMItems[i].price >= price)
                {
                    _tempBMItems.Add(AllBMItems[i]);
                }
            }
            else
            {
                if (AllBMItems[i].price <= price)
                {
                   _tempBMItems.Add(AllBMItems[i]);
                }
            }
        }
        return _tempBMItems;
    }

    /// <summary>
    /// Writes currentBMItems under the manager type's name, the same key ResetBlackMarketData
    /// writes and LoadData reads.
    /// </summary>
    public void SaveData()
    {
        saveData<BMItemManager>(currentBMItems);
    }

    /// <summary>
    /// Reloads the manager from PlayerPrefs. Nothing saved, an empty string or a failed deserialise
    /// leaves null, which is replaced by a manager with no items, price 0 and no free item.
    /// </summary>
    public void LoadData()
    {
        currentBMItems = loadData<BMItemManager>();
        if (currentBMItems == null)
            currentBMItems = new BMItemManager();
       
    }
    /// <summary>
    /// Buys one unit of the clicked slot. It is throttled to one accepted click per 1.5 seconds of
    /// real time.
    /// </summary>
    public void BlackMarketItemBuyClick(GameObject caller)
    {
        if (blackMarketSubMenuLastClickTime + 1.5f > Time.realtimeSinceStartup)
        {
            return;
        }
        blackMarketSubMenuLastClickTime = Time.realtimeSinceStartup;
        // The slot number is the button parent's name with its first four characters removed, and
        // it is 1-based. A name ending in "3" after those four characters selects items[2]. A
        // parent name that does not fit this form makes int.Parse throw.
        int _itemId = int.Parse(caller.transform.parent.name.Remove(0, 4));//由于index从1开始.
        Debug.Log("bbbbbbbbbbbb    Click:" + _itemId + " > " + currentBMItems.items[_itemId - 1].GetItemName() + " > " + currentBMItems.items[_itemId - 1].price + "" + ((GameResource.ResourceType)(currentBMItems.items[_itemId - 1].priceType)));
        GameResource amount = new GameResource(currentBMItems.items[_itemId - 1].price, (GameResource.ResourceType)(currentBMItems.items[_itemId - 1].priceType));

        // A free item is granted without any charge. Clearing isfreeFirst makes the next purchase
        // of that slot paid at its listed price.
        if (currentBMItems.items[_itemId - 1].isfreeFirst)
        {
            GVar.Instance.user.addBagItem(currentBMItems.items[_itemId - 1].type, 1, true);
            currentBMItems.items[_itemId - 1].remainCount--;
            currentBMItems.items[_itemId - 1].isfreeFirst = false;
            RefreshBlackMarketItems();
            SaveData();
            string notice = "恭喜你获得:" + currentBMItems.items[_itemId - 1].GetItemName() + " [FFFF00]x 1";
            ControllerHelper.inGameGUIController.ShowPositiveNotificationText(notice, typeof(InGameGUIController).Name, ColorHelper.positivePopupText);
        }
        else
        {
            // The paid path checks affordability in the item's priceType, deducts locally, and
            // reports the amount to the server. It then grants the item, decrements stock,
            // redraws, saves, notifies and sends a statistics event with login count and level.
            bool flag = GVar.Instance.user.CanAfford(amount);
            if (flag)
            {
                GVar.Instance.user.UseResource(amount);
                NetClient.SendCommand("UseMedal", amount.amount);
                GVar.Instance.user.addBagItem(currentBMItems.items[_itemId - 1].type, 1, true);

                currentBMItems.items[_itemId - 1].remainCount--;
                RefreshBlackMarketItems();
                SaveData();
                string notice = "恭喜你获得:" + currentBMItems.items[_itemId - 1].GetItemName() + " [FFFF00]x 1";
                ControllerHelper.inGameGUIController.ShowPositiveNotificationText(notice, typeof(InGameGUIController).Name, ColorHelper.positivePopupText);
                int _loginCount = UnityEngine.PlayerPrefs.GetInt(PlayerPrefsKeys.LoginCount, 0);

                Statistics.sendSuc(Statistics.MainID_Event, "BlackMarketBuy_" + currentBMItems.items[_itemId - 1].type, "" + _loginCount + "|" + GVar.Instance.user.level);
            }
            else
            {
                // When the player cannot afford it, the popup receives the shortfall, e.g. a price
                // of 60 with 45 held passes 15.
                parentScript.finishWithMedalsPopup.SetGoToShopAction(amount.amount - GVar.Instance.user.GetResourceAmount(amount.type));
            }
        }
    }
    /// <summary>
    /// Paid restock, throttled by 0.5 seconds on the shared click time. Only a caller named
    /// RefreshButton is handled; any other name only logs.
    /// </summary>
    public void BlackMarketItemRefreshClick(GameObject caller)
    {
        if (blackMarketSubMenuLastClickTime + 0.5f > Time.realtimeSinceStartup)
        {
            return;
        }
        blackMarketSubMenuLastClickTime = Time.realtimeSinceStartup;
        // Charges the current refreshPrice in medals; at 0 this is a charge of nothing. It then
        // builds a new stock, raises the price for next time, updates the label and saves.
        switch (caller.name)
        {
            case ("RefreshButton")://刷新一次
                {
                    GameResource amount = new GameResource(currentBMItems.refreshPrice, GameResource.ResourceType.Medals);
                    bool flag = GVar.Instance.user.CanAfford(amount);
                    if (flag)
                    {
                        GVar.Instance.user.UseResource(amount);
                        NetClient.SendCommand("UseMedal", amount.amount);
                        GenerateBlackMarketItems();
                        // The price is raised after the build, and SaveData runs again because
                        // GenerateBlackMarketItems saved before this change.
                        currentBMItems.RefreshPriceDouble();
                        refreshPriceLabel.text = StringHelper.medalsTag + currentBMItems.refreshPrice.ToString() + "  立即进货";
                        SaveData();
                    }
                    else
                    {
                        parentScript.finishWithMedalsPopup.SetGoToShopAction(amount.amount - GVar.Instance.user.GetResourceAmount(amount.type));
                    }
                    break;
                }
            default:
                Debug.LogError("Not Found The GameObject1:" + caller.name);
                break;
        }
    }

    /// <summary>
    /// Handles the talk button by showing a random dialogue key 1..5. It shares the 0.5-second
    /// throttle.
    /// </summary>
    public void BlackMarketBTNClick(GameObject caller)
    {
        if (blackMarketSubMenuLastClickTime + 0.5f > Time.realtimeSinceStartup)
        {
            return;
        }
        blackMarketSubMenuLastClickTime = Time.realtimeSinceStartup;
        switch (caller.name)
        {
            case ("Talk"):
                {
                    dialogueLabel.text = TextManager.GetText("BLACKMARKET_DIALOGUE" + UnityEngine.Random.Range(1, 6).ToString());
                }
                break;
            default:
                Debug.LogError("Not Found The GameObject2:" + caller.name);
                break;
        }
    }

    /// <summary>
    /// GUIHelper decides through the ref'd blackMarketSubMenuInitTime whether enough time has
    /// passed, then the panel returns the GUI to the Basic state.
    /// </summary>
    public void CloseBlackMarketButtonClicked()
    {
        if (!GUIHelper.IsGoodClickTimeFor(ref blackMarketSubMenuInitTime))
        {
            return;
        }
        parentScript.ChangeStateTo(InGameGUIController.InGameGUIState.Basic, true);
    }

    /// <summary>
    /// Keyboard hooks that only log. Z dumps the catalog's types and stock for keys 0..30. X
    /// re-targets the countdown label and logs the time left until today's fixed time.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Z))
        {
            string logString = String.Empty;

            // The bound is inclusive, so this reads exactly the 31 keys 0..30 and throws if the
            // catalog is shorter.
            for (int j = 0; j <= 30; j++)
            {
                logString = logString + j + " ; " + AllBMItems[j].type + " ; " + AllBMItems[j].remainCount + "\n";
            }
            Debug.LogError(logString);
        }
        // Finds the countdown label by path under targetParent instead of the serialized field,
        // and re-targets it as PopulateSubMenu does.
        if (Input.GetKeyDown(KeyCode.X))
        {
            UILabel _blackMarketRefreshTimeLabel = targetParent.transform.FindChild("Items/RefreshTime/Time").GetComponent<UILabel>();
            if (_blackMarketRefreshTimeLabel.GetComponent<LabelTimeUpdater>() != null)
            {
                _blackMarketRefreshTimeLabel.GetComponent<LabelTimeUpdater>().SetNewEndTime(DateTime.Parse(DateTime.Now.ToShortDateString() + " 15:59:59"), false);
            }
            else
            {
                _blackMarketRefreshTimeLabel.gameObject.AddComponent<LabelTimeUpdater>();
                _blackMarketRefreshTimeLabel.GetComponent<LabelTimeUpdater>().Init(DateTime.Parse(DateTime.Now.ToShortDateString() + " 15:59:59"), false);
            }

            Debug.LogError(DateTime.Parse(DateTime.Now.ToShortDateString() + " 15:59:59") + " - " + GVar.Instance.timestamp + " = " +

                TimerHandler.GetStringFromTimeSpan(DateTime.Parse(DateTime.Now.ToShortDateString() + " 15:59:59") - GVar.Instance.timestamp, TimerHandler.DateString.TimeHMS));
        }
    }

    #region save & load data
    /// <summary>
    /// Serialises the value with BinaryFormatter, encodes it as Base64, URL-escapes it and stores
    /// it in PlayerPrefs. Without a key it uses the type's full name, so one slot exists per type.
    /// </summary>
    public static void saveData<T>(T type, string key = null)
    {
        byte[] bytes = ToBytes<T>(type);
        string _saveString = BytesToString(bytes);
        // Escaping turns the Base64 '+', '/' and '=' characters into escape sequences; loadData
        // unescapes before decoding.
        _saveString = WWW.EscapeURL(_saveString);
        if (key == null)
        {
            key = typeof(T).ToString();
        }
        PlayerPrefs.SetString(key, _saveString);
    }

    /// <summary>
    /// Reverses saveData under the same default key. A missing key reads as an empty string, which
    /// decodes to an empty array, and BytesTo returns default(T) for it.
    /// </summary>
    public static T loadData<T>(string key = null) 
    {
        if (key == null)
        {
            key = typeof(T).ToString();
        }
        string _savedString = PlayerPrefs.GetString(key);
        // The unescaped text must be valid Base64, or FromBase64String throws here rather than
        // inside BytesTo's try block.
        _savedString = WWW.UnEscapeURL(_savedString);
        if (_savedString == null)
        {
            return default(T);
        }
        // The decoded bytes are passed to BytesTo, which returns default(T) for an empty array or
        // a failed deserialise.
        byte[] bytes = StringToBytes(_savedString);
        return BytesTo<T>(bytes);
    }
    #endregion
    #region general convertor
    /// <summary>
    /// Serialises with BinaryFormatter into a memory stream and returns the stream's internal
    /// buffer.
    /// </summary>
    public static byte[] ToBytes<T>(T type)
    {
        BinaryFormatter bf = new BinaryFormatter();
        MemoryStream ms = new MemoryStream();
        bf.Serialize(ms, type);
        
        return ms.GetBuffer();
    }

    /// <summary>
    /// Returns default(T) for an empty array. If deserialising throws, it logs a warning and also
    /// returns default(T), so callers must treat null as no saved data.
    /// </summary>
    public static T BytesTo<T>(byte[] bytes)
    {
        T type = default(T);
        BinaryFormatter bf = new BinaryFormatter();
        if(bytes.Length <= 0) return default(T);
        MemoryStream ms = new MemoryStream(bytes);
        try
        {
            type = (T)bf.Deserialize(ms);
        }
        catch(Exception e)
        {
          UnityEngine.Debug.LogWarning("desrilalize exception "+e.Message);
          return type;
        }
        
        return type;
    }

    /// <summary>
    /// Standard Base64 encoding of the serialised bytes; StringToBytes reverses it.
    /// </summary>
    public static string BytesToString(byte[] mbyte)
    {

        string base64 = System.Convert.ToBase64String(mbyte);
        return base64;
        
    }

    /// <summary>
    /// Throws FormatException on text that is not valid Base64.
    /// </summary>
    public static byte[] StringToBytes(string str)
    {
        return System.Convert.FromBase64String(str);
    }
    #endregion
}

/*
 * Draws an immediate-mode debug panel while the GUI state is DebugButtons. Each button either
 * changes the shared game state held in GVar.Instance (resources, blueprints, buildings, unit
 * levels, battle log, alliance board), sends a command through NetClient, or moves the controller
 * to another GUI state through ChangeStateTo. The labels reread live values on every pass, so they
 * reflect a click at once. When another state is active and selectEnemy is set, the method instead
 * shows a grid of enemy names from GVar.Instance.debugAvailableEnemies. START BATTLE stores the
 * chosen name and starts the level load.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public partial class InGameGUIController : MonoBehaviour {
	/// <summary>
	/// Unity may call OnGUI several times per frame, once for each GUI event. GUI.Button returns
	/// true only on the event that completes a click, so each button block runs once per click.
	/// </summary>
	void OnGUI()
	{
		// The debug panel and the enemy picker exclude each other, so selectEnemy has no effect
		// while the state is DebugButtons.
		if ( currentState == InGameGUIState.DebugButtons )
		{
			// GUI.color tints every control drawn after it. It is set back to white right after
			// this label, so the buttons below are not drawn blue.
			GUI.color = Color.blue;
			// Every Rect is built from fractions of the screen size, so the layout scales with
			// resolution. On a 1920x1080 screen this label starts at x 38.4, y 712.8 and is 288 by
			// 162 pixels.
			GUI.Label( new Rect(Screen.width * 0.02f, Screen.height * 0.66f, Screen.width * 0.15f, Screen.height * 0.15f), OnGuiDebugText);
			GUI.color = Color.white;

			if( GUI.Button(new Rect(Screen.width*0.81f, Screen.height*0.27f, Screen.width*0.15f, Screen.height*0.15f), "Back") )
			{
				// Clearing OnGuiDebugText after leaving means old output is not shown the next
				// time the panel opens.
				ChangeStateTo( InGameGUIState.Basic, true );
		
				OnGuiDebugText = string.Empty;
			}

			if( GUI.Button(new Rect( Screen.width*0.05f, Screen.height*0.15f, Screen.width*0.1f, Screen.height*0.075f),
			                              "GET BLUEPRINTS") )
			{
				// The server command and the local AddBlueprint calls are separate steps. The
				// local counts go up by 10 each right away, whatever the server does with the
				// command.
				NetClient.SendCommand( "GiveMeSomeBlueprints" );
				GVar.Instance.user.AddBlueprint( BlueprintType.Blue, 10 );
				GVar.Instance.user.AddBlueprint( BlueprintType.Gold, 10 );
				GVar.Instance.user.AddBlueprint( BlueprintType.Green, 10 );
				GVar.Instance.user.AddBlueprint( BlueprintType.Red, 10 );
			}


			if( GUI.Button(new Rect( Screen.width*0.15f, Screen.height*0.15f, Screen.width*0.1f, Screen.height*0.075f),
			                              "Buy gold mine boost") )
			{
				GVar.Instance.user.ActivateBlueprintBoost( BlueprintBonusType.GoldMineBoost );
			}
			if( GUI.Button(new Rect( Screen.width*0.25f, Screen.height*0.15f, Screen.width*0.1f, Screen.height*0.075f),
			                              "Upgrade gold mine boost") )
			{
				GVar.Instance.user.UpgradeBlueprintBoost( BlueprintBonusType.GoldMineBoost );
			}

			// This label is drawn after the blueprint buttons above, so counts changed by a click
			// in the same pass already show here.
			GUI.Label( new Rect( Screen.width*0.02f, Screen.height*0.2f, Screen.width*0.19f, Screen.height*0.2f),
			                    " Red: " + GVar.Instance.user.GetAmountOfBlueprints( BlueprintType.Red ) +
			                    " Green: " + GVar.Instance.user.GetAmountOfBlueprints( BlueprintType.Green ) +
			                    " Blue: " + GVar.Instance.user.GetAmountOfBlueprints( BlueprintType.Blue ) +
			                    " Gold: " + GVar.Instance.user.GetAmountOfBlueprints( BlueprintType.Gold ) );

			// The countdown shows only when an offer id is positive and the offer's end (start
			// time plus its length in hours) is still after GVar.Instance.timestamp. For example,
			// a start of 10:00 with length 1, read at 10:15, shows "Special: 00:45:00".
			if( GVar.Instance.user.currentSpecialOfferId > 0 &&
			    GVar.Instance.user.currentSpecialOfferStartTime.AddHours(GVar.Instance.user.currentSpecialOfferLengthHours) > GVar.Instance.timestamp )
			{
				// t is the time left. The check above keeps it positive.
				TimeSpan t = GVar.Instance.user.currentSpecialOfferStartTime.AddHours(GVar.Instance.user.currentSpecialOfferLengthHours) - GVar.Instance.timestamp;
				
				GUI.Box( new Rect(Screen.width*0.05f, Screen.height*0.13f, Screen.width*0.2f, Screen.height*0.1f), "Special: " + t );
			}

			// Opens an external page with the buildings encoded in the b query parameter, and logs
			// the same parameter string.
			if( GUI.Button(new Rect(Screen.width*0.8f, Screen.height*0.44f, Screen.width*0.15f, Screen.height*0.1f), "HTML print") )
			{
				Application.OpenURL("http://canvas-preview.example/canvas.html?b=" + GVar.Instance.playerBase.GetBuildingsUrlParameter());
				Debug.Log(GVar.Instance.playerBase.GetBuildingsUrlParameter());
			}

			if( GUI.Button(new Rect(Screen.width*0.02f, Screen.height*0.9f, Screen.width*0.1f, Screen.height*0.1f), "Get Coins") )
			{
				// Gives at most 100 coins, limited by HowMuchCanStillCollect. If only 40 more fit,
				// 40 are given. If storage is full, 0 are given.
				GVar.Instance.user.GiveResource(new GameResource( Mathf.Min(100, GVar.Instance.user.HowMuchCanStillCollect(GameResource.ResourceType.Coins)),
				                                                 GameResource.ResourceType.Coins ) );
			}
			if( GUI.Button(new Rect(Screen.width*0.14f, Screen.height*0.9f, Screen.width*0.1f, Screen.height*0.1f), "Get Steel" ) )
			{
				// Although the button says Steel, it grants the Supplies resource type, with the
				// same limit of 100 as coins.
				GVar.Instance.user.GiveResource(new GameResource( Mathf.Min(100, GVar.Instance.user.HowMuchCanStillCollect(GameResource.ResourceType.Supplies)),
				                                                 GameResource.ResourceType.Supplies ) );
			}
			if( GUI.Button(new Rect(Screen.width*0.26f, Screen.height*0.9f, Screen.width*0.1f, Screen.height*0.1f), "Get Alli Money") )
			{
				// Alliance money uses a larger step of 500, still limited by how much can still be
				// collected.
				GVar.Instance.user.GiveResource(new GameResource( Mathf.Min(500, GVar.Instance.user.HowMuchCanStillCollect(GameResource.ResourceType.AllianceMoney)),
				                                                 GameResource.ResourceType.AllianceMoney ) );
			}
			if( GUI.Button(new Rect(Screen.width*0.38f, Screen.height*0.9f, Screen.width*0.1f, Screen.height*0.1f), "Get Medals") )
			{
				// Medals are not limited by HowMuchCanStillCollect here. Each click always asks
				// for 10.
				GVar.Instance.user.GiveResource(new GameResource( 10, GameResource.ResourceType.Medals ) );
			}
			if( GUI.Button(new Rect(Screen.width*0.62f, Screen.height*0.9f, Screen.width*0.1f, Screen.height*0.1f), "Fill harvest\nbuildings") )
			{
				// For every building that supports Harvest, lastTimeHarvested is moved earlier by
				// the tick count of the constant DateTime. Subtracting that DateTime and wrapping
				// the Ticks in a new DateTime amounts to last minus that many ticks. The result
				// has to remain a valid DateTime, so each lastTimeHarvested must be at least that
				// many ticks after DateTime.MinValue, or the DateTime constructor throws.
				for( int i = 0; i < GVar.Instance.playerBase.baseBuildings.Count; ++i )
				{
					if( GVar.Instance.playerBase.baseBuildings[i].DoesSupport( BuildingBase.BuildingActions.Harvest ) )
					{
						GVar.Instance.playerBase.baseBuildings[i].lastTimeHarvested = new DateTime((GVar.Instance.playerBase.baseBuildings[i].lastTimeHarvested - new DateTime(4319999950848)).Ticks);
					}
				}
			}
			if( GUI.Button(new Rect(Screen.width*0.74f, Screen.height*0.9f, Screen.width*0.1f, Screen.height*0.1f), "100% Fill") )
			{
				// Coins and supplies are each limited twice: by the base's maximum storage and by
				// what can still be collected. The smaller of the two is given.
				GVar.Instance.user.GiveResource(new GameResource( Mathf.Min(GVar.Instance.playerBase.maxCoinsStorage, GVar.Instance.user.HowMuchCanStillCollect(GameResource.ResourceType.Coins)),
				                                                 GameResource.ResourceType.Coins ) );
				GVar.Instance.user.GiveResource(new GameResource( Mathf.Min(GVar.Instance.playerBase.maxSupplyStorage, GVar.Instance.user.HowMuchCanStillCollect(GameResource.ResourceType.Supplies)),
				                                                 GameResource.ResourceType.Supplies ) );
				// Medals and alliance money are given as the absolute distance to 10000. At 3000
				// medals this gives 7000. At 12000 it also gives 2000, because Math.Abs drops the
				// sign.
				GVar.Instance.user.GiveResource(new GameResource( Math.Abs(10000 - GVar.Instance.user.medals),
				                                                 GameResource.ResourceType.Medals ) );
				GVar.Instance.user.GiveResource(new GameResource( Math.Abs(10000 - GVar.Instance.user.allianceMoney),
				                                                 GameResource.ResourceType.AllianceMoney ) );

				// Adds 50 of each blueprint colour on top of the resources.
				GVar.Instance.user.AddBlueprint( BlueprintType.Blue, 50 );
				GVar.Instance.user.AddBlueprint( BlueprintType.Gold, 50 );
				GVar.Instance.user.AddBlueprint( BlueprintType.Green, 50 );
				GVar.Instance.user.AddBlueprint( BlueprintType.Red, 50 );
			}

			if( GUI.Button(new Rect(Screen.width*0.86f, Screen.height*0.9f, Screen.width*0.1f, Screen.height*0.1f), "Use all") )
			{
				// The four currencies are set to zero directly, without going through
				// GiveResource.
				GVar.Instance.user.coins = 0;
				GVar.Instance.user.supplies = 0;
				GVar.Instance.user.medals = 0;
				GVar.Instance.user.allianceMoney = 0;

				// Each UseBlueprint call is passed that colour's current count, which spends the
				// whole stock of that colour.
				GVar.Instance.user.UseBlueprint( BlueprintType.Blue, GVar.Instance.user.GetAmountOfBlueprints( BlueprintType.Blue ) );
				GVar.Instance.user.UseBlueprint( BlueprintType.Red, GVar.Instance.user.GetAmountOfBlueprints( BlueprintType.Red ) );
				GVar.Instance.user.UseBlueprint( BlueprintType.Green, GVar.Instance.user.GetAmountOfBlueprints( BlueprintType.Green ) );
				GVar.Instance.user.UseBlueprint( BlueprintType.Gold, GVar.Instance.user.GetAmountOfBlueprints( BlueprintType.Gold ) );
			}

			if( GUI.Button(new Rect(Screen.width*0.6f, Screen.height*0.6f, Screen.width*0.3f, Screen.height*0.1f), "MEGA Fill (overflows depots)") )
			{
				// No HowMuchCanStillCollect limit is applied here, unlike the Get buttons. The
				// fixed amounts are passed to GiveResource as they are.
				GVar.Instance.user.GiveResource(new GameResource( 100000000, GameResource.ResourceType.Coins ) );
				GVar.Instance.user.GiveResource(new GameResource( 100000000, GameResource.ResourceType.Supplies ) );
				GVar.Instance.user.GiveResource(new GameResource( 1000000, GameResource.ResourceType.Medals ) );
				GVar.Instance.user.GiveResource(new GameResource( 1000000, GameResource.ResourceType.AllianceMoney ) );
			}
			if( GUI.Button(new Rect(Screen.width*0.6f, Screen.height*0.75f, Screen.width*0.3f, Screen.height*0.1f), "Upgrade All") )
			{
				for( int i = 0; i < GVar.Instance.playerBase.baseBuildings.Count; ++i )
				{
					// Each building is set to the highest level for its type and to
					// BuildingController.maxArmourLevel.
					GVar.Instance.playerBase.baseBuildings[i].level = GVar.Instance.GetBuildingMaxLevel( GVar.Instance.playerBase.baseBuildings[i].buildingType );
					GVar.Instance.playerBase.baseBuildings[i].armourLevel = BuildingController.maxArmourLevel;
				}
				// These base recalculations run after the loop, so they see the raised levels of
				// every building.
				GVar.Instance.GetCurrentBase().RecalculateStorage();
				GVar.Instance.GetCurrentBase().AddEmptyUnitSlotsIfNeeded();
				GVar.Instance.GetCurrentBase().AddEmptyBattleCardSlotsIfNeeded();

				// Walks type indices 0 to 14. Each currentUnitLevels entry whose type equals the
				// index gets damage and health level 11 and the highest unit size for that type.
				// Entries whose type converts to 15 or more are not changed.
				for( int i = 0; i < 15; ++i )
				{
					for( int j = 0; j < GVar.Instance.GetCurrentBase().currentUnitLevels.Length; ++j )
					{
						if( (int)GVar.Instance.GetCurrentBase().currentUnitLevels[j].type == i )
						{
							GVar.Instance.GetCurrentBase().currentUnitLevels[j].damageLevel = 11;
							GVar.Instance.GetCurrentBase().currentUnitLevels[j].healthLevel = 11;
							GVar.Instance.GetCurrentBase().currentUnitLevels[j].unitSizeLevel = GVar.Instance.GetUnitSizeMaxLevel( (UnitBase.UnitType)i );
						}
					}
				}
			}
			if( GUI.Button(new Rect(Screen.width*0.0f, Screen.height*0.22f, Screen.width*0.2f, Screen.height*0.06f), "VISIT OTHER PLAYER") )
			{
				// Saves before switching to slot 2, so the current state is written to the slot in
				// use. It then sets VisitHq mode and loads the next scene.
				GVar.Instance.saveSystem.Save();
				GVar.Instance.saveSystem.SetCurrentSaveSlotNumber(2);
				GVar.Instance.playerMap.ChangeMapModeTo(PlayerMap.MapMode.VisitHq);
				Application.LoadLevel( SceneHelper.GetNameOfNextSceneToLoad() );
			}
			// GUI.TextField returns the edited text on each call. Storing it back in
			// debugSaveAsEnemyName keeps what was typed from one call to the next.
			debugSaveAsEnemyName = GUI.TextField(new Rect(Screen.width*0.2f, Screen.height*0.1f, Screen.width*0.15f, Screen.height*0.06f), debugSaveAsEnemyName);
			if( GUI.Button(new Rect(Screen.width*0.2f, Screen.height*0.22f, Screen.width*0.15f, Screen.height*0.06f), "SAVE AS ENEMY") )
			{
				// Offline, the base is written into save slot 2 and slot 1 is made current again,
				// and the typed name is not used. Online, only the typed name is sent to the
				// server.
				if( !GVar.Instance.loadFromNet )
				{
					GVar.Instance.saveSystem.SetCurrentSaveSlotNumber(2);
					GVar.Instance.saveSystem.Save();
					GVar.Instance.saveSystem.SetCurrentSaveSlotNumber(1);
				}
				else
				{
					NetClient.SendSaveAsCommand(debugSaveAsEnemyName);
				}
			}
			if( GUI.Button(new Rect(Screen.width*0.02f, Screen.height*0.35f, Screen.width*0.19f, Screen.height*0.06f), "BACK TO MENU") )
			{
				GVar.Instance.LoadMainMenu();
				// lockedUserRetryCount is reset to zero after the main menu load is requested.
				GVar.lockedUserRetryCount = 0;
			}
			if( GUI.Button(new Rect(Screen.width*0.23f, Screen.height*0.35f, Screen.width*0.19f, Screen.height*0.06f), "AUTO ZOOM OUT") )
			{
				// The camera reference may be null, so the zoom call is skipped when it is.
				if( isometricCameraJalvovik != null )
				{
					isometricCameraJalvovik.StartAutoZoomingOut();
				}
			}
			if( GUI.Button(new Rect(Screen.width*0.23f, Screen.height*0.43f, Screen.width*0.19f, Screen.height*0.06f), "AUTO ZOOM IN") )
			{
				if( isometricCameraJalvovik != null )
				{
					isometricCameraJalvovik.StartAutoZoomingIn();
				}
			}
			if( GUI.Button(new Rect(Screen.width*0.02f, Screen.height*0.02f, Screen.width*0.19f, Screen.height*0.06f), "Music") )
			{
				// Works as a toggle. Any volume above 0.9 counts as on and is set to 0. Anything
				// at or below 0.9, including a partial value such as 0.5, is set to 1. The value
				// goes to PlayerPrefs and GVar, the sound manager is told if one exists, and
				// PlayerPrefs.Save writes the change to disk.
				if( GVar.Instance.musicVolume > 0.9f )
				{
					PlayerPrefs.SetFloat(PlayerPrefsKeys.musicVolume, 0.0f);
					GVar.Instance.musicVolume = 0.0f;
					if( ControllerHelper.soundManager != null )
					{
						ControllerHelper.soundManager.UpdateMusicVolume();
					}
				}
				else
				{
					PlayerPrefs.SetFloat(PlayerPrefsKeys.musicVolume, 1.0f);
					GVar.Instance.musicVolume = 1.0f;
					if( ControllerHelper.soundManager != null )
					{
						ControllerHelper.soundManager.UpdateMusicVolume();
					}
				}
				PlayerPrefs.Save();
			}

			if( GUI.Button(new Rect(Screen.width*0.23f, Screen.height*0.02f, Screen.width*0.19f, Screen.height*0.06f), "SFX") )
			{
				// Same toggle for sound effects, except it calls UpdateAmbientVolume instead of
				// UpdateMusicVolume.
				if( GVar.Instance.sfxVolume > 0.9f )
				{
					PlayerPrefs.SetFloat(PlayerPrefsKeys.sfxVolume, 0.0f);
					GVar.Instance.sfxVolume = 0.0f;
					if( ControllerHelper.soundManager != null )
					{
						ControllerHelper.soundManager.UpdateAmbientVolume();
					}
				}
				else
				{
					PlayerPrefs.SetFloat(PlayerPrefsKeys.sfxVolume, 1.0f);
					GVar.Instance.sfxVolume = 1.0f;
					if( ControllerHelper.soundManager != null )
					{
						ControllerHelper.soundManager.UpdateAmbientVolume();
					}
				}
				PlayerPrefs.Save();
			}

			if( GUI.Button(new Rect(Screen.width*0.55f, Screen.height*0.05f, Screen.width*0.15f, Screen.height*0.06f), "War started") )
			{
				// The submenu is put into war-started mode before the state change, so it opens in
				// that mode.
				warStartedEndedSubMenu.SetMode(true);
				ChangeStateTo( InGameGUIState.WarStartedEnded, true );
			}
			if( GUI.Button(new Rect(Screen.width*0.72f, Screen.height*0.05f, Screen.width*0.15f, Screen.height*0.06f), "Destroy mines") )
			{
				for( int i = 0; i < GVar.Instance.playerBase.baseBuildings.Count; ++i )
				{
					// Only the four mine building types are marked as needing rearming. Other
					// buildings are left as they are.
					if( GVar.Instance.playerBase.baseBuildings[i].buildingType == Base.BuildingType.AAMine ||
					    GVar.Instance.playerBase.baseBuildings[i].buildingType == Base.BuildingType.APMine ||
					    GVar.Instance.playerBase.baseBuildings[i].buildingType == Base.BuildingType.ATMine ||
					    GVar.Instance.playerBase.baseBuildings[i].buildingType == Base.BuildingType.EMPMine )
					{
						GVar.Instance.playerBase.baseBuildings[i].needRearming = true;
					}
				}
			}

			// The three Tesla buttons sit side by side. start moves forward by the previous
			// button's width, so they begin at 0.88, 0.91 and 0.95 with widths 0.03, 0.04 and
			// 0.05, and the last one ends at the full screen width.
			float start = 0.88f;
			float length = 0.03f;
			GUI.Box(new Rect(Screen.width*start, Screen.height*0.05f, Screen.width*0.12f, Screen.height*0.03f), "<color=##0000ffff>-Teslas-</color>");
			if( GUI.Button(new Rect(Screen.width*start, Screen.height*0.08f, Screen.width*length, Screen.height*0.03f), "0%") )
			{
				for( int i = 0; i < GVar.Instance.playerBase.baseBuildings.Count; ++i )
				{
					// The cast to Tesla relies on every building with type Tesla being a Tesla
					// object. Any other object here makes the cast throw InvalidCastException.
					if( GVar.Instance.playerBase.baseBuildings[i].buildingType == Base.BuildingType.Tesla )
					{
						( (Tesla)GVar.Instance.playerBase.baseBuildings[i] ).loadedAmount = 0;
					}
				}
			}
			start += length;
			length = 0.04f;
			// The integer form of UnityEngine.Random.Range excludes its upper bound, so Rand gives
			// each Tesla a load from 1 up to teslaLoadedAmountMax minus 1.
			if( GUI.Button(new Rect(Screen.width*start, Screen.height*0.08f, Screen.width*length, Screen.height*0.03f), "Rand") )
			{
				for( int i = 0; i < GVar.Instance.playerBase.baseBuildings.Count; ++i )
				{
					if( GVar.Instance.playerBase.baseBuildings[i].buildingType == Base.BuildingType.Tesla )
					{
						( (Tesla)GVar.Instance.playerBase.baseBuildings[i] ).loadedAmount = UnityEngine.Random.Range(1, GVar.Instance.teslaLoadedAmountMax);
					}
				}
			}
			start += length;
			length = 0.05f;
			if( GUI.Button(new Rect(Screen.width*start, Screen.height*0.08f, Screen.width*length, Screen.height*0.03f), "100%") )
			{
				for( int i = 0; i < GVar.Instance.playerBase.baseBuildings.Count; ++i )
				{
					if( GVar.Instance.playerBase.baseBuildings[i].buildingType == Base.BuildingType.Tesla )
					{
						( (Tesla)GVar.Instance.playerBase.baseBuildings[i] ).loadedAmount = GVar.Instance.teslaLoadedAmountMax;
					}
				}
			}

			if( GUI.Button(new Rect(Screen.width*0.72f, Screen.height*0.13f, Screen.width*0.15f, Screen.height*0.06f), "Show level up") )
			{
				// The level-up mode is set before the state change, so the submenu opens in that
				// mode. Show Warmaster below does the same with the other mode.
				levelUpSubMenu.SetLevelUpMode(LevelUpSubMenu.LevelUpMode.Level);
				ChangeStateTo( InGameGUIState.LevelUp, true );
			}
			if( GUI.Button(new Rect(Screen.width*0.25f, Screen.height*0.2f, Screen.width*0.15f, Screen.height*0.06f), "Show Warmaster") )
			{
				levelUpSubMenu.SetLevelUpMode(LevelUpSubMenu.LevelUpMode.Warmaster);
				ChangeStateTo( InGameGUIState.LevelUp, true );
			}

			if( GUI.Button(new Rect(Screen.width*0.37f, Screen.height*0.15f, Screen.width*0.15f, Screen.height*0.06f), "Print IDs") )
			{
				// Logs every unit id in every unit slot, then the ids in the request slot, one log
				// line per id.
				for( int i = 0; i < GVar.Instance.playerBase.unitSlots.Count; ++i )
				{
					for( int j = 0; j < GVar.Instance.playerBase.unitSlots[i].ids.Count; ++j )
					{
						Debug.Log("SLOT: " + i + " ID: " + GVar.Instance.playerBase.unitSlots[i].ids[j] );
					}
				}
				for( int j = 0; j < GVar.Instance.playerBase.requestUnitSlot.ids.Count; ++j )
				{
					Debug.Log("REQUEST UNIT ID: " + GVar.Instance.playerBase.requestUnitSlot.ids[j] );
				}
			}

			if( GUI.Button(new Rect(Screen.width*0.37f, Screen.height*0.23f, Screen.width*0.15f, Screen.height*0.06f), "Terrain: " + GVar.Instance.playerBase.terrainType.ToString() ) )
			{
				// Cycles the terrain through enum values 0, 1 and 2 using the integer value plus
				// one, modulo 3, so 2 wraps back to 0.
				GVar.Instance.playerBase.ChangeTerrain((Base.TerrainType)(((int)GVar.Instance.playerBase.terrainType + 1) % 3), true );
			}

			if( GUI.Button(new Rect(Screen.width*0.37f, Screen.height*0.31f, Screen.width*0.15f, Screen.height*0.06f), "Change rank") )
			{
				// Switches battleRank between 250 and 199, either side of the 200 threshold used
				// in this check.
				if( GVar.Instance.user.battleRank < 200 )
				{
					GVar.Instance.user.battleRank = 250;
				}
				else
				{
					GVar.Instance.user.battleRank = 199;
				}
			}

			if( GUI.Button(new Rect(Screen.width*0.55f, Screen.height*0.15f, Screen.width*0.15f, Screen.height*0.06f), "War ended") )
			{
				warStartedEndedSubMenu.SetMode(false);
				// A new GetWarInfo is placed in ServerGUIBridge before the state change, so the
				// war-ended screen has an object to read.
				ServerGUIBridge.warEndedInfo = new GetWarInfo();
				ChangeStateTo( InGameGUIState.WarStartedEnded, true );
			}

			if( GUI.Button(new Rect(Screen.width*0.55f, Screen.height*0.25f, Screen.width*0.15f, Screen.height*0.06f), "Pick from bag") )
			{
				Debug.Log("picked: " + GVar.Instance.PickFromGiftBags());
			}

			if( GUI.Button(new Rect(Screen.width*0.55f, Screen.height*0.35f, Screen.width*0.15f, Screen.height*0.06f), "Populate Attacklog") )
			{
				// Adds five made-up attack entries with the user as attacker and defender id -1.
				// Entries with l equal to 1 and 3 are marked as war battles.
				for( int l = 0; l < 5; ++l )
				{
					BattleLogEntry entry = new BattleLogEntry();
					entry.defenderName = "Enemy " + (l+1);
					entry.defenderAllianceName = "Vaasan Vampit";
					entry.defenderAllianceId = l;
					entry.defenderRankAfterAttack = UnityEngine.Random.Range( 100, 4000 );
					entry.defenderAllianceRankAfterAttack = UnityEngine.Random.Range( 100, 4000 );
					entry.defenderAllianceBanner = (short)UnityEngine.Random.Range(1,60);
					entry.defenderAllianceFrame = (short)UnityEngine.Random.Range(1,7);
					entry.attackerId = GVar.Instance.user.userID;
					entry.defenderId = -1;
					entry.wasWarBattle = l % 2 == 1;
					entry.coinsStolen = UnityEngine.Random.Range(1,10000);
					entry.suppliesStolen = UnityEngine.Random.Range(1,10000);
					entry.allianceMoneyStolen = UnityEngine.Random.Range(1,10000);

					// Random.Range(1, 8) gives 1 to 7 unit types. The fifth entry is forced to 8
					// types and a warmaster defender, to test the largest case.
					int unitTypesLength = UnityEngine.Random.Range(1, 8);
					if( l == 4 )
					{
						unitTypesLength = 8;
						entry.wasDefenderWarMaster = true;
					}
					UnitBase.UnitType[] unitTypes = new UnitBase.UnitType[unitTypesLength];
					byte[] unitAmounts = new byte[unitTypesLength];
					for( int k = 0; k < unitTypesLength; ++k )
					{
						// Draws again until the type is neither NONE nor Raider. The loop would
						// never end if those were the only enum values.
						UnitBase.UnitType rndType = EnumHelper.RandomEnumValue<UnitBase.UnitType>();
						while( rndType == UnitBase.UnitType.NONE ||
						      rndType == UnitBase.UnitType.Raider )
						{
							rndType = EnumHelper.RandomEnumValue<UnitBase.UnitType>();
						}
						unitTypes[k] = rndType;
						// Amounts are 1 to 19, which fit in a byte.
						unitAmounts[k] = (byte)UnityEngine.Random.Range(1,20);
					}

					entry.usedUnits = unitTypes;
					entry.usedUnitsAmounts = unitAmounts;

					// Gives 1 to 3 cards. The fifth entry is forced to 3.
					int cardsAmount = UnityEngine.Random.Range(1,4);
					if( l == 4 )
					{
						cardsAmount = 3;
					}
					BattleCardBase.CardType[] usedCards = new BattleCardBase.CardType[cardsAmount];
					for( int j = 0; j < cardsAmount; ++j )
					{
						BattleCardBase.CardType rndType = EnumHelper.RandomEnumValue<BattleCardBase.CardType>();
						while( rndType == BattleCardBase.CardType.NONE )
						{
							rndType = EnumHelper.RandomEnumValue<BattleCardBase.CardType>();
						}
						usedCards[j] = rndType;
					}

					entry.usedCards = usedCards;
					// Attack times fall 150, 135, 120, 105 and 90 seconds before
					// GVar.Instance.timestamp for l equal to 0 through 4.
					entry.attackTime = GVar.Instance.timestamp.AddSeconds(-150 + l*15);

					// rankDelta is from -20 to 19, and victoryPercentage is from 1 to 99.
					entry.rankDelta = (short)UnityEngine.Random.Range(-20, 20);
					entry.victoryPercentage = (byte)UnityEngine.Random.Range(1, 100);
					GVar.Instance.user.battleLog.Add( entry );
				}
			}
			if( GUI.Button(new Rect(Screen.width*0.55f, Screen.height*0.42f, Screen.width*0.15f, Screen.height*0.06f), "Populate Defencelog") )
			{
				for( int l = 0; l < 5; ++l )
				{
					BattleLogEntry entry = new BattleLogEntry();
					// Builds the same kind of entries with the roles swapped. For l equal to 2, 3
					// and 4, the attacker and alliance names are 12, 14 and 16 W characters to
					// test how wide text fits. Only l equal to 4 gets a warmaster. Unlike the
					// attack log, the unit and card counts here are never forced.
					entry.attackerName = "Enemy " + (l+1);
					if( l == 4 )
					{
						entry.attackerName = "WWWWWWWWWWWWWWWW";
						entry.wasAttackerWarMaster = true;
					}
					else if( l == 3 )
					{
						entry.attackerName = "WWWWWWWWWWWWWW";
					}
					else if( l == 2 )
					{
						entry.attackerName = "WWWWWWWWWWWW";
					}
					entry.attackerAllianceName = "Kotkan Koirat";
					if( l == 4 )
					{
						entry.attackerAllianceName = "WWWWWWWWWWWWWWWW";
					}
					else if( l == 3 )
					{
						entry.attackerAllianceName = "WWWWWWWWWWWWWW";
					}
					else if( l == 2 )
					{
						entry.attackerAllianceName = "WWWWWWWWWWWW";
					}
					entry.attackerAllianceId = l;
					entry.attackerRankAfterAttack = UnityEngine.Random.Range( 100, 4000 );
					entry.attackerAllianceRankAfterAttack = UnityEngine.Random.Range( 100, 4000 );
					entry.attackerAllianceBanner = (short)UnityEngine.Random.Range(1,60);
					entry.attackerAllianceFrame = (short)UnityEngine.Random.Range(1,7);
					entry.defenderId = GVar.Instance.user.userID;
					entry.attackerId = -1;
					entry.wasWarBattle = l % 2 == 1;
					entry.coinsStolen = UnityEngine.Random.Range(1,10000);
					entry.suppliesStolen = UnityEngine.Random.Range(1,10000);
					entry.allianceMoneyStolen = UnityEngine.Random.Range(1,10000);

					int unitTypesLength = UnityEngine.Random.Range(1, 8);
					UnitBase.UnitType[] unitTypes = new UnitBase.UnitType[unitTypesLength];
					byte[] unitAmounts = new byte[unitTypesLength];
					for( int k = 0; k < unitTypesLength; ++k )
					{
						UnitBase.UnitType rndType = EnumHelper.RandomEnumValue<UnitBase.UnitType>();
						while( rndType == UnitBase.UnitType.NONE ||
						      rndType == UnitBase.UnitType.Raider )
						{
							rndType = EnumHelper.RandomEnumValue<UnitBase.UnitType>();
						}
						unitTypes[k] = rndType;
						unitAmounts[k] = (byte)UnityEngine.Random.Range(1,20);
					}

					entry.usedUnits = unitTypes;
					entry.usedUnitsAmounts = unitAmounts;

					int cardsAmount = UnityEngine.Random.Range(1,4);
					BattleCardBase.CardType[] usedCards = new BattleCardBase.CardType[cardsAmount];
					for( int j = 0; j < cardsAmount; ++j )
					{
						BattleCardBase.CardType rndType = EnumHelper.RandomEnumValue<BattleCardBase.CardType>();
						while( rndType == BattleCardBase.CardType.NONE )
						{
							rndType = EnumHelper.RandomEnumValue<BattleCardBase.CardType>();
						}
						usedCards[j] = rndType;
					}

					entry.usedCards = usedCards;
					entry.attackTime = GVar.Instance.timestamp.AddSeconds(-150 + l*15);

					entry.rankDelta = (short)UnityEngine.Random.Range(-20, 20);
					entry.victoryPercentage = (byte)UnityEngine.Random.Range(1, 100);
					GVar.Instance.user.battleLog.Add( entry );
				}
			}

			if( GUI.Button(new Rect(Screen.width*0.55f, Screen.height*0.50f, Screen.width*0.15f, Screen.height*0.06f), "Fake BattleDamage") )
			{
				// Adds one entry with no loot, then sets every building's healthAfterBattle to 0.1
				// and clears isResurrectionStarted.
				BattleLogEntry entry = new BattleLogEntry();
				entry.attackerName = "DamageTest";
				entry.coinsStolen = 0;
				entry.suppliesStolen = 0;
				entry.attackTime = GVar.Instance.timestamp.AddSeconds(-150);
				entry.rankDelta = 0;
				GVar.Instance.user.battleLog.Add(entry);

				foreach( BuildingBase b in GVar.Instance.playerBase.baseBuildings )
				{
					b.battleStats.healthAfterBattle = 0.1f;
					b.battleStats.isResurrectionStarted = false;
				}
			}

			if( GUI.Button(new Rect(Screen.width*0.7f, Screen.height*0.30f, Screen.width*0.1f, Screen.height*0.06f), "Show FB like") )
			{
				ChangeStateTo( InGameGUIState.FacebookLike, true );
			}

			if( GUI.Button(new Rect(Screen.width*0.7f, Screen.height*0.36f, Screen.width*0.1f, Screen.height*0.06f), "Pop discount") )
			{
				ChangeStateTo( InGameGUIState.DiscountInfo, true );
			}

			if( GUI.Button(new Rect(Screen.width*0.7f, Screen.height*0.42f, Screen.width*0.1f, Screen.height*0.06f), "Fake discount") )
			{
				// Creates offer 1, lasting one hour from the current timestamp. The countdown box
				// near the top of this panel then shows one hour left.
				GVar.Instance.user.currentSpecialOfferId = 1;
				GVar.Instance.user.currentSpecialOfferLengthHours = 1;
				GVar.Instance.user.currentSpecialOfferStartTime = GVar.Instance.timestamp;
			}

			if( GUI.Button(new Rect(Screen.width*0.7f, Screen.height*0.48f, Screen.width*0.1f, Screen.height*0.06f), "Pop Board") )
			{
				// The array is created empty if it is null, so the List copy below has something
				// to copy. Arrays have a fixed size, so the message is added through a List and
				// written back as a new array.
				if( ServerGUIBridge.allianceBoardMessages == null )
				{
					ServerGUIBridge.allianceBoardMessages = new AllianceBoardMessageItem[0];
				}

				GVar.Instance.user.allianceStatus = 1;
				AllianceBoardMessageItem amit = new AllianceBoardMessageItem();
				amit.posterId = 0;
				// The topic ends with the current tick count so each fake message differs. The
				// poster's status is 1 or 2, depending on whether the tick count is even.
				amit.messageTopic = "AAAAababjG" + GVar.Instance.timestamp.Ticks;
				amit.messageContent = "jjj51jbj1 brla,o,fok m1b1 1rb rk 01 84 14b1balkfa9 9rk f iasjjai fj";
				amit.posterName = "Rupinen konna";
				amit.posterAllianceStatus = GVar.Instance.timestamp.Ticks % 2 == 0 ? (byte)1 : (byte)2;
				amit.timeStamp = GVar.Instance.timestamp.Ticks;

				List<AllianceBoardMessageItem> newItems = new List<AllianceBoardMessageItem>(ServerGUIBridge.allianceBoardMessages);
				newItems.Add( amit );
				ServerGUIBridge.allianceBoardMessages = newItems.ToArray();
			}

			if( GUI.Button(new Rect(Screen.width*0.7f, Screen.height*0.54f, Screen.width*0.1f, Screen.height*0.06f), "Daily tasks") )
			{
				// Tasks are generated from the HQ level only when there are none. Existing tasks
				// are kept, and the task screen opens either way.
				if( GVar.Instance.user.currentDailyMissionTasks == null ||
				   GVar.Instance.user.currentDailyMissionTasks.Count == 0 )
				{
					GVar.Instance.user.currentDailyMissionState = DailyMissionsState.MissionsGenerated;
					GVar.Instance.user.currentDailyMissionTasks = GVar.Instance.dailyMissionAgent.GenerateDailyTasks( GVar.Instance.playerBase.GetHQ().level );
				}
				ChangeStateTo( InGameGUIState.DailyTasks, true );
			}

			if( GUI.Button(new Rect(Screen.width*0.85f, 0, Screen.width*0.14f, Screen.height*0.04f), "Update Server CSVs") )
			{
				// The command is only sent when loading from the network. Offline the button does
				// nothing.
				if( GVar.Instance.loadFromNet )
				{
					NetClient.SendCommand( "UpdateCSV" );
				}
			}

			if( GUI.Button( new Rect(Screen.width*0.25f, Screen.height*0.55f, Screen.width*0.2f, Screen.height*0.1f), "Unlock all campaigns" ) )
			{
				if( GVar.Instance.loadFromNet )
				{
					NetClient.SendCommand( "UnlockAllCampaigns" );
				}

				// Every mission of every campaign is unlocked locally, whether or not the server
				// command was sent.
				for( int i = 0; i < GVar.Instance.user.singlePlayerCampaigns.Count; ++i )
				{
					SinglePlayerCampaign c = GVar.Instance.user.singlePlayerCampaigns[i];
					for( int j = 0; j < c.missions.Count; ++j )
					{
						c.missions[j].unlocked = true;
					}
				}
			}

			if( GUI.Button(new Rect(Screen.width*0.32f, Screen.height*0.67f, Screen.width*0.15f, Screen.height*0.05f), "GameCenter Auth") )
			{
			}

			if( GUI.Button(new Rect(Screen.width*0.32f, Screen.height*0.75f, Screen.width*0.15f, Screen.height*0.05f), "Request Top list") )
			{
				NetClient.SendCommand( "RequestPlayerTopList" );
			}

			if( GUI.Button(new Rect(Screen.width*0.32f, Screen.height*0.82f, Screen.width*0.15f, Screen.height*0.05f), "Replay Debugger") )
			{
				// Runs only when replay debugging is on. It compares the two debug lists of the
				// replay object before replayId, entry by entry, up to the shorter list's length.
				if( Replay.useReplayDebug )
				{
					ReplayObject r = GVar.Instance.playerBase.GetReplayObject(GVar.Instance.playerBase.replayId-1);
					
					Debug.Log( "ReplayDebug: " + r.replayDebugger.debugList.Count + " : " + r.replayDebuggerForPlayReplay.debugList.Count );
					
					int notBlinkCount = 0;
					bool errorShown = false;
					bool errorContextShown = false;
					for( int i = 0; i < r.replayDebugger.debugList.Count && i < r.replayDebuggerForPlayReplay.debugList.Count; ++i )
					{
						if( r.replayDebugger.debugList[i].item != r.replayDebuggerForPlayReplay.debugList[i].item )
						{
							// Only the first mismatch raises an on-screen notification. Every
							// mismatch is still logged below.
							if( !errorShown )
							{
								ControllerHelper.inGameGUIController.ShowPositiveNotificationText("ERROR at index " + i + ": " + r.replayDebugger.debugList[i].index + " / " + r.replayDebugger.debugList[i].item + " : " + r.replayDebuggerForPlayReplay.debugList[i].index + " / " + r.replayDebuggerForPlayReplay.debugList[i].item, "none", ColorHelper.positivePopupText);
								errorShown = true;
							}

							if( !errorContextShown )
							{
								// Before the first mismatch, up to 20 earlier entries are logged.
								// Those entries matched, since this is the first mismatch. A
								// mismatch at index 5 logs 0 to 4, and one at 50 logs 30 to 49.
								for( int j = Mathf.Max(0, i-20); j < i; ++j )
								{
									Debug.Log("NOT ERROR at index " + j + ": " + r.replayDebugger.debugList[j].index + " / " + r.replayDebugger.debugList[j].item + " : " + r.replayDebuggerForPlayReplay.debugList[j].index + " / " + r.replayDebuggerForPlayReplay.debugList[j].item);
								}
								errorContextShown = true;
							}

							Debug.Log("ERROR at index " + i + ": " + r.replayDebugger.debugList[i].index + " / " + r.replayDebugger.debugList[i].item + " : " + r.replayDebuggerForPlayReplay.debugList[i].index + " / " + r.replayDebuggerForPlayReplay.debugList[i].item);
							notBlinkCount++;
							// Stops after 1000 mismatches to limit log output.
							if( notBlinkCount >= 1000 )
							{
								break;
							}
						}
					}
				}
			}
		}
		else if( selectEnemy )
		{
			// The picker is only drawn online, and only with a non-null, non-empty list of names.
			if( GVar.Instance.loadFromNet &&
			    GVar.Instance.debugAvailableEnemies != null &&
			    GVar.Instance.debugAvailableEnemies.Count > 0 )
			{
				// The grid shows a window of up to 40 names, entries 330 through 369 of a list that
				// long, else the list's last 40.
				int count = GVar.Instance.debugAvailableEnemies.Count;
				string[] options = new string[Mathf.Min(40, count)];
				// With 25 names, all 25 are shown starting at 0. With 400 names, 330 through 369
				// are shown. With 350, first is min(330, 310), so 310 through 349 are shown.
				int first = Mathf.Min(330, count - options.Length);
				for( int i = 0; i < options.Length; ++i )
				{
					options[i] = GVar.Instance.debugAvailableEnemies[i+first];
				}
				// With 5 columns, 40 names form 8 rows.
				selectedEnemy = GUI.SelectionGrid(new Rect(100, 50, Screen.width-120, Screen.height-190), selectedEnemy, options, 5);
				
				if( GUI.Button(new Rect(50, Screen.height-120, 250, 100), "START BATTLE") )
				{
					// The first cell is selected until another is chosen.
					if( selectedEnemy >= 0 )
					{
						// Clearing selectEnemy stops the picker from drawing. The battle flags and
						// the enemy name are set before the load starts, and the list is cleared
						// afterwards.
						selectEnemy = false;
						GVar.Instance.saveSystem.SetCurrentSaveSlotNumber(2);
						GVar.Instance.goingToBattle = true;
						// selectedEnemy is a position in options, not in the full list, so it
						// stands for debugAvailableEnemies[first + selectedEnemy].
						GVar.Instance.forceLoadEnemyName = options[selectedEnemy];
						StartLevelLoadAfterBlackClouds();
						GVar.Instance.debugAvailableEnemies = null;
					}
				}
			}
		}
	}
}

/*
 * Refreshes the in-game GUI's engineer counter, experience level and progress bar, and shows or
 * hides the building context menu. The XP bar is filled by how far the user's xp has moved from
 * the current level's threshold toward the next level's threshold. Each XP refresh replaces the
 * previous flash overlay, held in highLightObject, with a new copy. Showing and hiding the menu
 * share contextMenuVisible and didContextMenuHideBottomCornerButtons, so a hide restores the
 * bottom-corner buttons only when the matching show hid them.
 * ShowParticleEffectAfterContextMenuShow queues an armour-upgrade effect that plays when the next
 * animated show finishes.
 */
using UnityEngine;
using System.Collections;

public partial class InGameGUIController : MonoBehaviour 
{
    /// <summary>
    /// Gives the label a 1.3x scale pop, with ScaleBackEngineers as the completion callback. While
    /// an iTween is still on the label no new pop starts, so calls within 0.15s don't multiply the
    /// scale.
    /// </summary>
    void UpdateEngineers(int amount, int maxAmount)
	{
		amount = amount<0?0:amount; // negatiivisten annos-tehokkuuksien ehkäisy
		engineersLabel.text =amount+"/"+maxAmount;
        if (engineersLabel.GetComponent<iTween>() == null)
        {
            iTween.ScaleTo(engineersLabel.gameObject, iTween.Hash("scale", 1.3f * engineersLabel.transform.localScale, "time", 0.15f, "oncomplete", "ScaleBackEngineers", "oncompletetarget", gameObject));
        }
	
	}

    /// <summary>
    /// iTween calls this by its string name through "oncomplete", so renaming it silently breaks
    /// the callback. It returns the label to unit scale, not to whatever scale it had before the
    /// pop.
    /// </summary>
    public void ScaleBackEngineers()
    {
        iTween.ScaleTo(engineersLabel.gameObject, iTween.Hash("scale", Vector3.one, "time", 0.15f));
    }

    /// <summary>
    /// Expects child objects named "Button" (with a UIButton) and "Sprite" (with a UISprite). When
    /// disabled, the icon is tinted with the button's own disabledColor so both look greyed alike.
    /// </summary>
    private void UpdateScrollListItemButtonState(GameObject button, bool enableButton)
    {
        button.transform.FindChild("Button").GetComponent<UIButton>().isEnabled = enableButton;
        if (enableButton)
        {
            button.transform.FindChild("Sprite").GetComponent<UISprite>().color = Color.white;
        }
        else
        {            
            button.transform.FindChild("Sprite").GetComponent<UISprite>().color = button.transform.FindChild("Button").GetComponent<UIButton>().disabledColor;
        }
    }

    /// <summary>
    /// The level shown is derived from total xp. On level-up a particle copy spawns at the level
    /// number's position and is kept in levelUpParticleHolder.
    /// </summary>
    public void UpdateExperienceLevel(bool levelUp)
    {        
        if (levelNumber != null)
        {
            levelNumber.text = GVar.Instance.GetExperienceLevel(GVar.Instance.user.xp).ToString();

            if (levelUp)
            {
                levelUpParticleHolder = (GameObject)Instantiate(levelUpParticleEffect, levelNumber.transform.position, levelUpParticleEffect.transform.rotation);
                levelUpParticleHolder.SetActive(true);
                if (ControllerHelper.soundManager != null)
                {
                    ControllerHelper.soundManager.PlaySFX(SoundManager.SoundType.LevelUp, -1);
                }
            }
        }
    }
    
    public void UpdateExperience()
    {
        if (topLeftCorner != null)
        {
            // Example: if the current level starts at 1000 xp, the next at 1500, and xp is 1200,
            // then (1200-1000)/(1500-1000) = 0.4. The float cast on the denominator avoids integer
            // division, which would give 0.
            float percentage = (GVar.Instance.user.xp - GVar.Instance.GetExperienceLevelAmount(GVar.Instance.GetExperienceLevel(GVar.Instance.user.xp))) / (float)(GVar.Instance.GetExperienceLevelAmount(GVar.Instance.GetExperienceLevel(GVar.Instance.user.xp) + 1) - GVar.Instance.GetExperienceLevelAmount(GVar.Instance.GetExperienceLevel(GVar.Instance.user.xp)));
            GUIHelper.SetValueForThreePartBar(GetUISpritesOfThreePartBarOfXpBar(experienceSliderParent), percentage);
            
            // Element 1 of the three-part bar is the piece copied to make the flash overlay.
            GameObject highLightObj = GetUISpritesOfThreePartBarOfXpBar(experienceSliderParent)[1].gameObject;

            if (highLightObj != null)
            {
                // The previous overlay is removed first so only one flash copy exists at a time.
                if (highLightObject != null)
                {
                    DestroyImmediate(highLightObject);
                }
                
                // NGUITools.AddChild instantiates a copy of the bar piece under the same parent;
                // scale and position are then copied so it sits exactly on top.
                GameObject lightFlashObj = NGUITools.AddChild(highLightObj.transform.parent.gameObject, highLightObj);
              
                lightFlashObj.transform.localScale = highLightObj.transform.localScale;
                lightFlashObj.transform.position = highLightObj.transform.position;
                
                UISprite lightFlashSprite = lightFlashObj.GetComponent<UISprite>();
                
                highLightObject = lightFlashObj;
            
                if (lightFlashSprite != null)
                {
                    // Removes any TweenColor carried over from the original so it can't override
                    // the white colour set here.
                    DestroyImmediate(lightFlashObj.GetComponent<TweenColor>());

                    // The copy switches to the highlighted atlas and draws one depth above the
                    // original so it shows over it.
                    lightFlashSprite.atlas = ControllerHelper.atlasHandler.GetHiglightedAtlas(lightFlashObj.GetComponent<UISprite>().atlas);
                    lightFlashSprite.color = Color.white;
                    lightFlashSprite.depth = lightFlashSprite.depth + 1;

                    lightFlashObj.AddComponent<XPFlasher>();
                }
                else
                {
                    Debug.Log("Button target doesn't have UISPrite, cannot flash!");
                    // Without a UISprite there is nothing to flash, so the copy is discarded.
                    DestroyImmediate(lightFlashObj);
                   
                }
            }
        }
    }

	public void ShowTutorial(bool withAnimation)
	{
		tutorialSubMenu.ShowSubMenu(withAnimation);
	}
	
	public void HideTutorial(bool withAnimation)
	{
		tutorialSubMenu.HideSubMenu(withAnimation);
	}

    /// <summary>
    /// The flag is consumed by the next animated ShowContextMenu.
    /// </summary>
    public void ShowParticleEffectAfterContextMenuShow()
	{
        showParticleAfterContextMenuShow = true;
	}

    /// <summary>
    /// Items are refreshed first so the menu shows the upgraded state. The effect itself still only
    /// plays while the menu is visible.
    /// </summary>
    public void ShowArmourUpgradeParticleEffectImmediately()
    {
        UpdateContextMenuItems();
        ShowReinforcementButtonParticleEffect();
    }

    /// <summary>
    /// The early return makes repeated hides harmless and keeps the bottom-corner restore from
    /// running twice.
    /// </summary>
    public void HideContextMenu(bool withAnimation)
    {
        if (!contextMenuVisible)
        {
            return;
        }
        contextMenuVisible = false;       
        if (withAnimation)
        {
            TweenPosition.Begin(contextMenuParent, tweenDuration / 6f, contextMenuHidePosition);
        }
        else
        {
            if (contextMenuParent != null)
            {
                contextMenuParent.transform.localPosition = contextMenuHidePosition;
            }
        }
        
        // Bottom-corner buttons come back only if ShowContextMenu hid them.
        if(didContextMenuHideBottomCornerButtons){
            DoBottomCorners(true);
            didContextMenuHideBottomCornerButtons = false;
        }
    }

    public void ShowContextMenu(bool withAnimation)
    {
        // Runs even when the menu is already open, so a visible menu still gets fresh contents.
        UpdateContextMenuItems();
        if (contextMenuVisible)
        {
            return;
        }

        if (withAnimation)
        {
            if (showParticleAfterContextMenuShow)
            {
                // callWhenFinished names the method to invoke when the slide ends. The flag is
                // reset so the effect plays once per request.
                TweenPosition tween = TweenPosition.Begin(contextMenuParent, tweenDuration / 6f, contextMenuShowPosition);
                tween.eventReceiver = gameObject;
                tween.callWhenFinished = "ShowReinforcementButtonParticleEffect";
                showParticleAfterContextMenuShow = false;
            }
            else
            {
                TweenPosition.Begin(contextMenuParent, tweenDuration / 6f, contextMenuShowPosition);
            }
        }
        else
        {
            // The instant path has no finish hook, so a queued particle request stays pending for
            // a later animated show.
            contextMenuParent.transform.localPosition = contextMenuShowPosition;
        }

        contextMenuVisible = true;

        // A true result hides the bottom-corner buttons, and the flag records it so
        // HideContextMenu can restore them.
        if (UpdateContextMenuItems())
        {
            DoBottomCorners(false);
            didContextMenuHideBottomCornerButtons = true;
        }
    }

    void ShowReinforcementButtonParticleEffect()
    {
        // Skips the effect if the menu closed before the tween finished.
        if (contextMenuVisible)
        {
            StartCoroutine(DoDelayedReinforcementButtonParticleEffect());
        }
    }

    IEnumerator DoDelayedReinforcementButtonParticleEffect()
    {
        yield return new WaitForSeconds(0.2f);

        GameObject buildingUpgradedParticlePrefab = null;
        buildingUpgradedParticlePrefab = Resources.Load(ParticleManager.buildingUpgradeArmor) as GameObject;
        
        // The effect is placed at the area of the last clicked building.
        BuildingBase buildingBase = ControllerHelper.touchClicker.GetLastClickedBuilding();
        if (buildingUpgradedParticlePrefab != null && buildingBase != null)
        {
            Transform buildingArea = ControllerHelper.buildingController.GetBuildingArea(buildingBase.id);
            if (buildingArea != null)
            {
                GameObject buildingUpgradeParticle = Instantiate(buildingUpgradedParticlePrefab, buildingArea.position, buildingUpgradedParticlePrefab.transform.rotation) as GameObject;
                if (buildingUpgradeParticle != null)
                {
                    // Building size picks start sizes for the root and first child particle
                    // systems: size 4 gives 7/12, and each step of 2 adds 4 to both. Any other
                    // size keeps the prefab's sizes.
                    switch (GVar.Instance.GetBuildingSize(buildingBase.buildingType))
                    {
                        case 4:
                            buildingUpgradeParticle.GetComponent<ParticleSystem>().startSize = 7;
                            buildingUpgradeParticle.transform.GetChild(0).GetComponent<ParticleSystem>().startSize = 12;
                            break;
                        case 6:
                            buildingUpgradeParticle.GetComponent<ParticleSystem>().startSize = 11;
                            buildingUpgradeParticle.transform.GetChild(0).GetComponent<ParticleSystem>().startSize = 16;
                            break;
                        case 8:
                            buildingUpgradeParticle.GetComponent<ParticleSystem>().startSize = 15;
                            buildingUpgradeParticle.transform.GetChild(0).GetComponent<ParticleSystem>().startSize = 20;
                            break;
                        case 10:
                            buildingUpgradeParticle.GetComponent<ParticleSystem>().startSize = 19;
                            buildingUpgradeParticle.transform.GetChild(0).GetComponent<ParticleSystem>().startSize = 24;
                            break;
                    }

                    buildingUpgradeParticle.GetComponent<ParticleSystem>().Play();
                }
            }
            // The sound plays whenever the prefab and the building exist, even if no building area
            // was found.
            if (ControllerHelper.soundManager != null)
            {
                ControllerHelper.soundManager.PlaySFX(SoundManager.SoundType.ArmorUpgrade, -1);
            }
        }
    }

    void UpdateHarvestButtonInContextMenu()
    {
        // Acts only while the menu is open on the harvest building.
        if (contextMenuVisible && ControllerHelper.touchClicker.GetLastClickedBuilding() != null && ControllerHelper.touchClicker.GetLastClickedBuilding().id == harvestBuildingId)
        {
            bool enableButton = ControllerHelper.touchClicker.GetLastClickedBuilding().CanHarvest();
            GUIHelper.UpdateBasicButtonState(contextButtons[harvestButtonIndex], enableButton);
            if (!enableButton)
            {
                // When harvesting isn't possible yet, a recheck is scheduled one second after the
                // current game timestamp.
                doesHarvestButtonNeedTimedUpdate = true;
                nextHarvestButtonUpdate = GVar.Instance.timestamp.AddSeconds(1);
            }
        }
    }
}

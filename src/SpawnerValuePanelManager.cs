/*
 * Runs the spawner upgrade menu, where each row pairs a spawner's value upgrade with its
 * spawn-interval upgrade, each on its own button. UpdateActiveButtons matches the panel's rows to
 * the spawner upgrade list by position. UpdateButton always sets interactability and colours, and
 * on a full refresh also sets images, texts, fill and click listeners. Both click handlers upgrade
 * through the shared upgrade manager and then call UpdateButtons(false). The interval button stays
 * disabled until the spawner's own value upgrade has rank above zero.
 */
using UnityEngine;
using UnityEngine.UI;
 
public class SpawnerValuePanelManager:UpgradeMenuPanelManager{
    public override int GetTotalButtons() {
        return UpgradeManager.Instance().spawnerUpgrades.GetList().Count;
    }
    public override string Name() {  
        return LocalizationManager.Instance().GetLocalizedValue("menu_title_1");
    }
    /// <summary>
    /// Tells the tutorial about the upgrade only while it is active, and does so before upgrading;
    /// the panel is then refreshed with false so the new values are redrawn.
    /// </summary>
    public override void ButtonClick(int index){
		Debug.Log("[SPM] SpawnerButtonClick: " + index);
		if(GameManager.manager.tutorialManager.IsActive())GameManager.manager.tutorialManager.UpgradedSpawner();
        UpgradeManager.Instance().spawnerUpgrades.Upgrade(index, UpgradeType.spawnerValue);
		UpdateButtons(false);
	}
	/// <summary>
	/// Upgrades the interval at the same index as the value upgrade, but without notifying the
	/// tutorial.
	/// </summary>
	public void ButtonClickInterval(int index){
		Debug.Log("[SPM] SpawnerButtonClick: " + index);
        UpgradeManager.Instance().spawnerUpgrades.Upgrade(index, UpgradeType.spawnerInterval);
		UpdateButtons(false);
	}
    /// <summary>
    /// Looks up child objects by exact hierarchy names, so renaming any child in the prefab makes
    /// transform.Find return null and the next .gameObject or GetComponent call throw a
    /// NullReferenceException.
    /// </summary>
    protected override UpgradeButton SetButtonVars(GameObject newGameObject, int index){
		UpgradeButton button = new UpgradeButton();
		button.gameObject = newGameObject;
		GameObject container = newGameObject.transform.Find ("Button Container").gameObject;
		///  Fill
		button.fill_image = container.transform.Find("Image Fill").GetComponent<Image>();
		///  Image
		GameObject panelImage = container.transform.Find ("Panel Image").gameObject;
		button.feature = panelImage.transform.Find("Image Feature").GetComponent<Image>();
		button.feature_text = panelImage.transform.Find("Text Feature").GetComponent<Text>();
		///  Title
		GameObject panelTitle = container.transform.Find("Panel Stats").gameObject;
		button.title = panelTitle.transform.Find("Text Title").GetComponent<Text>();
		button.rank = panelTitle.transform.Find("Text Rank").GetComponent<Text>();
		button.curr_value_1 = panelTitle.transform.Find("Text Curr Value 1").GetComponent<Text>();
		button.curr_value_2 = panelTitle.transform.Find("Text Curr Value 2").GetComponent<Text>();
		/// 	Upgrade
		GameObject upgradePanel_1 = container.transform.Find("Panel Cost 1").gameObject;
		// "Panel Cost 1" carries the value upgrade and "Panel Cost 2" the interval upgrade; the _1
		// and _2 fields on UpgradeButton keep that pairing.
		button.button_1 = upgradePanel_1.GetComponent<Button>();
		button.cost_1 = upgradePanel_1.transform.Find("Text Cost").GetComponent<Text>();
		button.costBackground_1 = upgradePanel_1.transform.Find("Image Cost").GetComponent<Image>();
		button.bonus_1 = upgradePanel_1.transform.Find("Text Bonus").GetComponent<Text>();
		button.currencyImage_1 = upgradePanel_1.transform.Find("Image Currency").GetComponent<Image>();
		///  Interval
		GameObject upgradePanel_2 = container.transform.Find("Panel Cost 2").gameObject;
		button.button_2 = upgradePanel_2.GetComponent<Button>();
		button.cost_2 = upgradePanel_2.transform.Find("Text Cost").GetComponent<Text>();
		button.costBackground_2 = upgradePanel_2.transform.Find("Image Cost").GetComponent<Image>();
		button.bonus_2 = upgradePanel_2.transform.Find("Text Bonus").GetComponent<Text>();
		button.currencyImage_2 = upgradePanel_2.transform.Find("Image Currency").GetComponent<Image>();
		return button;
	}
	/// <summary>
	/// The title shows the spawner's current revenue rather than a name. Revenue and its per-rank
	/// gain are scaled by the game's revenue multiplier, while the upgrade cost is shown unscaled.
	/// </summary>
	protected override void UpdateButtonText(UpgradableObject upgradableObject, UpgradeButton buttonToUpdate){
		LocalizationManager localizationManager = LocalizationManager.Instance();
		int rank = upgradableObject.rank;
		double revenue = upgradableObject.GetWorth() * GameManager.manager.GetRevenueMultiplier();
		double revenueDiff = upgradableObject.GetWorthDiff () * GameManager.manager.GetRevenueMultiplier();
		buttonToUpdate.title.text = GameManager.manager.currencyConverter.ReturnNumber(revenue);
		buttonToUpdate.rank.text = localizationManager.GetLocalizedValue("rank") + " " + rank.ToString();
		buttonToUpdate.bonus_1.text = GameManager.manager.currencyConverter.ReturnNumber(revenueDiff );
		buttonToUpdate.cost_1.text = GameManager.manager.currencyConverter.ReturnNumber(upgradableObject.GetUpgradeCost());
	}
	/// <summary>
	/// Keeps three decimals for display, e.g. 1.23456 becomes 1234.56, rounds to 1235, then divides
	/// back to 1.235.
	/// </summary>
	private float Round(float num){
		return Mathf.Round (num * 1000) / 1000;
	}
    /// <summary>
    /// The interval is shown in seconds. Its value and its per-rank change are rounded to three
    /// decimals so float noise stays out of the labels.
    /// </summary>
    protected void UpdateButtonTextInterval(UpgradableObject upgradableObject, UpgradeButton buttonToUpdate){
		float value = upgradableObject.GetWorthFloatDecreasing();
		float valueDiff = upgradableObject.GetWorthFloatDecreasingDiff();
		buttonToUpdate.curr_value_1.text = Round(value).ToString() + "s";
		buttonToUpdate.bonus_2.text = Round(valueDiff).ToString() + "s";
		buttonToUpdate.cost_2.text = GameManager.manager.currencyConverter.ReturnNumber(upgradableObject.GetUpgradeCost());
	}
	/// <summary>
	/// Clears old listeners first; otherwise every full refresh would stack another handler and one
	/// click would upgrade several times. The handler captures upgradableObject.index, not the row
	/// index.
	/// </summary>
	protected override void UpdateButtonOnClick(UpgradableObject upgradableObject, UpgradeButton buttonToUpdate){
		buttonToUpdate.button_1.onClick.RemoveAllListeners();
		buttonToUpdate.button_1.onClick.AddListener(delegate { ButtonClick(upgradableObject.index); });
	}
    protected void UpdateButtonOnClickInterval(UpgradableObject upgradableObject, UpgradeButton buttonToUpdate){
		buttonToUpdate.button_2.onClick.RemoveAllListeners();
		buttonToUpdate.button_2.onClick.AddListener(delegate { ButtonClickInterval(upgradableObject.index); });
	}
	/// <summary>
	/// Picks one of four colours from two flags: whether the button is currently interactable and
	/// whether this upgrade has been bought at least once (rank above zero).
	/// </summary>
	private void UpdateButtonColor(UpgradableObject upgradeableObject, Button button, Image costBackground){
		int rank = upgradeableObject.rank;
		if(rank > 0){
			if(button.IsInteractable()){
				button.GetComponent<Image>().color = colorManager.GetActiveColor(true, true);
			}else{
				button.GetComponent<Image>().color = colorManager.GetActiveColor(false, true);
			}
		}else{
			if(button.IsInteractable()){
				button.GetComponent<Image>().color = colorManager.GetActiveColor(true, false);
			}else{
				button.GetComponent<Image>().color = colorManager.GetActiveColor(false, false);
			}
		}
	}
	/// <summary>
	/// Colours each half from its own upgradable, so the interval button's unlocked look depends on
	/// the interval's rank, not the spawner's.
	/// </summary>
	protected override void UpdateButtonColor(Upgrade upgrade, UpgradeButton buttonToUpdate){
        UpdateButtonColor(upgrade.upgradableObject, buttonToUpdate.button_1, buttonToUpdate.costBackground_1);
        UpdateButtonColor(upgrade.upgradableInterval, buttonToUpdate.button_2, buttonToUpdate.costBackground_2);
	}
    protected override void UpdateButtonVisuals(UpgradableObject upgradableObject, UpgradeButton buttonToUpdate, int index){
        UpdateButtonText(upgradableObject, buttonToUpdate);
        UpdateButtonOnClick(upgradableObject, buttonToUpdate);
	}
	protected void UpdateButtonVisualsInterval(UpgradableObject upgradableObject, UpgradeButton buttonToUpdate, int index){
        UpdateButtonTextInterval(upgradableObject, buttonToUpdate);
        UpdateButtonOnClickInterval(upgradableObject, buttonToUpdate);
	}
	private void UpdateButtonFeatureImage(Upgrade upgrade, UpgradeButton buttonToUpdate){
		buttonToUpdate.feature.sprite = upgrade.ballSpawnerController.sprite;
		buttonToUpdate.feature.color = upgrade.ballSpawnerController.color;
		buttonToUpdate.currencyImage_1.sprite = UIManager.Instance().spriteManager.Get(Sprites.coin);
		buttonToUpdate.currencyImage_2.sprite = UIManager.Instance().spriteManager.Get(Sprites.coin);
	}
	/// <summary>
	/// Enabled only when the player can afford the upgrade and a higher rank still exists.
	/// </summary>
	protected override void SetButtonActive(UpgradableObject upgradableObject, UpgradeButton buttonToUpdate){
		buttonToUpdate.button_1.interactable = upgradableObject.EnoughToUpgrade() && upgradableObject.HasMoreRanks();
    }
    protected void SetButtonActiveInterval(UpgradableObject upgradableObject, UpgradeButton buttonToUpdate, bool spawnerUnlocked){
		buttonToUpdate.button_2.interactable = upgradableObject.EnoughToUpgrade() && upgradableObject.HasMoreRanks() && spawnerUnlocked;
    }
    /// <summary>
    /// Interactability is set before colouring because UpdateButtonColor reads IsInteractable to
    /// choose the colour.
    /// </summary>
    protected void UpdateButton(System.Collections.Generic.List<Upgrade> upgrades, UpgradeButton buttonToUpdate, int i, bool quickUpdate){
        UpgradableObject upgradableObject = upgrades[i].upgradableObject;
        SetButtonActive(upgradableObject, buttonToUpdate);

        // tik pro spawn interval is pristupny, kai spawner jau tevra unlockintas
        UpgradableObject upgradableInterval = upgrades[i].upgradableInterval;
        SetButtonActiveInterval(upgradableInterval, buttonToUpdate, upgradableObject.rank > 0);
        UpdateButtonColor(upgrades[i], buttonToUpdate);

        // A quick update skips texts, sprites, fill and listeners and only refreshes
        // interactability and colours. A full update is needed whenever values, costs or indices
        // change.
        if (!quickUpdate){
		    UpdateButtonFeatureImage(upgrades[i], buttonToUpdate);
            UpdateButtonVisuals(upgradableObject, buttonToUpdate, i);
            UpdateButtonFill(upgradableObject, buttonToUpdate);
            UpdateButtonVisualsInterval(upgradableInterval, buttonToUpdate, i);
        }
    }
    /// <summary>
    /// Rows are paired with upgrades by position. A row with no matching upgrade is logged and left
    /// as it was, so it keeps whatever it last showed.
    /// </summary>
    protected override void UpdateActiveButtons(bool quickUpdate){
	    for (int i = 0; i < buttons.Count; ++i){
            UpgradeButton buttonToUpdate = buttons[i];
            // Fetched again on each pass, so every row reads the list as it stands at that moment.
            System.Collections.Generic.List<Upgrade> upgrades = UpgradeManager.Instance().spawnerUpgrades.GetList();
		    if( i < upgrades.Count ){
                UpdateButton(upgrades, buttonToUpdate, i, quickUpdate);
            }else{
                Debug.Log("[SPM] UpdateButton - Spawner doesn't exist. " + i + "/" + upgrades.Count);
            }
	    }
    }
}

/*
 * Runs the prestige flow: a panel showing current and prospective prestige points and multipliers,
 * a confirmation panel, and a timed sequence that flies gem images to the income panel, adds the
 * new points to the saved prestige value, resets the run and reloads the game. Setup must run
 * first, since it creates the gem list and wires the panels' buttons. New points come from session
 * currency through a square-root curve, and the multiplier grows by 0.02 per point. The menu
 * button's listener is rebound on every ShowPanel, and isPrestiging blocks a second award until
 * the sequence ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PrestigeManager : MonoBehaviour
{
    public GameObject panelPrestige;
    public GameObject panelPrestigeConfirmation;

    public Text textPointsCurr;
    public Text textPointsNew;
    public Text textMultiplierCurr;
    public Text textMultiplierNew;
    public Text textCurrencyLifetime;
    public Button button;
    public Button menuButton;

    public GameObject gemPrefab;
    public GameObject incomePanel;

    /// <summary>
    /// Multiplier added per prestige point; Setup sets it to 0.02, so 50 points give 1.0, shown as
    /// "100%".
    /// </summary>
    double prestigeIncrease;
    /// <summary>
    /// One tween handle shared by both panels: while a punch is still playing, a later open or
    /// close skips both the punch and the background fade.
    /// </summary>
    private Tweener _menuPunchAnimation;
    private bool isActiveMenu;
    private bool isPrestiging;
    int gems;
    /// <summary>
    /// Gem images are created on the first prestige and reused by later ones.
    /// </summary>
    List< GameObject > gemGameObjects;

    public bool IsActiveMenu {
		get {
			return isActiveMenu;
		}
	}

    /// <summary>
    /// Must run before any panel or prestige call, since it creates the gem list that SpawnGems
    /// reads; RemoveAllListeners keeps repeated Setup calls from stacking button handlers.
    /// </summary>
    public void Setup(){
        isActiveMenu = false;
        prestigeIncrease = 0.02f;
        gemGameObjects = new List< GameObject >();

        SetupPanel();
        SetupPanelConfirmation();
    }

    /// <summary>
    /// Opening first clears other menus and notifies an active tutorial; the labels are refreshed
    /// before the panel animates, and the collect button is re-enabled either way.
    /// </summary>
    public void ShowPanel(bool active){

        if(active){
            UIManager.Instance().menus.ClearMenus(2);

            if(GameManager.manager.tutorialManager.IsActive()){
                GameManager.manager.tutorialManager.HitPrestigeMenu();
            }
        }

        isActiveMenu = active;
        UpdateText();
        StartCoroutine(AnimatePanel(panelPrestige, active));
        button.interactable = true;

        // Binding the opposite state makes the next menu-button press close an open panel and open
        // a closed one.
        UpdateMenuButtonListeners(!active);
    }

    public void ShowPanelConfirmation(bool active){
        StartCoroutine(AnimatePanel(panelPrestigeConfirmation, active));
    }

    public void HandlePrestige(){

        // A second confirm while the panels close would award and reset twice.
        if(isPrestiging){
            return;
        }
        isPrestiging = true;

        if(GameManager.manager.tutorialManager.IsActive()){
            GameManager.manager.tutorialManager.HitPrestigeButton();
        }

        ShowPanel(false);
        ShowPanelConfirmation(false);
        // isPrestiging is cleared only at the end of this coroutine, about 2.3 s later.
        StartCoroutine(AnimateGemsAndAward());
    }

    public double GetPrestigeMultiplier(){
        return (prestigeIncrease * GetPrestigeValue());
    }

    public double GetPrestigeValue(){
        return GameManager.manager.player.data.PrestigeValue;
    }

    void SaveAfterGemsChange(){
        GameManager.manager.SavePersistent();
    }

    void SetupPanel(){
        Button buttonClose = panelPrestige.transform.Find("Panel View").Find("Button Close").GetComponent<Button>();
        buttonClose.onClick.RemoveAllListeners();
        buttonClose.onClick.AddListener(() =>{
            ShowPanel(false);
        });

        Button buttonBackground = panelPrestige.transform.Find("Button Background").GetComponent<Button>();
        buttonBackground.onClick.RemoveAllListeners();
        buttonBackground.onClick.AddListener(() =>{
            ShowPanel(false);
        });

        Button butttonCollect = panelPrestige.transform.Find("Panel View").Find("Panel Buttons").Find("Button Collect").GetComponent<Button>();
        butttonCollect.onClick.RemoveAllListeners();
        butttonCollect.onClick.AddListener(() =>{
            ShowPanelConfirmation(true);
        });
    }

    void SetupPanelConfirmation(){
        Button buttonCancel = panelPrestigeConfirmation.transform.Find("Panel View").Find("Panel Buttons").Find("Button Cancel").GetComponent<Button>();
        buttonCancel.onClick.RemoveAllListeners();
        buttonCancel.onClick.AddListener(() =>{
            ShowPanelConfirmation(false);
        });

        Button butttonCollect = panelPrestigeConfirmation.transform.Find("Panel View").Find("Panel Buttons").Find("Button Collect").GetComponent<Button>();
        butttonCollect.onClick.RemoveAllListeners();
        butttonCollect.onClick.AddListener(() =>{
            HandlePrestige();
        });
    }

    /// <summary>
    /// Points come from the session currency at the moment of the call and are saved at once,
    /// before the reset and reload that follow in AnimateGemsAndAward.
    /// </summary>
    void AddPrestigeValue()
    {
        GameManager.manager.player.data.PrestigeValue += GetPrestigeValueNew();
        SaveAfterGemsChange();
    }

    void UpdateMenuButtonListeners(bool active){
        menuButton.GetComponent<Button>().onClick.RemoveAllListeners();
        menuButton.GetComponent<Button>().onClick.AddListener(() =>{
            ShowPanel(active);
        });
    }

    /// <summary>
    /// Opening activates the panel first so the punch and 0.5 s background fade are visible;
    /// closing fades the background over 0.25 s and waits 0.2 s before deactivating the panel.
    /// </summary>
    IEnumerator AnimatePanel(GameObject panel, bool active){
        Debug.Log("[UI] Animate Panel");

        if(active){
            panel.SetActive(active);

            if(_menuPunchAnimation == null || (!_menuPunchAnimation.active)){
                UIManager.Instance().ShowBackground(panel.GetComponent<Image>(), active, 0.5f);

                _menuPunchAnimation = panel.transform.DOPunchScale(new Vector3(0.03f, 0.03f, 0.03f), 0.25f, 5, 1);
            }
            yield return null;
        }else{
            if(_menuPunchAnimation == null || (!_menuPunchAnimation.active)){
                UIManager.Instance().ShowBackground(panel.GetComponent<Image>(), active, 0.25f);
                _menuPunchAnimation = panel.transform.DOPunchScale(new Vector3(0.03f, 0.03f, 0.03f), 0.25f, 5, 1);
            }
            yield return new WaitForSeconds(0.2f);
            panel.SetActive(active);
        }
    }

    /// <summary>
    /// Multipliers above 10000 show their percentage in the converter's short form. Below that, the
    /// ratio is shown as a rounded percentage, e.g. 1.234 gives "123%".
    /// </summary>
    string GetMultiplierText(CurrencyConverter cc, double mult){
        int letterThreshold = 10000;
        string multiplierText;

        if(mult > letterThreshold){
            multiplierText = cc.ReturnNumber(mult * 100) + "%";
        }else{
            multiplierText = Mathf.Round((float)mult * 100) + "%";
        }

        return multiplierText;
    }	

    /// <summary>
    /// Fills the panel labels; new points and the new multiplier come from session currency, while
    /// the lifetime label shows GetCurrencyLifetime, which the point calculation does not use.
    /// </summary>
    void UpdateText(){
        CurrencyConverter cc = GameManager.manager.currencyConverter;

        textPointsCurr.text = cc.ReturnNumber(GetPrestigeValue());
        textPointsNew.text = "+ " + cc.ReturnNumber(GetPrestigeValueNew());
        textMultiplierCurr.text = "x  " + GetMultiplierText(cc, GetPrestigeMultiplier());
        textMultiplierNew.text = GetMultiplierText(cc, GetPrestigeMultiplierNew());
        textCurrencyLifetime.text = cc.ReturnNumber(GameManager.manager.currency.GetCurrencyLifetime());
    }

    double GetPrestigeMultiplierNew(){
        return (prestigeIncrease * GetPrestigeValueNew());
    }

    /// <summary>
    /// Uses session currency, e.g. a session total of 1048576 gives 2 new points and a 0.04
    /// multiplier, shown as "4%".
    /// </summary>
    double GetPrestigeValueNew(){
        return GetPrestigeRate(GameManager.manager.currency.GetCurrencySession());
    }

    void ResetGame(){
        GameManager.manager.currency.Save();
        GameManager.manager.player.ResetForPrestige();
    }

    void ReloadGame(){
        GameManager.manager.ReloadGame(true);
    }

    /// <summary>
    /// Points equal sqrt(currency / 2^18). For example, 262144 gives 1 and 1048576 gives 2.
    /// </summary>
    double GetPrestigeRate(double currency){

        return System.Math.Sqrt(currency / Mathf.Pow(2, 18));
    }

    /// <summary>
    /// Timeline: gems scatter and start flying at 0 s, their flight ends at 2 s, they are hidden at
    /// 2.1 s, points are added at 2.2 s, and the reset, reload and camera reset happen at 2.3 s.
    /// </summary>
    IEnumerator AnimateGemsAndAward(){
        AnimateGemsAwarded();
        yield return new WaitForSeconds(2.1f);

        SetGemsInactive();
        yield return new WaitForSeconds(0.1f);

        AddPrestigeValue();
        yield return new WaitForSeconds(0.1f);

        ResetGame();
        ReloadGame();
        GameManager.manager.cameraController.ResetCam();
        isPrestiging = false;
    }

    void SetGemsInactive(){
        foreach(GameObject gem in gemGameObjects){
            gem.SetActive(false);
        }
    }

    /// <summary>
    /// Scatters a gem to a random point within 50 units of the button on each axis, with z set to
    /// 0, and a random z rotation between -180 and 180 degrees, both over 0.25 s.
    /// </summary>
    void MoveAndRotateGem(GameObject gem){
        Vector3 spawnPosition = button.transform.position;
        float spawnRadius = 50f;
        float xOffset = Random.Range((-1 * spawnRadius), spawnRadius);
        float yOffset = Random.Range((-1 * spawnRadius), spawnRadius);

        Vector3 gemDestinationVector = new Vector3(spawnPosition.x + xOffset, spawnPosition.y + yOffset, 0);

        float zRotation = Random.Range(-1 * 180f, 180f);
        Vector3 gemDestinationRotation = new Vector3(0, 0, zRotation);
        gem.transform.DORotate(gemDestinationRotation, 0.25f);

        gem.transform.DOMove( gemDestinationVector, 0.25f );
    }

    /// <summary>
    /// The first prestige instantiates 12 gems under the income panel; later ones reuse the same 12
    /// by reactivating them and moving them back to the button before scattering.
    /// </summary>
    void SpawnGems(){
        int maxGems = 12;

        Debug.Log("[PM] SpawnGems");

        Vector3 spawnPosition = button.transform.position;

        if(gemGameObjects.Count > 0){ 
            foreach(GameObject gem in gemGameObjects){
                gem.SetActive(true);
                // Restores full opacity, since MoveGems faded each gem to 0.5 on the previous
                // prestige.
                gem.GetComponent<Image>().DOFade(1, 0.1f);

                gem.transform.position = spawnPosition;

                MoveAndRotateGem(gem);
            }
        }else{
            for( int i = maxGems; i > 0; i-- ){
                GameObject spawnedGem = Instantiate(gemPrefab, spawnPosition, Quaternion.identity, incomePanel.transform);

                MoveAndRotateGem(spawnedGem);
                gemGameObjects.Add(spawnedGem);
            }
        }
    }

    void MoveGems(){
        Debug.Log("[PM] MoveGems");

        foreach(GameObject gem in gemGameObjects){
            // Starts once the 0.25 s scatter has ended, and arrives at the same 2 s mark.
            gem.transform.DOMove( incomePanel.transform.position, 1.75f ).SetDelay(0.25f);
            // Fades to half opacity over the same 2 s that the scatter and flight take together.
            gem.GetComponent<Image>().DOFade(0.5f, 2f);
        }
    }

    /// <summary>
    /// The gems are spawned and scattered first, then the panel closes, then the flight to the
    /// income panel is queued behind the scatter.
    /// </summary>
    void AnimateGemsAwarded(){
        Debug.Log("[RGPM] AnimatedGemsAwarded");

        SpawnGems();
        ShowPanel(false);
        MoveGems();
    }
}

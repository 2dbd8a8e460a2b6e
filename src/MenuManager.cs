/*
 * Runs the in-game upgrade menu. It opens and closes the main menu panel, slides between tab
 * panels, and tints the tab buttons to show the active tab and any tab with an upgrade available.
 * Setup must run first. It creates the color manager, sets up the panel managers, finds the tab
 * buttons by child name, wires their click listeners, fills _buttonStates and starts a polling
 * coroutine. Each poll resets every state to Normal, marks tabs with upgrades, marks the active
 * tab, then recolors the buttons. The field activeMenu is shared by the panel sliding, the delayed
 * hiding and the poll, so all three agree on which tab is current.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MenuManager : MonoBehaviour {

   /// <summary>
   /// Tab states are rebuilt on every poll. AnimateButton turns Active into the active tint, and
   /// turns UpgradeAvailable or Alert into the normal tint plus the upgrade badge.
   /// </summary>
   public enum ButtonState { Active, UpgradeAvailable, Normal, Alert }

   /// <summary>
   /// Its name is a key in _buttonStates. It needs children named "Image Upgrade Available" and
   /// "Image Foreground".
   /// </summary>
   public GameObject menuButton;
   public GameObject mainMenuPanel;
   public LevelPanelManager levelPanelManager;
   public SpawnerValuePanelManager spawnerValuePanelManager;
   public SpawnerIntervalPanelManager spawnerIntervalPanelManager;
   public MiscUpgradePanelManager miscUpgradePanelManager;
   public ThemePanelManager themePanelManager;

   /// <summary>
   /// SetupButtons overwrites these five fields with children found under mainMenuPanel, so values
   /// assigned in the Inspector are replaced.
   /// </summary>
   public GameObject buttonZero;
   public GameObject buttonOne;
   public GameObject buttonTwo;
   public GameObject buttonThree;
   public GameObject buttonFour;

   /// <summary>
   /// Indexed by tab number, with 0 to 3 matching ShowPanelZero to ShowPanelThree. SlidePanels and
   /// DelayedHidePanels index it directly, so it needs an entry for every tab that can be shown.
   /// </summary>
   public RectTransform[] panels;

   ColorManager colorManager;
   static MenuManager menuManager;

   bool isActive;
   bool gameActive;
   /// <summary>
   /// The tab currently shown. SlidePanels changes it, and closing the menu leaves it alone, so
   /// reopening returns to the same tab.
   /// </summary>
   int activeMenu;

   /// <summary>
   /// Keyed by GameObject name, so the button names must differ. Indexing with a name that was
   /// never added throws KeyNotFoundException.
   /// </summary>
   Dictionary<string, ButtonState> _buttonStates;

   /// <summary>
   /// Kept so that a new punch is not started while the previous one is still running, because a
   /// tween's active flag stays true until it is killed.
   /// </summary>
   Tweener _menuPunchAnimation;
   Tweener _mainMenuPunchAnimation;

   public bool IsActive {
      get { return isActive; }
   }

   /// <summary>
   /// The first call searches the scene. If no instance exists it logs an error and returns null.
   /// </summary>
   public static MenuManager Instance() {
      if (menuManager == null) {
         menuManager = FindObjectOfType(typeof(MenuManager)) as MenuManager;
         if (menuManager == null) {
            Debug.LogError("There needs to be one active MenuManager script on a GameObject in your scene.");
         }
      }
      return menuManager;
   }

   /// <summary>
   /// Order matters: SetupButtons must run before _buttonStates is filled, because the keys are the
   /// names of the buttons it finds.
   /// </summary>
   public void Setup() {
      isActive = false;
      gameActive = true;

      colorManager = new ColorManager();
      colorManager.Setup();

      levelPanelManager.Setup();
      spawnerValuePanelManager.Setup();
      miscUpgradePanelManager.Setup();
      themePanelManager.Setup();

      SetupButtons();

      activeMenu = 0;

      _buttonStates = new Dictionary<string, ButtonState>();
      _buttonStates.Add(menuButton.name, ButtonState.Normal);

      _buttonStates.Add(buttonZero.name, ButtonState.Normal);
      _buttonStates.Add(buttonOne.name, ButtonState.Normal);
      _buttonStates.Add(buttonTwo.name, ButtonState.Normal);
      _buttonStates.Add(buttonThree.name, ButtonState.Normal);

      // The loop never exits on its own. A second call to Setup would throw from Dictionary.Add on
      // keys that already exist.
      StartCoroutine(CheckUpgradesAvailableRepeating());
   }

   /// <summary>
   /// True opens the menu and false closes it. Both paths re-show the active tab and animate the
   /// main panel.
   /// </summary>
   public void ShowMenuPanel(bool active) {
      Debug.Log("[MenuManager] ShowMenuPanel");
      isActive = active;
      if (active) {
         // Passes 1 to ClearMenus on the UI manager's menus object, which closes the other menus
         // before this one appears.
         UIManager.Instance().menus.ClearMenus(1);

         UpdateButtons();

         if (GameManager.manager.tutorialManager.IsActive()) {
            GameManager.manager.tutorialManager.HitMenuButton();
         }

         // Refreshes the current tab's buttons every frame, and stops by itself once isActive
         // turns false.
         StartCoroutine(CheckButtons());
      }
      // Opening the menu pauses the game and closing it resumes the game.
      GameManager.manager.SetGameActive(!active);
      // activeMenu has not changed at this point, so SlidePanels takes its equal-index branch: it
      // re-centres the panel and punches it.
      ShowActiveMenu();
      StartCoroutine(AnimatePanel(active));
      // Rebinds the menu button with the opposite value, so after opening, the next click closes,
      // and the reverse.
      UpdateMenuButtonListeners(!active);
   }

   /// <summary>
   /// Each ShowPanel method activates its panel first so it is visible while sliding in. It then
   /// slides, and hides the other panels once the outgoing tween finishes. Example: on tab 0,
   /// clicking tab 2 slides 0 out left and 2 in from the right, and after 0.4 s the panels for 0, 1
   /// and 3 are deactivated.
   /// </summary>
   public void ShowPanelZero() {
      SetActiveZero(true);
      int panel = 0;
      Tweener tweener = SlidePanels(panel);
      StartCoroutine(DelayedHidePanels(tweener, panel, activeMenu));
   }

   public void ShowPanelOne() {
      SetActiveOne(true);
      int panel = 1;
      Tweener tweener = SlidePanels(panel);
      StartCoroutine(DelayedHidePanels(tweener, panel, activeMenu));
   }

   public void ShowPanelTwo() {
      SetActiveTwo(true);
      int panel = 2;
      Tweener tweener = SlidePanels(panel);
      StartCoroutine(DelayedHidePanels(tweener, panel, activeMenu));
   }

   public void ShowPanelThree() {
      SetActiveThree(true);
      int panel = 3;
      Tweener tweener = SlidePanels(panel);
      StartCoroutine(DelayedHidePanels(tweener, panel, activeMenu));
   }

   public void ShowPanelFour() {
   }

   /// <summary>
   /// Reads the activeMenu field after waiting, not at start. A tab clicked during the slide is
   /// therefore left active, while every other panel except the target is turned off.
   /// </summary>
   IEnumerator DelayedHidePanels(Tweener tweener, int panel, int activePanel) {
      yield return tweener.WaitForCompletion();
      // Forces the scale back to one, since in the equal-index case the tween being awaited is a
      // punch scale on this panel.
      panels[panel].localScale = Vector3.one;
      if (panel != 0 && activeMenu != 0) {
         SetActiveZero(false);
      }
      if (panel != 1 && activeMenu != 1) {
         SetActiveOne(false);
      }
      if (panel != 2 && activeMenu != 2) {
         SetActiveTwo(false);
      }
      if (panel != 3 && activeMenu != 3) {
         SetActiveThree(false);
      }
   }

   /// <summary>
   /// Tab index maps to panel manager as follows: 0 is spawner value, 1 is level, 2 is misc upgrade
   /// and 3 is theme. ButtonName, ButtonSprite and the UpdateButtons methods use the same mapping.
   /// </summary>
   void SetActiveZero(bool active) {
      spawnerValuePanelManager.SetActive(active);
   }

   void SetActiveOne(bool active) {
      levelPanelManager.SetActive(active);
   }

   void SetActiveTwo(bool active) {
      miscUpgradePanelManager.SetActive(active);
   }

   void SetActiveThree(bool active) {
      themePanelManager.SetActive(active);
   }

   void SetActiveFour(bool active) {
   }

   /// <summary>
   /// Skips the active tab, which UpdateActiveButton sets to Active later in the same poll.
   /// </summary>
   void HighlightMenuButton(int index, bool active) {
      if (activeMenu != index) {
         switch (index) {
         case 0:
            HighlightButtonUpgradeAvailable(buttonZero, active);
            break;
         case 1:
            HighlightButtonUpgradeAvailable(buttonOne, active);
            break;
         case 2:
            HighlightButtonUpgradeAvailable(buttonTwo, active);
            break;
         case 3:
            HighlightButtonUpgradeAvailable(buttonThree, active);
            break;
         case 4:
            HighlightButtonUpgradeAvailable(buttonFour, active);
            break;
         default:
            break;
         }
      }
   }

   /// <summary>
   /// Only ever raises a state. Passing false relies on CheckUpgradesAvailable having already reset
   /// every state to Normal.
   /// </summary>
   void HighlightButtonUpgradeAvailable(GameObject button, bool active) {
      if (active) {
         _buttonStates[button.name] = ButtonState.UpgradeAvailable;
      }
   }

   /// <summary>
   /// Tweens only when the color differs. Otherwise a 0.4 s fade would restart on every 0.25 s
   /// poll.
   /// </summary>
   void AnimateButton(GameObject button) {
      Color color;
      bool available;
      switch (_buttonStates[button.name]) {
      case ButtonState.Normal:
         color = colorManager.GetColor(ValidColor.normal);
         available = false;
         break;
      case ButtonState.Active:
         color = colorManager.GetColor(ValidColor.active);
         available = false;
         break;
      case ButtonState.UpgradeAvailable:
         color = colorManager.GetColor(ValidColor.normal);
         available = true;
         break;
      case ButtonState.Alert:
         color = colorManager.GetColor(ValidColor.normal);
         available = true;
         break;
      default:
         color = colorManager.GetColor(ValidColor.white);
         available = false;
         break;
      }

      if (button.GetComponent<Image>().color != color) {
         button.GetComponent<Image>().DOColor(color, 0.4f);
      }

      button.transform.Find("Image Upgrade Available").gameObject.SetActive(available);
   }

   /// <summary>
   /// Maps states to the icon child "Image". Here an available upgrade gets its own
   /// upgradeAvailable color instead of the badge.
   /// </summary>
   void AnimateButtonImage(GameObject button) {
      Color color;
      switch (_buttonStates[button.name]) {
      case ButtonState.Normal:
         color = colorManager.GetColor(ValidColor.normal);
         break;
      case ButtonState.Active:
         color = colorManager.GetColor(ValidColor.active);
         break;
      case ButtonState.UpgradeAvailable:
         color = colorManager.GetColor(ValidColor.upgradeAvailable);
         break;
      case ButtonState.Alert:
         color = colorManager.GetColor(ValidColor.upgradeAvailable);
         break;
      default:
         color = colorManager.GetColor(ValidColor.white);
         break;
      }
      if (button.transform.Find("Image").GetComponent<Image>().color != color) {
         button.transform.Find("Image").GetComponent<Image>().DOColor(color, 0.4f);
      }
   }

   /// <summary>
   /// buttonFour is left out; it has no entry in _buttonStates.
   /// </summary>
   void AnimateButtons() {
      AnimateButton(buttonZero);
      AnimateButton(buttonOne);
      AnimateButton(buttonTwo);
      AnimateButton(buttonThree);
   }

   /// <summary>
   /// An inactive button is faded to plain white, not to the color manager's normal color.
   /// </summary>
   void HighlightButton(GameObject button, bool active) {
      Color color;
      if (active) {
         color = colorManager.GetColor(ValidColor.active);
      } else {
         color = Color.white;
      }
      button.GetComponent<Image>().DOColor(color, 0.4f);
   }

   void HighlightButtonImage(Image buttonImage, bool active) {
      Color color;
      if (active) {
         color = colorManager.GetColor(ValidColor.active);
      } else {
         color = Color.white;
      }
      buttonImage.DOColor(color, 0.4f);
   }

   void UpdateButtonsZero() {
      spawnerValuePanelManager.UpdateButtons(true);
   }

   void UpdateButtonsOne() {
      levelPanelManager.UpdateButtons(true);
   }

   void UpdateButtonsTwo() {
      miscUpgradePanelManager.UpdateButtons(true);
   }

   void UpdateButtonsThree() {
      themePanelManager.UpdateButtons(true);
   }

   void UpdateButtonsFour() {
   }

   /// <summary>
   /// Index 4, and any value outside 0 to 4, gives a null sprite.
   /// </summary>
   Sprite ButtonSprite(int index) {
      switch (index) {
      case 0:
         return spawnerValuePanelManager.GetSprite();
      case 1:
         return levelPanelManager.GetSprite();
      case 2:
         return miscUpgradePanelManager.GetSprite();
      case 3:
         return themePanelManager.GetSprite();
      case 4:
         return null;
      default:
         return null;
      }
   }

   /// <summary>
   /// Index 4 gives an empty label. Any index outside 0 to 4 gives "???".
   /// </summary>
   string ButtonName(int index) {
      switch (index) {
      case 0:
         return spawnerValuePanelManager.Name();
      case 1:
         return levelPanelManager.Name();
      case 2:
         return miscUpgradePanelManager.Name();
      case 3:
         return themePanelManager.Name();
      case 4:
         return string.Empty;
      default:
         return "???";
      }
   }

   /// <summary>
   /// Runs after the upgrade highlights, so the active tab always shows Active even when it also
   /// has an upgrade. An unknown index falls back to tab 0.
   /// </summary>
   void UpdateActiveButton(int index) {
      switch (index) {
      case 0:
         _buttonStates[buttonZero.name] = ButtonState.Active;
         break;
      case 1:
         _buttonStates[buttonOne.name] = ButtonState.Active;
         break;
      case 2:
         _buttonStates[buttonTwo.name] = ButtonState.Active;
         break;
      case 3:
         _buttonStates[buttonThree.name] = ButtonState.Active;
         break;
      case 4:
         _buttonStates[buttonFour.name] = ButtonState.Active;
         break;
      default:
         _buttonStates[buttonZero.name] = ButtonState.Active;
         break;
      }
   }

   /// <summary>
   /// RemoveAllListeners comes first so that repeated calls do not stack handlers. The menu
   /// button's lambda captures the value passed at bind time. The background and Close buttons
   /// always close the menu.
   /// </summary>
   void UpdateMenuButtonListeners(bool active) {
      menuButton.GetComponent<Button>().onClick.RemoveAllListeners();
      menuButton.GetComponent<Button>().onClick.AddListener(delegate {
         ShowMenuPanel(active);
      });
      mainMenuPanel.transform.Find("Button Background").GetComponent<Button>().onClick.RemoveAllListeners();
      mainMenuPanel.transform.Find("Button Background").GetComponent<Button>().onClick.AddListener(delegate {
         ShowMenuPanel(false);
      });
      mainMenuPanel.transform.Find("Panel Menu Container").Find("Button Close").GetComponent<Button>().onClick.RemoveAllListeners();
      mainMenuPanel.transform.Find("Panel Menu Container").Find("Button Close").GetComponent<Button>().onClick.AddListener(delegate {
         ShowMenuPanel(false);
      });
   }

   /// <summary>
   /// Called once from SetupButtons, binding each tab button to its ShowPanel method.
   /// </summary>
   void UpdateButtonListeners() {
      buttonZero.GetComponent<Button>().onClick.RemoveAllListeners();
      buttonZero.GetComponent<Button>().onClick.AddListener(delegate {
         ShowPanelZero();
      });
      buttonOne.GetComponent<Button>().onClick.RemoveAllListeners();
      buttonOne.GetComponent<Button>().onClick.AddListener(delegate {
         ShowPanelOne();
      });
      buttonTwo.GetComponent<Button>().onClick.RemoveAllListeners();
      buttonTwo.GetComponent<Button>().onClick.AddListener(delegate {
         ShowPanelTwo();
      });
      buttonThree.GetComponent<Button>().onClick.RemoveAllListeners();
      buttonThree.GetComponent<Button>().onClick.AddListener(delegate {
         ShowPanelThree();
      });
      buttonFour.GetComponent<Button>().onClick.RemoveAllListeners();
      buttonFour.GetComponent<Button>().onClick.AddListener(delegate {
         ShowPanelFour();
      });
   }

   void SetButtonNames() {
      buttonZero.transform.Find("Text").GetComponent<Text>().text = ButtonName(0);
      buttonOne.transform.Find("Text").GetComponent<Text>().text = ButtonName(1);
      buttonTwo.transform.Find("Text").GetComponent<Text>().text = ButtonName(2);
      buttonThree.transform.Find("Text").GetComponent<Text>().text = ButtonName(3);
      buttonFour.transform.Find("Text").GetComponent<Text>().text = ButtonName(4);
   }

   void SetButtonSprites() {
      buttonZero.transform.Find("Image").GetComponent<Image>().sprite = ButtonSprite(0);
      buttonOne.transform.Find("Image").GetComponent<Image>().sprite = ButtonSprite(1);
      buttonTwo.transform.Find("Image").GetComponent<Image>().sprite = ButtonSprite(2);
      buttonThree.transform.Find("Image").GetComponent<Image>().sprite = ButtonSprite(3);
      buttonFour.transform.Find("Image").GetComponent<Image>().sprite = ButtonSprite(4);
   }

   /// <summary>
   /// Expects the hierarchy "Panel Menu Container/Panel Buttons/Button Zero" through "Button Four".
   /// A missing child makes Find return null, and .gameObject then throws.
   /// </summary>
   void SetupButtons() {
      Transform buttonPanel = mainMenuPanel.transform.Find("Panel Menu Container").Find("Panel Buttons");

      buttonZero = buttonPanel.Find("Button Zero").gameObject;
      buttonOne = buttonPanel.Find("Button One").gameObject;
      buttonTwo = buttonPanel.Find("Button Two").gameObject;
      buttonThree = buttonPanel.Find("Button Three").gameObject;
      buttonFour = buttonPanel.Find("Button Four").gameObject;

      SetButtonNames();
      // The first binding passes true, so the first click opens the menu.
      UpdateMenuButtonListeners(true);
      UpdateButtonListeners();
   }

   /// <summary>
   /// The index always equals activeMenu here, so the slide becomes a re-centre and punch. An
   /// unknown index falls back to tab 0.
   /// </summary>
   void ShowActiveMenu() {
      switch (activeMenu) {
      case 0:
         ShowPanelZero();
         break;
      case 1:
         ShowPanelOne();
         break;
      case 2:
         ShowPanelTwo();
         break;
      case 3:
         ShowPanelThree();
         break;
      case 4:
         ShowPanelFour();
         break;
      default:
         ShowPanelZero();
         break;
      }
   }

   /// <summary>
   /// Refreshes only the active tab's manager, so the work per frame stays bounded while the menu
   /// is open.
   /// </summary>
   void UpdateButtons() {
      switch (activeMenu) {
      case 0:
         UpdateButtonsZero();
         break;
      case 1:
         UpdateButtonsOne();
         break;
      case 2:
         UpdateButtonsTwo();
         break;
      case 3:
         UpdateButtonsThree();
         break;
      case 4:
         UpdateButtonsFour();
         break;
      default:
         UpdateButtonsZero();
         break;
      }
   }

   IEnumerator SlideIn(Vector3 start, Vector3 end) {
      yield return new WaitForEndOfFrame();
      float journeyLength = Vector3.Distance(start, end);
      float speed = 1f;
      float startTime = Time.time;
      while (journeyLength < 1f) {
         float distCovered = (Time.time - startTime) * speed;
         float fracJourney = distCovered / journeyLength;
         transform.position = Vector3.Lerp(start, end, fracJourney);
         yield return new WaitForEndOfFrame();
      }
   }

	/// <summary>
	/// On open, the panel is activated before it animates. On close, it is deactivated 0.2 s later,
	/// after the 0.25 s fade has mostly run, unless the menu was opened again by then. The punch and
	/// background fade are skipped while a previous punch is still active.
	/// </summary>
	IEnumerator AnimatePanel(bool active) {
      if (active) {
         mainMenuPanel.SetActive(active);
         if (_mainMenuPunchAnimation == null || !_mainMenuPunchAnimation.active) {
            UIManager.Instance().ShowBackground(mainMenuPanel.GetComponent<Image>(), active, 0.5f);
            _mainMenuPunchAnimation = mainMenuPanel.transform.DOPunchScale(new Vector3(0.03f, 0.03f, 0.03f), 0.25f, 5, 1);
         }
         yield return null;
      } else {
         if (_mainMenuPunchAnimation == null || !_mainMenuPunchAnimation.active) {
            UIManager.Instance().ShowBackground(mainMenuPanel.GetComponent<Image>(), active, 0.25f);
            _mainMenuPunchAnimation = mainMenuPanel.transform.DOPunchScale(new Vector3(0.03f, 0.03f, 0.03f), 0.25f, 5, 1);
         }
         yield return new WaitForSeconds(0.2f);
         mainMenuPanel.SetActive(isActive);
      }
   }

   /// <summary>
   /// The target is relative to the current x. For example, a panel 600 wide at x = 0 ends at -600
   /// after 0.4 s.
   /// </summary>
   Tweener AnimateLeft(RectTransform panel) {
      return panel.DOLocalMoveX(panel.localPosition.x - panel.rect.width, 0.4f).SetEase(Ease.OutCubic);
   }

   Tweener AnimateRight(RectTransform panel) {
      return panel.DOLocalMoveX(panel.localPosition.x + panel.rect.width, 0.4f).SetEase(Ease.OutCubic);
   }

   /// <summary>
   /// Places the incoming panel one width off-screen on that side before it slides in, keeping y
   /// and z.
   /// </summary>
   void SetLeft(RectTransform panel) {
      panel.localPosition = new Vector3(-panel.rect.width, panel.localPosition.y, panel.localPosition.z);
   }

   void SetRight(RectTransform panel) {
      panel.localPosition = new Vector3(panel.rect.width, panel.localPosition.y, panel.localPosition.z);
   }

   /// <summary>
   /// The direction follows index order. Example: with activeMenu 1 and target 3, tab 1 moves from
   /// 0 to -width while tab 3 is placed at +width and moves to 0. Only the outgoing tween is
   /// returned; both tweens last 0.4 s, so they finish together.
   /// </summary>
   Tweener SlidePanels(int panel) {
      Tweener tweener;
      if (panel > activeMenu) {
         tweener = AnimateLeft(panels[activeMenu]);
         SetRight(panels[panel]);
         AnimateLeft(panels[panel]);
      } else if (panel < activeMenu) {
         tweener = AnimateRight(panels[activeMenu]);
         SetLeft(panels[panel]);
         AnimateRight(panels[panel]);
      } else {
         // Any offset larger than float.Epsilon counts as off-centre. The panel is snapped back in
         // 0.01 s.
         if (Mathf.Abs(panels[activeMenu].localPosition.x) > float.Epsilon) {
            panels[activeMenu].DOLocalMoveX(0f, 0.01f).SetEase(Ease.OutCubic);
         }
         if (_menuPunchAnimation == null || !_menuPunchAnimation.active) {
            _menuPunchAnimation = panels[activeMenu].DOPunchScale(new Vector3(0.05f, 0.05f, 0.05f), 0.25f, 3, 1);
         }
         // May return a punch that is still running from an earlier call, so waiting on it ends
         // when that punch ends.
         tweener = _menuPunchAnimation;
      }
      // Set before returning, so DelayedHidePanels already sees the new tab when its wait ends.
      activeMenu = panel;
      return tweener;
   }

   void CheckMenuUpgradesAvailable() {
      HighlightMenuButton(0, UpgradeManager.Instance().UpgradeAvailable(UpgradeTypes.spawners));
      HighlightMenuButton(1, UpgradeManager.Instance().UpgradeAvailable(UpgradeTypes.levels));
      // Tab 2 lights up if either income or tap upgrades are available.
      HighlightMenuButton(2, UpgradeManager.Instance().UpgradeAvailable(UpgradeTypes.incomes) || UpgradeManager.Instance().UpgradeAvailable(UpgradeTypes.taps));
      HighlightMenuButton(3, UpgradeManager.Instance().UpgradeAvailable(UpgradeTypes.themes));
   }

   /// <summary>
   /// Waits 5 s, then polls every 0.25 s until the object's coroutines are stopped.
   /// </summary>
   IEnumerator CheckUpgradesAvailableRepeating() {
      float initalDelay = 5f;
      float repeatingDelay = 0.25f;
      yield return new WaitForSeconds(initalDelay);
      while (true) {
         yield return new WaitForSeconds(repeatingDelay);
         CheckUpgradesAvailable();
      }
   }

   void CheckUpgradesAvailable() {
      bool anyUpgradesAvailable;
      UpgradeManager.Instance().CheckUpgradesAvailable();

      // Copies the keys to a list first, because writing to a Dictionary while enumerating its
      // Keys invalidates the enumerator.
      List<string> buttons = new List<string>(_buttonStates.Keys);
      foreach (string button in buttons) {
         _buttonStates[button] = ButtonState.Normal;
      }
      if (UpgradeManager.Instance().AnyUpgradeAvailable()) {
         CheckMenuUpgradesAvailable();
         anyUpgradesAvailable = true;
      } else {
         anyUpgradesAvailable = false;
      }
      UpdateActiveButton(activeMenu);
      // The menu button's badge and foreground only change while the menu is closed. Alpha 120
      // dims the icon when no upgrade is available.
      if (!isActive) {
         HighlightButtonUpgradeAvailable(menuButton, anyUpgradesAvailable);
         if (anyUpgradesAvailable) {
            menuButton.transform.Find("Image Upgrade Available").gameObject.SetActive(true);
            menuButton.transform.Find("Image Foreground").GetComponent<Image>().color = new Color32(255, 255, 255, 255);
         } else {
            menuButton.transform.Find("Image Upgrade Available").gameObject.SetActive(false);
            menuButton.transform.Find("Image Foreground").GetComponent<Image>().color = new Color32(255, 255, 255, 120);
         }
      }
      AnimateButtons();
   }

   /// <summary>
   /// Started on each open. It ends within one frame after isActive becomes false.
   /// </summary>
   IEnumerator CheckButtons() {
      while (isActive) {
         UpdateButtons();
         yield return new WaitForEndOfFrame();
      }
   }

}

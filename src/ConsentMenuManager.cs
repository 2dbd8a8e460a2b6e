/*
 * Runs a two-step data-consent dialog and records the player's choices in
 * GameManager.manager.player.persistentData.DataConsent. NeedConsent uses the device region to
 * decide whether consent is required and stores that flag. Setup finds the dialog's child widgets
 * and caches the manager, and it must run before Show, because Show and every button handler use
 * those cached references. Show opens the first panel: one button accepts with the current toggle
 * states, and the other moves to the second panel. There the player sets the advertising and
 * analytics toggles before accepting or cancelling. Button listeners are rebound each time a panel
 * is shown.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ConsentMenuManager : MonoBehaviour {
  /// <summary>
  /// Root of the dialog, assigned in the Inspector; SetVariables finds every widget by child name
  /// beneath it, and deactivating it closes the whole dialog.
  /// </summary>
  public GameObject panel;

  /// <summary>
  /// Widget references for one panel; the first panel fills only the title, body and two buttons,
  /// so its toggle fields stay null.
  /// </summary>
  public class MenuPanelAttributes {
    public GameObject panel;
    // Header
    public Text title;
    // Body
    public Text body;
    // Panel Left
    public Toggle toggle_left;
    public Text toggle_left_title_text;
    public Text toggle_left_body_text;
    // Panel Right
    public Toggle toggle_right;
    public Text toggle_right_title_text;
    public Text toggle_right_body_text;
    // Buttons
    public Button button_left;
    public Button button_right;
  }

  public class ConsentMenu {
    public GameObject panel;

    public MenuPanelAttributes first;
    public MenuPanelAttributes second;
  }

  private static ConsentMenuManager consentMenuManager;

  ConsentMenu menu;
  GameManager manager;

  /// <summary>
  /// On the first call, searches the scene and caches the result; if none is found it logs an error
  /// and returns null, and the next call searches again.
  /// </summary>
  public static ConsentMenuManager Instance() {
    if (!consentMenuManager) {
      consentMenuManager = FindObjectOfType(typeof(ConsentMenuManager)) as ConsentMenuManager;
      if (!consentMenuManager)
        Debug.LogError("There needs to be one active ConsentMenuManager script on a GameObject in your scene.");
    }
    return consentMenuManager;
  }

  public void Setup() {
    SetVariables();
    manager = GameManager.manager;
  }

  /// <summary>
  /// The region is matched exactly and case-sensitively against the list, so a lowercase or longer
  /// code counts as not requiring consent. The result is written through GameManager.manager
  /// directly, so this works before Setup has cached the manager.
  /// </summary>
  public bool NeedConsent() {
    bool needed = false;
    string myLocale = PreciseLocale.GetRegion();
    Debug.Log("[CM] Locale = " + myLocale);

    List<string> locales = new List<string>() { 
      "AT", "BE", "HR", "CY", "CZ",
      "DK", "EE", "FI", "FR", "DE",
      "GR", "HU", "IE", "IT", "LV",
      "LT", "LU", "MT", "NL", "NO",
      "BG", "IS", "LI",
      "PL", "PT", "RO", "SK", "SI",
      "ES", "SE", "GB"
    };
    foreach (string locale in locales) {
      if (myLocale == locale) {
        needed = true;
        break;
      }
    }
    GameManager.manager.player.persistentData.DataConsent["required"] = needed;
    return needed;
  }

  /// <summary>
  /// The first panel's texts and listeners are rebuilt before the root is activated, so reopening
  /// always starts on the first panel.
  /// </summary>
  public void Show() {
    ShowPanelFirst();
    menu.panel.SetActive(true);
  }

  // Set-up
  private void SetVariables() {
    // Every lookup follows a fixed child name; if a child is renamed or missing, Find returns null
    // and the next member access throws, so these names must match the scene hierarchy.
    menu = new ConsentMenu();
    menu.first = new MenuPanelAttributes();
    menu.second = new MenuPanelAttributes();

    menu.panel = panel;
    Transform panelForeground = panel.transform.Find("Panel Foreground");

    menu.first.panel = panelForeground.Find("Panel First").gameObject;
    menu.first.title = menu.first.panel.transform.Find("Text Title").GetComponent<Text>();
    menu.first.body = menu.first.panel.transform.Find("Text Body").GetComponent<Text>();
    menu.first.button_left = menu.first.panel.transform.Find("Button Left").GetComponent<Button>();
    menu.first.button_right = menu.first.panel.transform.Find("Button Right").GetComponent<Button>();

    menu.second.panel = panelForeground.Find("Panel Second").gameObject;
    menu.second.title = menu.second.panel.transform.Find("Text Title").GetComponent<Text>();
    menu.second.body = menu.second.panel.transform.Find("Text Body").GetComponent<Text>();
    menu.second.toggle_left = menu.second.panel.transform.Find("Toggle Left").GetComponent<Toggle>();
    menu.second.toggle_left_title_text = menu.second.toggle_left.transform.Find("Label").GetComponent<Text>();
    menu.second.toggle_left_body_text = menu.second.panel.transform.Find("Toggle Left Body").GetComponent<Text>();
    menu.second.toggle_right = menu.second.panel.transform.Find("Toggle Right").GetComponent<Toggle>();
    menu.second.toggle_right_title_text = menu.second.toggle_right.transform.Find("Label").GetComponent<Text>();
    menu.second.toggle_right_body_text = menu.second.panel.transform.Find("Toggle Right Body").GetComponent<Text>();
    menu.second.button_left = menu.second.panel.transform.Find("Button Left").GetComponent<Button>();
    menu.second.button_right = menu.second.panel.transform.Find("Button Right").GetComponent<Button>();

    // Setup First Panel
    menu.first.panel.SetActive(true);
    menu.second.panel.SetActive(false);
  }

  // Button
  private void ShowPanelFirst() {
    SetupPanelFirst();
    menu.first.panel.SetActive(true);
    menu.second.panel.SetActive(false);
  }

  // Button
  private void ShowSecondFromFirst() {
    // Rebuilding before the swap makes the toggles reflect the stored consent on every visit to
    // the second panel.
    SetupPanelSecond();
    menu.first.panel.SetActive(false);
    menu.second.panel.SetActive(true);
  }

  /// <summary>
  /// Both panels' accept buttons call this; it always reads the second panel's toggles, then marks
  /// the player as asked and closes the dialog.
  /// </summary>
  private void ConsentAndPlay() {
    Debug.Log("[CMM] Player Asked. \nAdvertising: " + menu.second.toggle_left.isOn + "\nAnalytics: " + menu.second.toggle_right.isOn);
    manager.player.persistentData.DataConsent["asked"] = true;
    manager.player.persistentData.DataConsent["advertising"] = menu.second.toggle_left.isOn;
    manager.player.persistentData.DataConsent["analytics"] = menu.second.toggle_right.isOn;
    menu.panel.SetActive(false);
  }

  /// <summary>
  /// Closes without writing anything, so the stored consent keeps its previous values.
  /// </summary>
  private void CancelButton() {
    menu.panel.SetActive(false);
  }

  // Oncall
  // Setup Panels
  private void SetupPanelFirst() {
    menu.first.title.text = "Manage Data Settings";
    menu.first.body.text = "Thank you for playing Idle Zen! " + "\n\n" +
        "We use analytics to keep constantly improve the game, and rewarded video ads to help keep it free! " +
        "We'd like to ask for your consent to use your data for analytics and advertising " +
        "it'll allow us to keep the doors open for longer and keep optimizing. " + "\n\n" +
        "Our privacy policy is available here: http://studio.example/privacy-policy/";
    menu.first.button_left.GetComponentInChildren<Text>().text = "Manage Settings";
    // RemoveAllListeners drops the runtime listener added on an earlier Show, so each click runs
    // its handler once.
    menu.first.button_left.onClick.RemoveAllListeners();
    menu.first.button_left.onClick.AddListener(ShowSecondFromFirst);
    menu.first.button_right.GetComponentInChildren<Text>().text = "Agree & Play";
    menu.first.button_right.onClick.RemoveAllListeners();
    menu.first.button_right.onClick.AddListener(ConsentAndPlay);
  }
  private void SetupPanelSecond() {
    menu.second.title.text = "Manage Data Settings";
    menu.second.body.text = "Data we utilize and platforms that use it:";

    bool advertising = manager.player.persistentData.DataConsent["advertising"];
    bool analytics = manager.player.persistentData.DataConsent["analytics"];
    menu.second.button_left.gameObject.SetActive(true);
    // Until the player has been asked, both toggles start on and Cancel is hidden, so the only way
    // out is accepting; after that, the toggles mirror the stored choices and Cancel is shown.
    if (!manager.player.persistentData.DataConsent["asked"]) {
      advertising = true;
      analytics = true;
      menu.second.button_left.gameObject.SetActive(false);
    }

    menu.second.toggle_left.isOn = advertising;
    menu.second.toggle_left_title_text.text = "Advertising";
    menu.second.toggle_left_body_text.text = "AppLovin\nGoogle\nMoPub\nUnity\n";
    menu.second.toggle_right.isOn = analytics;
    menu.second.toggle_right_title_text.text = "Analytics";
    menu.second.toggle_right_body_text.text = "Appsflyer\nUnity\n";

    // Passing true includes inactive children, which matters because the button may have just been
    // hidden above.
    menu.second.button_left.GetComponentInChildren<Text>(true).text = "Cancel";
    menu.second.button_left.onClick.RemoveAllListeners();
    menu.second.button_left.onClick.AddListener(CancelButton);
    menu.second.button_right.GetComponentInChildren<Text>().text = "Agree & Play";
    menu.second.button_right.onClick.RemoveAllListeners();
    menu.second.button_right.onClick.AddListener(ConsentAndPlay);
  }
}

/*
 * Holds references to the game's menus and exposes a single scene instance through a lazy lookup.
 * Setup prepares the main menu and starts it closed, then sets up the other panels. IsMenuActive
 * reports whether any of the listed menus is open, and ClearMenus closes a chosen set of them.
 */
using UnityEngine;

public class MenusManager : MonoBehaviour {

   public MenuManager mainMenu;
   public PrestigeManager prestigeManager;
   public PowerupManager powerUpManager;
   public GemsMenuManager gemsMenuManager;
   public AwayEarningsManager awayEarnings;
   public MoneyBallPanelManager moneyBallPanelManager;
   public RateMenuManager rateMenuManager;
   public WorldPanelManager worldPanelManager;

   static MenusManager menusManager;

   /// <summary>
   /// The first call searches the scene. If no instance exists it logs an error and returns null.
   /// </summary>
   public static MenusManager Instance() {
      if (menusManager == null) {
         menusManager = FindObjectOfType(typeof(MenusManager)) as MenusManager;
         if (menusManager == null) {
            Debug.LogError("There needs to be one active MenusManager script on a GameObject in your scene.");
         }
      }
      return menusManager;
   }

   public void Setup() {
      mainMenu.Setup();
      // Closing right after setup binds the menu button to open, resumes the game, and deactivates
      // the panel 0.2 s later.
      mainMenu.ShowMenuPanel(false);
      powerUpManager.Setup();
      gemsMenuManager.Setup();
      awayEarnings.Setup();
      moneyBallPanelManager.Setup();
      rateMenuManager.Setup();
      worldPanelManager.Setup();
   }

   /// <summary>
   /// True as soon as any one of the seven listed menus reports that it is open.
   /// </summary>
   public bool IsMenuActive() {
      return mainMenu.IsActive || prestigeManager.IsActiveMenu || gemsMenuManager.IsActiveMenu || awayEarnings.IsActiveMenu || moneyBallPanelManager.IsActive || rateMenuManager.IsActive || worldPanelManager.IsActive;
   }

   /// <summary>
   /// The menuToKeep value selects which menus to close. Case 0 closes main, prestige and gems.
   /// Each of cases 1 to 3 closes two of them. Any other value does nothing.
   /// </summary>
   public void ClearMenus(int menuToKeep) {
      switch (menuToKeep) {
         case 0:
            mainMenu.ShowMenuPanel(false);
            prestigeManager.ShowPanel(false);
            gemsMenuManager.SetActive(false);
            break;
         case 1:
            prestigeManager.ShowPanel(false);
            gemsMenuManager.SetActive(false);
            break;
         case 2:
            mainMenu.ShowMenuPanel(false);
            gemsMenuManager.SetActive(false);
            break;
         case 3:
            mainMenu.ShowMenuPanel(false);
            prestigeManager.ShowPanel(false);
            break;
         default:
            break;
      }
   }
}

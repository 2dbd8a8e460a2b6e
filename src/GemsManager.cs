/*
 * Wraps the gem count held in GameManager's persistent player data. Add raises the current and
 * lifetime counts. Purchase lowers only the current count. Both save persistent data and refresh
 * the gem texts at once.
 */
using UnityEngine;

public class GemsManager
{
    public GemsManager()
    {
        
    }

    public void Add(int gems)
    {
        GameManager.manager.player.persistentData.Gems += gems;
        GameManager.manager.player.persistentData.GemsLifetime += gems;
        SaveAfterGemsChange();
        UpdateTexts();

    }

    public int Get()
    {
        return GameManager.manager.player.persistentData.Gems;
    }

    public int GetLifetime()
    {
        return GameManager.manager.player.persistentData.GemsLifetime;
    }

    public bool Enough(int cost)
    {
        return GameManager.manager.player.persistentData.Gems >= cost;
    }

    /// <summary>
    /// No balance check is done here; Enough is the separate test.
    /// </summary>
    public void Purchase(int cost)
    {
        GameManager.manager.player.persistentData.Gems -= cost;
        SaveAfterGemsChange();
        UpdateTexts();

    }


    public void SaveAfterGemsChange()
    {
        GameManager.manager.SavePersistent();
    }


    private void UpdateTexts()
    {
        UIManager.Instance().UpdateText();
        MenusManager.Instance().gemsMenuManager.UpdateGems();
    }
}

/*
 * Holds the worlds, each pairing a world number with one entry of levels and an accessible flag
 * taken from the player's saved UnlockedWorlds list. Setup must run before GetLevels, which
 * returns the Levels for the player's current world. SwitchToWorld saves, changes the current
 * world, persists it and reloads the game.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class World
{
	public int worldNumber;
    public bool unlocked;
    public bool accessible;
    public Levels levels;
    public Color color;

    public World() { }
};

public class WorldManager : MonoBehaviour 
{
	public List<Levels> levels;
	private List<World> worlds;

    //singleton 
    private static WorldManager worldManager;
   
    /// <summary>
    /// Finds the scene's WorldManager once and caches it. If there is none, it logs an error and
    /// returns null, and searches again on the next call.
    /// </summary>
    public static WorldManager Instance()
    {
        if (!worldManager)
        {
            worldManager = FindObjectOfType(typeof(WorldManager)) as WorldManager;
            if (!worldManager)
                Debug.LogError("There needs to be one active WorldManager script on a GameObject in your scene.");
        }
        return worldManager;
    }

    #region SwitchWorld

    public void SwitchToWorld (int world)
	{

        // Saving happens before CurrentWorld changes, so it still sees the world being left.
        GameManager.manager.Save();

        GameManager.manager.player.persistentData.CurrentWorld = world;
        GameManager.manager.player.SavePersistentPlayerData();
        GameManager.manager.LoadPlayer();
        GameManager.manager.ReloadGame(false);
        GameManager.manager.cameraController.ResetCam();

        Splatter[] splatters = BallManager.Instance().splatterPanel.GetComponentsInChildren<Splatter>();

        foreach (Splatter splatter in splatters)
        {
            splatter.DeactivateSplatter();
        }

    }

	#endregion SwitchWorld

	#region HandleWorldUnlock

	public void UnlockWorld (int world)
	{
		
	}

	#endregion HandleWorldUnlock

	#region Accessors

	public void Setup ()
	{
        worlds = new List<World>();

        //World0 Setup
        World world0 = new World();
        world0.unlocked = true;
        world0.worldNumber = 0;
        world0 = Accessible(world0);
        // levels is indexed by world number, so it needs at least two entries or Setup throws.
        world0.levels = levels[world0.worldNumber];
        worlds.Add(world0);

        //World1 Setup
        World world1 = new World();
        world1.unlocked = false;
        world1.worldNumber = 1;
        world1 = Accessible(world1);
        world1.levels = levels[world1.worldNumber];
        worlds.Add(world1);
	}
	
	public Levels GetLevels ()
	{
        print("RETURNING WORLD: " + GameManager.manager.player.persistentData.CurrentWorld);

		// Throws if Setup has not run or CurrentWorld is not 0 or 1.
		return worlds[GameManager.manager.player.persistentData.CurrentWorld].levels;

	}

    private World Accessible(World world)
    {
        // A saved flag is used when present. Otherwise one is appended, true only if the list was
        // empty. Starting empty, world 0 gets true and world 1 false, giving [true, false]. Each
        // appended flag lands at index worldNumber only because worlds are checked in order.
        if(GameManager.manager.player.persistentData.UnlockedWorlds.Count > world.worldNumber)
        {
            world.accessible = GameManager.manager.player.persistentData.UnlockedWorlds[world.worldNumber];
        }
        else
        {
            if(GameManager.manager.player.persistentData.UnlockedWorlds.Count < 1)
            {
                world.accessible = true;
            }
            else
            {
                world.accessible = false;
            }
            GameManager.manager.player.persistentData.UnlockedWorlds.Add(world.accessible);
        }
        return world;
    }

    #endregion Accessors

}

/*
 * Owns the set of live blockages. Setup clears any previous ones, restores the saved list from
 * player data 0.1 s later, and starts a loop that spawns a new blockage at a random free spot
 * every 60 seconds while fewer than three exist. Restored blockages count toward that cap. Each
 * spawn refreshes the off-screen arrows, and SaveBlockages writes position, scale, health and
 * growth rate of every live blockage back to player data. Other scripts reach it through
 * Instance(), which finds the scene object once and caches it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class BlockageManager : MonoBehaviour { 


	public GameObject blockagePanel;

	public GameObject blockagePrefab;

	/// <summary>
	/// Passed to BlockageController as the seconds between growth steps, not an amount per second.
	/// </summary>
	private static float _BLOCKAGE_GROWTH_RATE = 0.1f;
	private static float _BLOCKAGE_HP = 5;
	private static float _BLOCKAGE_FREQUENCY = 60f;
	private static Color _BLOCKAGE_COLOR = Color.red;

	private List<BlockageController> _blockages;
	public List<BlockageController> Blockages { 
		get { return _blockages; }
	}

	private int _maxBlockages;

	private IndicatorsManager _indicators;

	private static BlockageManager _blockageManager;
	public static BlockageManager Instance() {
		if (!_blockageManager){ 
			_blockageManager = FindObjectOfType (typeof(BlockageManager)) as BlockageManager;
			
			if (!_blockageManager)
				Debug.LogError ("There needs to be one active UpgradeManager script on a GameObject in your scene.");
		}

		return _blockageManager;
	}


	public void Setup () { 

		_maxBlockages = 3;
		// Every load starts over from the save: the last load's blockages and generation loop go.
		StopAllCoroutines();
		// Destroying the old objects first keeps a reload from leaving earlier blockages next to
		// the restored ones.
		if (_blockages != null) _blockages.ForEach(blockage => Destroy(blockage.gameObject));
		_blockages = new List<BlockageController>();

		_indicators = IndicatorsManager.Instance();

		Debug.Log("[BM] Setup");

		// Saved blockages appear 0.1 s after Setup, while the generator's first spawn only comes
		// after a full 60 s wait.
		StartCoroutine(DelayedSetup(0.1f));

		StartCoroutine(GenerateBlockages(_BLOCKAGE_FREQUENCY));

	}

	private IEnumerator GenerateBlockages(float frequency) { 

		yield return new WaitForSeconds(frequency);

		if (_blockages.Count < _maxBlockages) { 
			SpawnBlockage();
		}
		// The coroutine restarts itself after every check, so generation continues until
		// StopAllCoroutines runs in the next Setup.
		StartCoroutine(GenerateBlockages(frequency));

	}

	private void SpawnBlockage() { 

		Vector3 pos = GetPos();
		GameObject blockage = Instantiate(blockagePrefab, pos, Quaternion.identity, blockagePanel.transform);
		BlockageController blockageController = blockage.GetComponent<BlockageController>();
		_blockages.Add(blockageController);
		blockageController.Setup(_BLOCKAGE_COLOR, _BLOCKAGE_HP, _BLOCKAGE_GROWTH_RATE);

		UpdateIndicators();

	}

	/// <summary>
	/// Restores one saved blockage. Scale is applied after Setup, which is still in time because
	/// the growth coroutine's first wait delays any growth check. The saved x scale is applied to
	/// all three axes.
	/// </summary>
	private void SpawnBlockage(Vector3 pos, float health, float growthRate, float scale) { 

		GameObject blockage = Instantiate(blockagePrefab, pos, Quaternion.identity, blockagePanel.transform);
		BlockageController blockageController = blockage.GetComponent<BlockageController>();
		_blockages.Add(blockageController);
		blockageController.Setup(_BLOCKAGE_COLOR, health, growthRate);

		blockageController.gameObject.transform.localScale = Vector3.one * scale;

		UpdateIndicators();

	}

	/// <summary>
	/// Tries random points until a circle of radius 0.1 touches no obstacle collider. Once 100
	/// retries are used up, the last candidate is returned whether or not it overlaps.
	/// </summary>
	private Vector3 GetPos() { 

		float radius = 0.1f;
		Vector2 testPos = RandomLocation();

		Collider2D[] overlaps = Physics2D.OverlapCircleAll(testPos, radius, 1 << LayerMask.NameToLayer("ObstacleLayer"));

		int iters = 0;
		while (overlaps.Length > 0 && iters < 100) { 

			testPos = RandomLocation();
			overlaps = Physics2D.OverlapCircleAll(testPos, radius, 1 << LayerMask.NameToLayer("ObstacleLayer"));

			iters++;

		}

		if (iters == 100) { 
			print ("FAILED TO FIND NON-OVERLAP");
		}
		return new Vector3(testPos.x, testPos.y, 0);

	}

	private Vector2 RandomLocation() { 

		LevelManager levelManager = LevelManager.Instance();

		// Keeps spawns 0.5 units inside the level edges, so edges at -5 and 5 give x between -4.5
		// and 4.5.
		float padding = 0.5f;
		float x =  Random.Range(levelManager.LeftEdge + padding, levelManager.RightEdge - padding);
		float y = Random.Range(levelManager.BottomEdge + padding, levelManager.TopEdge - padding);

		return new Vector2(x, y);

	}

	public void UpdateIndicators() { 

		bool display_up = false, display_down = false;

		if (_blockages != null) { 
		foreach(BlockageController blockage in _blockages) { 

			// A single blockage above the camera's upper threshold is enough to show the up arrow,
			// and likewise for the down arrow.
			if (blockage.transform.position.y > GameManager.manager.cameraController.AboveCamera) { 
				display_up = true;
			} else if (blockage.transform.position.y < GameManager.manager.cameraController.BelowCamera) { 
				display_down = true;
			}			

		}
		_indicators.UpdateArrows(display_up, display_down);
		}

	}

	public void SaveBlockages() { 



			// Each save replaces the list rather than appending to it, so the saved data mirrors
			// the current live set.
			GameManager.manager.player.data.Blockages = new List<Blockage>();
			if (_blockages != null) {
				foreach(BlockageController blockage in _blockages) {
					float x = blockage.transform.position.x;
					float y = blockage.transform.position.y;
					float scale = blockage.transform.localScale.x;
					float health = blockage.Health;
					float growthRate = blockage.GrowthRate;
					Blockage data = new Blockage(x, y, scale, health, growthRate);
					GameManager.manager.player.data.Blockages.Add(data);
				}
			}


	}

	private IEnumerator DelayedSetup(float time) { 

		yield return new WaitForSeconds(time);


		foreach(Blockage blockage in GameManager.manager.player.data.Blockages){ 
			Vector3 pos = new Vector3(blockage.posX, blockage.posY, 0);
			SpawnBlockage(pos, blockage.health, blockage.growthRate, blockage.scale);

		}

	}



}

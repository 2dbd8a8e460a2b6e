/*
 * Runs the title intro. Setup clears earlier intro objects, builds the intro level high above the
 * play area, prepares the camera and starts dropping balls onto it. The isAnimating flag links the
 * two coroutines: DelaySpawnBall clears it after its last ball, IntroOver can clear it earlier,
 * and LerpCamera, started by GameLoaded, polls it before moving the camera out of the intro.
 * SetColors recolours the intro level once it exists.
 */
using UnityEngine;
using System.Collections;

public class IntroManager : MonoBehaviour { 
	
	public UnityEngine.Transform levelIntroTransform;
	public GameObject level_intro_prefab;

	private ColorManager colorManager;
	/// <summary>
	/// Set in Setup and cleared by DelaySpawnBall or IntroOver; LerpCamera waits on it.
	/// </summary>
	public bool isAnimating;

	private IntroLevelController introLevelController;

	public void Setup() { 

		isAnimating = true;

		colorManager = new ColorManager();
		colorManager.Setup();

		Reset();
		SpawnZeroLevel();

		Camera.main.GetComponent<CameraController>().SetupCameraForIntro();
		StartCoroutine(DelaySpawnBall());

	}

	public void GameLoaded() { 

		StartCoroutine(LerpCamera());

	}

	/// <summary>
	/// Unity defers Destroy to the end of the frame, so children can be destroyed while iterating
	/// over the transform.
	/// </summary>
	public void Reset() { 

		foreach( Transform child in levelIntroTransform){
			Debug.Log("[IntroManager] Destroying child: " + child.name);
			Destroy(child.gameObject);
		}

	}

	public void IntroOver() { 

		isAnimating = false;

	}

	private IEnumerator LerpCamera() { 

		int count = 0;
		// Polls every 0.25 s for at most 100 rounds, so the camera transition starts within about
		// 25 seconds even if the flag never clears.
		while (isAnimating && count < 100) { 

			yield return new WaitForSeconds(0.25f);
			count+=1;
 
		}

		StartCoroutine(Camera.main.GetComponent<CameraController>().TransitionFromIntro());

	}

	public void SetColors(Color backgroundColor, Color obstacleColor) { 
		
		if (introLevelController != null) { 
			introLevelController.SetBackgroundColor(backgroundColor);
			introLevelController.SetObstaclesColor(obstacleColor);
		}
	}
	private IEnumerator DelaySpawnBall() {

		float yCoord = 90f;
		int count = 100;
		// Waits for the spawners to be ready, polling every 0.1 s. Since count starts at 100, the
		// loop gives up after 102 waits (about ten seconds) and spawns anyway.
		while (!SpawnManager.Instance().SpawnerControllersNotVoid() ) { 
		yield return new WaitForSeconds(0.1f);
		if (count < 0 ) { 
			break;
		}
		count--;
		}
		// Drops fifteen balls at y 90 across x from -7 to 9 in a scattered order. They come 0.1 s
		// apart, except the balls at -1 and 9, which spawn together.
		SpawnManager.Instance().SpawnRandomUnlockedBallAtPos(new Vector3(-5f,yCoord,0));
		yield return new WaitForSeconds(0.1f);
		SpawnManager.Instance().SpawnRandomUnlockedBallAtPos(new Vector3(-7f,yCoord,0));
		yield return new WaitForSeconds(0.1f);
		SpawnManager.Instance().SpawnRandomUnlockedBallAtPos(new Vector3(-3f,yCoord,0));
		yield return new WaitForSeconds(0.1f);
		SpawnManager.Instance().SpawnRandomUnlockedBallAtPos(new Vector3(4f,yCoord,0));
		yield return new WaitForSeconds(0.1f);
		SpawnManager.Instance().SpawnRandomUnlockedBallAtPos(new Vector3(1f,yCoord,0));
		yield return new WaitForSeconds(0.1f);
		SpawnManager.Instance().SpawnRandomUnlockedBallAtPos(new Vector3(2f,yCoord,0));
		yield return new WaitForSeconds(0.1f);
		SpawnManager.Instance().SpawnRandomUnlockedBallAtPos(new Vector3(-1f,yCoord,0));
		SpawnManager.Instance().SpawnRandomUnlockedBallAtPos(new Vector3(9f,yCoord,0));
		yield return new WaitForSeconds(0.1f);
		SpawnManager.Instance().SpawnRandomUnlockedBallAtPos(new Vector3(-2f,yCoord,0));
		yield return new WaitForSeconds(0.1f);
		SpawnManager.Instance().SpawnRandomUnlockedBallAtPos(new Vector3(5f,yCoord,0));
		yield return new WaitForSeconds(0.1f);
		SpawnManager.Instance().SpawnRandomUnlockedBallAtPos(new Vector3(0f,yCoord,0));
		yield return new WaitForSeconds(0.1f);
		SpawnManager.Instance().SpawnRandomUnlockedBallAtPos(new Vector3(3f,yCoord,0));
		yield return new WaitForSeconds(0.1f);
		SpawnManager.Instance().SpawnRandomUnlockedBallAtPos(new Vector3(-4f,yCoord,0));
		yield return new WaitForSeconds(0.1f);
		SpawnManager.Instance().SpawnRandomUnlockedBallAtPos(new Vector3(-6f,yCoord,0));
		yield return new WaitForSeconds(0.1f);
		SpawnManager.Instance().SpawnRandomUnlockedBallAtPos(new Vector3(7f,yCoord,0));
		// The last ball is followed by a 2.5 s pause before isAnimating is cleared.
		yield return new WaitForSeconds(2.5f);
		isAnimating = false;
	
	}

	private void SpawnZeroLevel() { 

		// The level takes the camera's horizontal centre but a fixed y of 55, replacing the
		// viewport-bottom height of the spawn point.
		Vector3 pos = new Vector3(Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0, 0)).x, 55, 0);
		Vector3 spawnPos = Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0, 0));

		GameObject introlevel = Instantiate(level_intro_prefab, spawnPos, Quaternion.identity, levelIntroTransform);
		introlevel.transform.position = pos;

		introLevelController = introlevel.GetComponent<IntroLevelController>();
		introLevelController.SetBackgroundColor(colorManager.GetColor(ValidColor.default1));

		introLevelController.SetLevelText(LocalizationManager.Instance().GetLocalizedValue("title"));

		Transform introObstaclesParent = introLevelController.gameObject.transform.Find("Intro Text Trigger");
		// Each obstacle under "Intro Text Trigger" gets a random local height between 2 and 4 and
		// its BoxCollider2D enabled, so the layout differs per run.
		foreach (Transform child in introObstaclesParent) {
			float localY = Random.Range(2f, 4f);
			Vector3 prevLocalPosition = child.localPosition;
			child.localPosition = new Vector3(prevLocalPosition.x, localY, prevLocalPosition.z);

			BoxCollider2D boxCollider = child.GetComponent<BoxCollider2D>();
			boxCollider.enabled = true;
		}

	}



}

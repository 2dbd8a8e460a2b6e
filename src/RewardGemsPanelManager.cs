/*
 * Shows a gem reward and, when it is collected, plays a gem animation before adding the gems.
 * SetActive stores the amount and opens the panel. Collect starts a coroutine that scatters twelve
 * reused gem images around the collect button, hides the panel and flies the gems to incomePanel.
 * The coroutine adds the gems after one second and hides the images after a further 1.1 seconds.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RewardGemsPanelManager : MonoBehaviour {
  public GameObject panel;
  public Text textSub;
  public Text textSub2;
  public Button collect;

  public GameObject gemPrefab;
  public GameObject incomePanel;
  private int gems;
  List<GameObject> gemGameObjects;

  public void Setup() {
    gems = 0;
    gemGameObjects = new List<GameObject>();
    collect.onClick.AddListener(Collect);
  }

  public void SetActive(int newGems) {
    gems = newGems;
    textSub2.text = gems.ToString();
    panel.SetActive(true);
  }
  public void SetInactive() {
    panel.SetActive(false);
  }
  public void Collect() {
    Debug.Log("[RGPM] Collect");
    StartCoroutine(AnimateGemsAndAward());
    // This check runs at once and does not wait for the coroutine to finish.
    MenusManager.Instance().gemsMenuManager.CheckRewardedVideoReady();
  }
  IEnumerator AnimateGemsAndAward() {
    AnimateGemsAwarded();
    yield return new WaitForSeconds(1.0f);
    Debug.Log("[RGPM] Adding Gems: " + gems);
    GameManager.manager.gemsManager.Add(gems);
    gems = 0;
    yield return new WaitForSeconds(1.1f);
    SetGemsInactive();
  }

  private void SetGemsInactive() {
    foreach (GameObject gem in gemGameObjects) {
      gem.SetActive(false);
    }
  }

  private void MoveAndRotateGem(GameObject gem) {
    Vector3 position = collect.transform.position;
    // Each gem lands within 50 units each way of the button over 0.25 s, with a random spin of up
    // to half a turn.
    float randomOffsetX = UnityEngine.Random.Range(-50f, 50f);
    float randomOffsetY = UnityEngine.Random.Range(-50f, 50f);
    Vector3 movementOffset = new Vector3(position.x + randomOffsetX, position.y + randomOffsetY, 0);
    float randomRotation = UnityEngine.Random.Range(-180f, 180f);
    Vector3 rotation = new Vector3(0, 0, randomRotation);
    gem.transform.DORotate(rotation, 0.25f);
    gem.transform.DOMove(movementOffset, 0.25f);
  }

  private void SpawnGems() {
    Debug.Log("[RGPM] SpawnGems");
    Vector3 position = collect.transform.position;
    // The twelve gems are created on the first award and parented to incomePanel; later awards
    // reactivate them, restore full opacity after the last fade and reset their position.
    if (gemGameObjects.Count > 0) {
      foreach (GameObject gem in gemGameObjects) {
        gem.SetActive(true);
        gem.GetComponent<Image>().DOFade(1, 0.1f);
        gem.transform.position = position;
        MoveAndRotateGem(gem);
      }
    } else {
      for (int i = 12; i > 0; i--) {
        GameObject gem = Instantiate(
              gemPrefab,
              position,
              Quaternion.identity,
              incomePanel.transform
          );
        MoveAndRotateGem(gem);
        gemGameObjects.Add(gem);
      }
    }
  }
  private void MoveGems() {
    Debug.Log("[RGPM] MoveGems");
    foreach (GameObject gem in gemGameObjects) {
      // A two-second flight that fades to half opacity, which is why SpawnGems fades the gems back
      // to 1.
      gem.transform.DOMove(incomePanel.transform.position, 2f);
      gem.GetComponent<Image>().DOFade(0.5f, 2f);
    }
  }

  private void AnimateGemsAwarded() {
    Debug.Log("[RGPM] AnimatedGemsAwarded");
    SpawnGems();
    SetInactive();
    MoveGems();
  }
}

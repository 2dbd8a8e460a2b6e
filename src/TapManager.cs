/*
 * Handles a player's tap by spawning a tap-area object sized and timed by upgrades, maybe spawning
 * a ball at a limited rate, speeding up spawning and counting taps for an active tutorial. Setup
 * must run before HandleMouseInput, since it caches the GameManager used there and registers the
 * tap-size and tap-duration upgrades that the lookups here fetch. The wave-effect helpers create
 * an effect and destroy it 1.8 seconds later.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TapManager : MonoBehaviour
{
    public GameObject effects;
    public GameObject waveEffect;
    public GameObject plasmaEffect;
    public GameObject smokeEffect;
    public GameObject tapPrefab;
    public GameObject taps;

    GameManager gameManager;
    UIManager uiManager;

    bool setup;

    DateTime lastTapSpawn;
    float minTapSpawnDelta = 0.0f;

    public void Setup()
    {
        gameManager = GameManager.manager;
        uiManager = UIManager.Instance();

        // Ball spawns from taps are limited to one per second; see SpawnBall.
        minTapSpawnDelta = 1;
        UpgradableObject tapSize = new UpgradableObject(UpgradeType.tapSize,
            LocalizationManager.Instance().GetLocalizedValue("misc_title_1_5"), 0, 1, 20,
            2f, 10f, 0.05f, 1f, 5f);
        UpgradableObject tapDuration = new UpgradableObject(UpgradeType.tapDuration,
            LocalizationManager.Instance().GetLocalizedValue("misc_title_1_6"), 0, 0, 10,
            2f, 29f, 0.2f, 1f, 5f);

        // These registrations are what tapUpgrades.Get(UpgradeType.tapSize) and
        // Get(UpgradeType.tapDuration) later return.
        UpgradeManager.Instance().tapUpgrades.Add(tapSize);
        UpgradeManager.Instance().tapUpgrades.Add(tapDuration);

        setup = true;
    }

    float GetTapSize()
    {
        return UpgradeManager.Instance().tapUpgrades.Get(UpgradeType.tapSize)
            .upgradableObject.GetWorthFloat();
    }

    float GetTapDuration()
    {
        return UpgradeManager.Instance().tapUpgrades.Get(UpgradeType.tapDuration)
            .upgradableObject.GetWorthFloat();
    }

    void Animate(Vector2 worldPoint)
    {
        GameObject effect = GetEffect(EffectType.wave);
        GameObject e = Instantiate(effect, worldPoint, Quaternion.identity, effects.transform);
        StartCoroutine(DestroyAfterAnimation(e));        
    }

    IEnumerator DestroyAfterAnimation(GameObject effect)
    {
        yield return new WaitForSeconds(1.8f);
        Debug.Log("DestroyAfterAnimation");
        Destroy(effect);
    }

    GameObject GetEffect(EffectType type)
    {
        switch (type)
        {
            case EffectType.wave:
                return waveEffect;
            case EffectType.smoke:
                return smokeEffect;
            case EffectType.plasma:
                return plasmaEffect;
            // Any type without its own case falls back to the smoke effect.
            default:
                return smokeEffect;
        }
    }

    void SpawnTapRadius(Vector3 position, float size, float duration)
    {
        GameObject tap = Instantiate(tapPrefab, position, Quaternion.identity, taps.transform);
        // Scale is set uniformly from size, and TapController also receives the size and the
        // duration value read from the upgrades.
        tap.GetComponent<Transform>().localScale = new Vector3(size, size, size);
        tap.GetComponent<TapController>().Setup(position, size, duration);
    }

    void HandleTapArea()
    {
        Vector2 worldPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);

        // The tap area appears only after the tap-size upgrade has been bought at least once; at
        // rank 0 no area is spawned.
        if (UpgradeManager.Instance().tapUpgrades.Get(UpgradeType.tapSize).upgradableObject.rank > 0)
        {
            float tapSize = GetTapSize();
            float tapDuration = GetTapDuration();
            SpawnTapRadius(worldPoint, tapSize, tapDuration);
        }
    }

    void SpawnBall()
    {
        // lastTapSpawn starts at DateTime's default, so the first tap always passes. After that,
        // with a delta of 1, a tap 0.4 seconds after a spawn spawns nothing, while one at 1.2
        // seconds does.
        if ((DateTime.Now - lastTapSpawn).TotalSeconds >= minTapSpawnDelta)
        {
            SpawnManager.Instance().SpawnRandomUnlockedBall();
            lastTapSpawn = DateTime.Now;
        }
    }

    void HandleSpawning()
    {
        // Tap-driven ball spawning only applies while the first spawner upgrade is unbought;
        // SpeedUp runs on every tap regardless.
        if (UpgradeManager.Instance().spawnerUpgrades.Get(0).upgradableObject.rank < 1) {
            SpawnBall();
        }
        SpawnManager.Instance().SpeedUp();
    }

    public void HandleMouseInput()
    {
        HandleTapArea();
        HandleSpawning();

        if (gameManager.tutorialManager.IsActive())
        {
            gameManager.tutorialManager.IncrementTaps();
        }
    }
}

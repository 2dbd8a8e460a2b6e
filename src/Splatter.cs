/*
 * Shows one splat sprite at a position, colored either randomly or with a given color and turned
 * to a random angle. It then fades its alpha to zero over TIME_TO_FADE seconds, hands itself to
 * BallManager's inactive splatter list and deactivates. Setup drives the sequence, and Awake
 * caches the SpriteRenderer that coloring and fading use. DeactivateSplatter does the same handoff
 * at once, and deactivating the object also stops a running fade.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Splatter : MonoBehaviour
{
    public List<Sprite> sprites;
    private static float TIME_TO_FADE = 10f;
	[HideInInspector] public Color splatColor;

    private SpriteRenderer spriteRenderer;
    private BallManager ballManager;
    [HideInInspector] public bool randomColor = true;

    public void Setup (Vector3 _pos, Color _color, bool _random) 
	{
        splatColor = _color;
		randomColor = _random;


		SetPosition(_pos);
        // Activating before ApplyStyle matters, because Unity cannot start the fade coroutine on
        // an inactive GameObject.
        SetActive(true);

        ApplyStyle();
	}

    public void ApplyStyle () 
	{
		ApplyColor();

		ApplyRotation();

        StartCoroutine(FadeAndDestroy(TIME_TO_FADE));
    }

    public void SetPosition (Vector3 pos) 
	{
        transform.position = pos;
    }

    public void SetActive (bool active) 
	{
		gameObject.SetActive(active);
    }

    private void ApplyColor () 
	{
        if (randomColor) 
		{
            spriteRenderer.color = new Color(Random.Range(0f, 1f), Random.Range(0f, 1f), Random.Range(0f, 1f), 1f);
        } 
		else 
		{
            spriteRenderer.color = splatColor;
        }
    }

    private void ApplyRotation () 
	{
        // The integer overload excludes 360, so the angle is a whole degree from 0 to 359.
        transform.rotation = Quaternion.Euler(0, 0, Random.Range(0, 360));
    }

    void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    void Start()
    {
        // The int overload excludes its maximum, so the index stays within 0 to Count - 1.
        spriteRenderer.sprite = sprites[Random.Range(0, sprites.Count)];
    }


    private IEnumerator FadeAndDestroy (float duration)
    {
        // The fade lerps from the applied color, so a random splat keeps its own color.
        Color startColor = spriteRenderer.color;
        Color endColor = new Color(startColor.r, startColor.g, startColor.b, 0.0f);
        for (float t = 0f; t < duration; t += Time.deltaTime)
        {
            // For a 10-second fade, t = 2.5 gives 0.25, so a fully opaque splat is at alpha 0.75.
            float normalizedTime = t / duration;
            spriteRenderer.color = Color.Lerp(startColor, endColor, normalizedTime);
            yield return null;
        }

        // mark as unused
        BallManager.Instance().AddToInactiveSplatters(this);

        // Set splatters inactive
        SetActive(false);
    }

    public void DeactivateSplatter()
    {
        // mark as unused
        BallManager.Instance().AddToInactiveSplatters(this);

        // Set splatters inactive
        SetActive(false);
    }
}

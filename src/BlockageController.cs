/*
 * Models an obstacle that grows over time. After Setup, a coroutine waits GrowthRate seconds and
 * checks a circle around the object for other obstacle colliders. If the circle is clear, it
 * enlarges the object, raises its health and schedules itself again; once blocked, growth stops
 * for good. DamageBlockage either removes the object from BlockageManager's list and destroys it,
 * or plays a brief shrink-and-restore pulse. Blockage is the plain serializable record used to
 * save and restore one instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Blockage{
	public float posX, posY, scale, health, growthRate;
	public Blockage(float newPosX, float newPosY, float newScale, float newHealth, float newGrowthRate){
		posX = newPosX;
		posY = newPosY;
		scale = newScale;
		health = newHealth;
		growthRate = newGrowthRate;	
	}
}
public class BlockageController : MonoBehaviour { 

	private Color _color;
	public Color Color{
		get { return _color; } 
		set { _color = value; 
				_sprite.color = _color;
		}
	}

	private SpriteRenderer _sprite;
	public SpriteRenderer Sprite { 
		get { return _sprite; }
		set { _sprite = value; }
	}
	private float _health;
	public float Health { 
		get { return _health; }
		set { _health = value; }
	}
	private float _growthRate;
	public float GrowthRate { 
		get { return _growthRate; }
		set { _growthRate = value; }
	}
	/// <summary>
	/// The Color setter writes to _sprite, so the SpriteRenderer has to be fetched before Color is
	/// assigned.
	/// </summary>
	public void Setup(Color color, float hp, float growthRate) { 
		_sprite = this.gameObject.GetComponent<SpriteRenderer>();
		Color = color;
		_health = hp;
		_growthRate = growthRate;

		StartCoroutine(ContinuousGrowth(_growthRate));
	}

	private IEnumerator ContinuousGrowth(float time) {

		yield return new WaitForSeconds(time);

		// The test radius is half the x scale plus 0.1, so a scale of 1 gives 0.6 and growth halts
		// just short of touching a neighbour.
		float radius = transform.localScale.x / 2;
		float padding = 0.1f;
		radius += padding;


		if (CanGrow(transform.position, radius)) { 
			Grow();
			StartCoroutine(ContinuousGrowth(time));

		} 

	}
	/// <summary>
	/// Each step adds 0.02 to scale and 0.04 to health; at the default 0.1 s interval that is 0.2
	/// scale and 0.4 health per second.
	/// </summary>
	private void Grow() { 
		transform.localScale += new Vector3(0.02f, 0.02f, 0);
		_health+=0.04f;
	}
	private bool CanGrow(Vector3 pos, float radius) { 

		Vector2 centerPos = new Vector2(pos.x, pos.y);

		Collider2D[] overlaps = Physics2D.OverlapCircleAll(centerPos, radius, 1 << LayerMask.NameToLayer("ObstacleLayer"));

		// One hit is tolerated, so growth stops only once a second ObstacleLayer collider lies
		// inside the circle.
		if (overlaps.Length > 1 ) { 
			Debug.Log("[BlockageController] CanGrow: Collided With: " + overlaps[1].name);
			return false;
		}

		return true;
	}
	/// <summary>
	/// With 5 health, 2 damage leaves 3 and plays the pulse. Removing the object from the manager's
	/// list before destroying it keeps the spawn cap and saves from counting it.
	/// </summary>
	public void DamageBlockage(float dmg) { 

		_health -= dmg;
		if (_health <= 0 ) { 
			// Kill me
			BlockageManager.Instance().Blockages.Remove(this);

			Destroy(gameObject);
		} else { 
			// Play some fancy timey animation

			StartCoroutine(AnimateDamage());

		}

	}
	private IEnumerator AnimateDamage() { 

		float scale = 0.5f;
		float wait = 0.1f;
		transform.localScale -= new Vector3(scale, scale, 0);

		yield return new WaitForSeconds(wait);

		transform.localScale += new Vector3(scale, scale, 0);
	}

}

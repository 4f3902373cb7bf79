/*
 * Handles an enemy horn projectile that goes back to the horn pool on contact. Hitting the
 * character deals 2000 to 2999 damage, since the integer Random.Range excludes its maximum. A
 * sword hit also plays an attack effect, a laser removes it at once, and fireballs only count
 * hits. Pooling goes through PushGO, which clears any child trail first.
 */
using UnityEngine;
using System.Collections;

public class HornshotManager : MonoBehaviour {

	int iCounter = 0;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void DeactiveHornshot()
	{
		iCounter = 0;
		PushGO(GameManager.Instance.hornPool, gameObject);
	}

	public void PushGO(ObjectPool<GameObject> pool, GameObject obj)
	{
		TrailRenderer tr = obj.GetComponentInChildren<TrailRenderer>();
		
		if(tr) {
			StartCoroutine(ResetTrailRenderer(tr, name, obj));
		} else {
			obj.SetActive(false);
			pool.push(obj);
		}
		
	}
	
	/// <summary>
	/// Sets a negative trail time for one frame so the old trail is cleared, then restores the
	/// time, deactivates the object and pushes it to the horn pool.
	/// </summary>
	IEnumerator ResetTrailRenderer(TrailRenderer tr, string name, GameObject obj)
	{
		float trailTime = tr.time;
		tr.time = -1f;
		yield return new WaitForEndOfFrame();
		tr.time = trailTime;
		obj.SetActive(false);
		GameManager.Instance.hornPool.push(obj);
	}

	void OnTriggerEnter(Collider collider)
	{
		if(collider.CompareTag("Character"))
		{
			CharacterManager.Instance.Hitted(Random.Range(2000, 3000));
			Debug.Log ("OnTrigger Enter - char");
			DeactiveHornshot();
		}
		else if(collider.CompareTag("sword"))
		{
			GameObject fx = FxManager.Instance.Play_Fx("FX_Attack", transform.position);
			
			Vector3 fxPos = fx.transform.localPosition;
			fxPos.z = -5;
			fx.transform.localPosition = fxPos;
			
			FxManager.Instance.StartCoroutine(FxManager.Instance.PushGO("FX_Attack", fx, 0.6f));
			
			DeactiveHornshot();
			
		}
		else if(collider.CompareTag("Fireball"))
		{
			// Survives two fireball hits: the counter goes 0, 1, 2, and the third hit, seeing 2,
			// deactivates it.
			if(iCounter >= 2)
			{
				DeactiveHornshot ();
				iCounter = 0;
			}
			else
			{
				iCounter++;
			}
		}
		else if(collider.CompareTag("laser"))
		{
			DeactiveHornshot ();
		}
	}
}

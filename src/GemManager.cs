/*
 * Drives a collected gem: it falls under physics until its y reaches -200, then Update turns
 * gravity off and glides it toward the "Gem" object, crediting one gem and returning it to the
 * pool once within 5 units.
 */
using UnityEngine;

public class GemManager : MonoBehaviour {

	bool bToGem = false;
	Vector3 targetPos;

	// Use this for initialization
	void Start () {
		targetPos = GameObject.Find("Gem").transform.localPosition;
	}
	
	// Update is called once per frame
	void Update () {
		if(bToGem){
			transform.localPosition = Vector3.Lerp(transform.localPosition, targetPos, 8 * Time.deltaTime);
			if(Vector3.Distance(transform.localPosition, targetPos) < 5){
				CharacterManager.Instance.AddGem(1);
				StartCoroutine(GameManager.Instance.PushGO(GameManager.Instance.gemPool, gameObject));
				// Cleared in the same frame as the award, so the gem is credited only once while
				// the pooling coroutine runs.
				bToGem = false;
				SoundManager.Instance.Play_Effect_Sound("sfx_se_get_crystal_01");

			}
		}else{
			if(transform.localPosition.y <= -200){
				GetComponent<Rigidbody>().velocity = Vector3.zero;
				GetComponent<Rigidbody>().useGravity = false;
				bToGem = true;
			}
		}
	}

	public void DeactiveGem()
	{
		StartCoroutine(GameManager.Instance.PushGO(GameManager.Instance.gemPool, gameObject));

	}

}

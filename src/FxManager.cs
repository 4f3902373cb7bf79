/*
 * Keeps an ObjectPool for each of three effect prefabs loaded from resources, built with 5 and a
 * factory that instantiates the prefab inactive under this object. LoadFx must run first, because
 * Play_Fx looks the pool up by name; Play_Fx takes one effect out and places it, and PushGO
 * returns it after a delay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FxManager : MonoBehaviour {

	private static FxManager instance;
	public static FxManager Instance { get { return instance; } }

	Dictionary<string, ObjectPool<GameObject>> fxPool = new Dictionary<string, ObjectPool<GameObject>>();

	void Awake () {
		instance = this;
	}

	public void LoadFx() {
		foreach (string name in new string[] { "FX_Attack", "FX_Heal", "FX_Artifact" }) {
			GameObject fx = Resources.Load("fx/" + name) as GameObject;
			fxPool[name] = new ObjectPool<GameObject>(5,
				() =>
				{
					GameObject obj = Instantiate(fx) as GameObject;
					obj.transform.parent = transform;
					obj.SetActive(false);
					return obj;
				});
		}
	}

	public GameObject Play_Fx(string name, Vector3 pos) {
		GameObject obj = fxPool[name].pop();
		obj.transform.localPosition = pos;
		obj.SetActive(true);
		return obj;
	}

	/// <summary>
	/// Waits in real time, so effects still return to the pool while game time is paused or slowed;
	/// run it as a coroutine.
	/// </summary>
	public IEnumerator PushGO(string name, GameObject obj, float seconds) {
		float endTime = Time.realtimeSinceStartup + seconds;
		while (Time.realtimeSinceStartup < endTime) {
			yield return 0;
		}
		obj.SetActive(false);
		fxPool[name].push(obj);
	}
}

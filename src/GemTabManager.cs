/*
 * Keeps a singleton reference, set in Awake, and gives each of five shop buttons a handler that
 * forwards its slot number, 1 to 5, to InappManager.BuyInapp.
 */
using UnityEngine;

public class GemTabManager : MonoBehaviour {

	private static GemTabManager instance;
	public static GemTabManager Instance
	{
		get { return instance; }
	}

	void Awake()
	{
		instance = this;
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void BuyInapp1()
	{
		InappManager.Instance.BuyInapp(1);
	}

	public void BuyInapp2()
	{
		
		InappManager.Instance.BuyInapp(2);
	}

	public void BuyInapp3()
	{
		InappManager.Instance.BuyInapp(3);
	}

	public void BuyInapp4()
	{
		InappManager.Instance.BuyInapp(4);
	}

	public void BuyInapp5()
	{
		InappManager.Instance.BuyInapp(5);
	}
}

/*
 * A shop item: kind in type, stats in data1 and data2, gold price and icon.
 */
using UnityEngine;

public struct ITEM
{
	public int id;
	public string name;
	public int type;
	public int subtype;
	public int data1;
	public int data2;
	public int data3;
	public int data4;
	public int data5;
	public int data6;
	public int price;
	public Texture itemTexture;
}

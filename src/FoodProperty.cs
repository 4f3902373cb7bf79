/*
 * One food kind's data: id, name, create and drop types, score and texture.
 */
using UnityEngine;

public struct FoodProperty
{
	public int id;
	public string name;
	public int createType;
	public int dropType;
	public int score;
	public Texture foodTexture;
}

/*
 * A monster row: SetData takes its level, hp, atk, gold drop and first texture.
 */
using UnityEngine;

public struct MonsterProperty
{
	public int id;
	public string name;
	public int level;
	public int atk;
	public int p_def;
	public int m_def;
	public int hp;
	public int drop_money;
	public int up_money;
	public Texture texture1;
	public Texture texture2;
}

/*
 * Holds a serialized sprite list under an atlas name; ImageUtil loads these and indexes their
 * sprites by name.
 */
using UnityEngine;
using System.Collections.Generic;

public class AtlasMap : MonoBehaviour {
	[SerializeField]
	private List<Sprite> spriteList = new List<Sprite>();

	public string mAtalsName;
	

	public void AddSprite(Sprite sp)
	{
		spriteList.Add(sp);
	}
	
	public Sprite GetSpriteByName(string name)
	{
		// Linear scan that returns the first sprite with that name, or null.
		return spriteList.Find(sp=> sp.name == name);
	}

	public void SetName(string atlasName) { mAtalsName = atlasName; }
	
	public List<Sprite> Sprites { get { return spriteList; } }

}

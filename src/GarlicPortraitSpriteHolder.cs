/*
 * Loads sprites from "icon/npc/big" when Setup is called, then finds a portrait by a linear search
 * on sprite name.
 */
using UnityEngine;

// 초상화 이름을 통해 초상화를 찾아주는 콘솔을 제공함
[System.Serializable]
public class GarlicPortraitSpriteHolder : ScriptableObject
{
	public Sprite[] portraits;

	public void Setup()
	{
		portraits = Resources.LoadAll<Sprite>("icon/npc/big");
	}

	public Sprite getPortraitSprite(string portraitName)
	{
		// If Setup has not run, the lookup returns null.
		if (portraits == null)
		{
			return null;
		}

		foreach (var portrait in portraits)
		{
			if (portrait.name == portraitName)
			{
				return portrait ;
			}
		}

		return null;
	}
}

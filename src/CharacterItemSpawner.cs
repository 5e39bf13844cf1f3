/*
 * Lazily instantiates the character prefab for me from Players/<theme>, with an _Xmas suffix
 * during Christmas, parents it under this object, and returns its CharacterItem. A CharacterItem
 * is added if the prefab has none. Later calls return the cached item.
 */
using Welrinor;
using UnityEngine;

public class CharacterItemSpawner : MonoBehaviour
{
	public CharacterTheme me;

	public CharacterItem item;

	public CharacterItem Spawn()
	{
		if (this.item != null)
		{
			return this.item;
		}
		GameObject gameObject = Object.Instantiate<GameObject>(WelrinorSingleton<ResourceLoader>.Instance.GetObj(this.GetPath(), true));
		gameObject.transform.SetParent(base.transform, false);
		this.item = gameObject.GetComponentInChildren<CharacterItem>();
		if (this.item == null)
		{
			this.item = gameObject.AddComponent<CharacterItem>();
		}
		this.item.me = this.me;
		return this.item;
	}

	/// <summary>
	/// Destroys the item's object but keeps the reference. Once destruction completes, Unity's null
	/// check treats the reference as null, and Spawn builds a new item.
	/// </summary>
	public void Free()
	{
		if (this.item != null)
		{
			Object.Destroy(this.item.gameObject);
		}
	}

	private string GetPath()
	{
		return "Players/" + this.me.ToString() + ((!WelrinorSingleton<SeasonalPackManager>.Instance.IsChristmas) ? string.Empty : "_Xmas");
	}
}

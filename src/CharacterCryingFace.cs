/*
 * On each enable, sets this Image's sprite to the crying icon of the scene's selected character.
 */
using Welrinor;
using UnityEngine;
using UnityEngine.UI;

public class CharacterCryingFace : MonoBehaviour
{
	private void OnEnable()
	{
		base.GetComponent<Image>().sprite = WelrinorSingletonSafe<SpriteLoader>.Instance.GetCharacterCryingIcon(WelrinorSingletonScene<LevelCharacterManager>.Instance.selectedCharacter.me);
	}
}

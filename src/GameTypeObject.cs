/*
 * When enabled during a game, it deactivates its object if its serialized game type differs from
 * the GameplayController's current type.
 */
using Welrinor;
using UnityEngine;

public class GameTypeObject : MonoBehaviour {

    [SerializeField]
    GameType gameType;

	void OnEnable ()
	{
        if (Welrinor.Constants.Levels.IsGame() && gameType != WelrinorSingletonScene<GameplayController>.Instance.GameType) 
		    gameObject.SetActive (false);
	}
}

/*
 * Shows the environment effect whose enum value is testBg; in edit mode Update re-applies it every
 * frame, so inspector changes appear at once.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TestEnvironmentEffects : MonoBehaviour
{
	public EnvironmentEffects manager;

	public int testBg = 1;

	private void Awake()
	{
		manager = GetComponent<EnvironmentEffects>();
	}

	private void OnEnable()
	{
		manager = GetComponent<EnvironmentEffects>();
		manager.ShowEffect((EnvironmentEffects.EffectName)testBg);
	}

	private void Update()
	{
		if (!Application.isPlaying)
		{
			OnEnable();
		}
	}
}

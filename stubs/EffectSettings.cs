// Stand-in for the spell effects pack's EffectSettings (a renderer, not its code): it holds a cast spell's settings
// and draws nothing.
using UnityEngine;

public class EffectSettings : MonoBehaviour
{
	public enum DeactivationEnum
	{
		DestroyAfterCollision,
		DestroyAfterTime
	}

	public GameObject Target;

	public bool IsHomingMove;

	public bool UseMoveVector;

	public DeactivationEnum InstanceBehaviour;

	public float MoveSpeed;
}

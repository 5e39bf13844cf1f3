/*
 * Passes an animation event's integer id on to the serialized UnityEvent, skipping the call when
 * none is assigned.
 */
using UnityEngine;
using UnityEngine.Events;

public class AnimationEventListener : MonoBehaviour {

    public OnAnimationEvent onAnimationEvent;

    public void AnimationEvent(int id) {
        if (onAnimationEvent != null)
            onAnimationEvent.Invoke(id);
    }
}

[System.Serializable]
public class OnAnimationEvent : UnityEvent<int> { }

/*
 * Component holding two string events that AnimatorStateCallback behaviours on the same Animator
 * raise when their states are entered and exited.
 */
using FullInspector;
using UnityEngine;
using UnityEngine.Events;

[RequireComponent(typeof(Animator))]
public class AnimatorCallbacks : BaseBehavior
{
    public UnityEvent<string> StateEnterEvent;
    public UnityEvent<string> StateExitEvent;

    void Start()
    {
    }

    void Update()
    {
    }
}

using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Drives one character view: places it, walks it with its NavMeshAgent (the walk state calls Move
/// while it goes and Stop when it arrives), plays its animator actions, turns, sits and stands it,
/// and holds its speech balloon. Action states are entered by a trigger named after their
/// EnterParameter, and their state has the same name.
/// </summary>
[RequireComponent(typeof(Animator), typeof(NavMeshAgent), typeof(CharacterItemController))]
public class CharacterControl : MonoBehaviour
{
    private const string IdleStateName = "Idle";
    private const string WalkStateName = "Walk";
    private const string SitStateName = "Sit";
    private const string WaveTrigger = "Wave";
    private const float TurnDuration = 0.3f;

    public SpeechBalloon SpeechBalloon;

    /// <summary>
    /// The visible body; Hide and Show switch it.
    /// </summary>
    public GameObject Model;

    public string PrefabName { get; set; }

    private Animator _animator;
    private NavMeshAgent _agent;
    private float _walkSpeed;
    private bool _isMoving;
    private Action<CharacterControl, bool> _moveCallback;
    private string _dialogAnimation;

    public bool IsMoving
    {
        get { return _isMoving; }
    }

    private void Awake()
    {
        _animator = GetComponent<Animator>();
        _agent = GetComponent<NavMeshAgent>();
        // The character turns itself toward its velocity in Move.
        _agent.updateRotation = false;
        _walkSpeed = _agent.speed;
    }

    public CharacterControl SetPosition(Vector3 position, Vector3 eulerAngles)
    {
        _agent.Warp(position);
        transform.eulerAngles = eulerAngles;
        return this;
    }

    /// <summary>
    /// Back to standing idle: the pending move and action callbacks are dropped, not called.
    /// </summary>
    public void ResetAnimator()
    {
        foreach (GenericAnimationStateBehaviour state in _animator.GetBehaviours<GenericAnimationStateBehaviour>())
            state.FinishCallback = null;

        _moveCallback = null;
        _isMoving = false;
        _dialogAnimation = null;
        _agent.enabled = true;
        _agent.ResetPath();
        _agent.speed = _walkSpeed;
        _animator.Play(IdleStateName);
    }

    /// <summary>
    /// Walks to the target; the callback gets the character and whether it arrived, once, when it
    /// arrives or is stopped. A new move replaces the callback of the one under way.
    /// </summary>
    public void MoveTo(Transform target, Action<CharacterControl, bool> callback)
    {
        MoveToCustomAnimation(target, WalkStateName, _walkSpeed, callback);
    }

    /// <summary>
    /// Like MoveTo, in the given animator state (one carrying a WalkState) at the given speed.
    /// </summary>
    public void MoveToCustomAnimation(Transform target, string stateName, float speed, Action<CharacterControl, bool> callback)
    {
        _moveCallback = callback;
        _isMoving = true;
        _agent.speed = speed;
        _agent.isStopped = false;
        _agent.SetDestination(target.position);
        _animator.Play(stateName);
    }

    /// <summary>
    /// Called by the walk state each frame while the agent goes: faces where it goes.
    /// </summary>
    public void Move(Vector3 velocity)
    {
        Vector3 direction = new Vector3(velocity.x, 0, velocity.z);
        if (direction.sqrMagnitude > 0)
            transform.rotation = Quaternion.LookRotation(direction);
    }

    /// <summary>
    /// Ends the move where the character stands and calls the move callback.
    /// </summary>
    public void Stop()
    {
        bool arrived = _agent.hasPath && _agent.remainingDistance <= _agent.stoppingDistance;
        _agent.isStopped = true;
        _agent.ResetPath();
        _agent.speed = _walkSpeed;

        if (_isMoving)
        {
            _isMoving = false;
            _animator.Play(IdleStateName);
        }

        Action<CharacterControl, bool> callback = _moveCallback;
        _moveCallback = null;
        if (callback != null)
            callback(this, arrived);
    }

    /// <summary>
    /// Plays the action state entered by the trigger; a loopable one runs for the duration. The
    /// callback runs once, when the state is left.
    /// </summary>
    public void PlayAction(string trigger, float duration, Action callback)
    {
        GenericAnimationStateBehaviour state = GetActionState(trigger);
        if (state == null)
        {
            Debug.LogError(name + " has no animation " + trigger);
            if (callback != null)
                callback();
            return;
        }

        bool finished = false;
        state.FinishCallback = () =>
        {
            if (finished)
                return;
            finished = true;
            if (callback != null)
                callback();
        };

        LoopableAnimationStateBehaviour loopable = state as LoopableAnimationStateBehaviour;
        if (loopable != null)
            loopable.SetDuration(duration);

        _animator.SetTrigger(trigger);
    }

    public void Wave(Action callback)
    {
        PlayAction(WaveTrigger, 0, callback);
    }

    /// <summary>
    /// Starts the untimed loop the character keeps during a dialog, ending the previous one; an
    /// empty name only ends it.
    /// </summary>
    public void SetDialogAnimation(string animationName)
    {
        if (_dialogAnimation != null && _animator.GetCurrentAnimatorStateInfo(0).IsName(_dialogAnimation))
            ((LoopableAnimationStateBehaviour)GetActionState(_dialogAnimation)).Exit();

        _dialogAnimation = string.IsNullOrEmpty(animationName) ? null : animationName;
        if (_dialogAnimation != null)
            _animator.SetTrigger(_dialogAnimation);
    }

    public void RotateTo(Vector3 eulerAngles, Action callback)
    {
        transform.DORotate(eulerAngles, TurnDuration).OnComplete(() =>
        {
            if (callback != null)
                callback();
        });
    }

    /// <summary>
    /// Turns about the vertical axis to face the point.
    /// </summary>
    public void LookAt(Vector3 target, Action callback = null)
    {
        Vector3 direction = target - transform.position;
        direction.y = 0;
        RotateTo(Quaternion.LookRotation(direction).eulerAngles, callback);
    }

    /// <summary>
    /// Puts the character on the seat; its agent stays off until Stand.
    /// </summary>
    public void Sit(Vector3 position, Vector3 eulerAngles, Action callback)
    {
        _agent.enabled = false;
        transform.position = position;
        transform.eulerAngles = eulerAngles;
        _animator.Play(SitStateName);

        if (callback != null)
            callback();
    }

    public void Stand(Vector3 position)
    {
        _agent.enabled = true;
        _agent.Warp(position);
        _animator.Play(IdleStateName);
    }

    public void Hide()
    {
        Model.SetActive(false);
    }

    public void Show()
    {
        Model.SetActive(true);
    }

    private GenericAnimationStateBehaviour GetActionState(string trigger)
    {
        return Array.Find(_animator.GetBehaviours<GenericAnimationStateBehaviour>(), s => s.EnterParameter == trigger);
    }
}

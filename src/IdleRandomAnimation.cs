/*
 * Chooses the idle variant on an animator integer parameter each time the state machine is
 * entered. The first entry sets the value 3, and every Default_idle_cycle entries set a random
 * value from 0 to Idle_count minus 1.
 */
using UnityEngine;
using UnityEngine.Animations;

public class IdleRandomAnimation : StateMachineBehaviour
{
    [SerializeField] private int Idle_count;
    [SerializeField] private int Default_idle_cycle;
    [SerializeField] private string Name_idle_param;

    private int _cnt = 1;
    
    public override void OnStateMachineEnter( Animator animator, int stateMachinePathHash, AnimatorControllerPlayable controller)
    {
        base.OnStateMachineEnter( animator, stateMachinePathHash, controller);
        
        // Example with Default_idle_cycle 3: entry 1 sets 3, entry 2 changes nothing, entry 3
        // picks a random value and resets _cnt to 1, so entry 4 sets 3 again.
        if(_cnt == 1)
        {
            animator.SetInteger(Name_idle_param, 3);
        }
        
        if(_cnt == Default_idle_cycle)
        {
            animator.SetInteger(Name_idle_param, Random.Range(0, Idle_count));
            _cnt = 0;
        }
        _cnt++;
    }
}

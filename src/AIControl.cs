/*
 * Makes the decisions for an NPC fighter: it holds a pending task (TaskIndex) and moves the owning
 * NpcControl between its states to carry that task out. The owner's states call the public
 * thinking methods. IdleStateThinking either picks a new task through ActiveTask or acts on the
 * pending one, and the move, combo, charge, block and dash callbacks then advance, replace or end
 * it. Alert and AlertUltimateMove set flags about the opponent's actions, which the charge and
 * move logic read until ResetAlertData clears them. Random choices are percentage rolls against
 * rates from the scene's MapInfo. InitData must run before most other methods, since they read
 * _trans, _mapInfo or _owner.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Obfuscator;

public class AIControl : MonoBehaviour
{
    private NpcControl _owner;

    private Transform _trans;

    private MapInfo _mapInfo;

    private ConfigAIRecord configAI;

    /// <summary>
    /// Set and cleared by DelayState, and cleared early by ForceStopTask. IdleStateThinking,
    /// AtkComboThinking, DashAtkThinging, ChargeEnergyStateThinking and MoveStateThinking return at
    /// once while it is true; the block, counter, strong-attack and normal-move callbacks do not
    /// check it.
    /// </summary>
    private bool isInactive;

    private IEnumerator delayRoutine;

    /// <summary>
    /// The five alert flags are set only by Alert and AlertUltimateMove and cleared together only
    /// by ResetAlertData, so a flag stays set across decisions until the owner resets it.
    /// </summary>
    private bool isAlertUltimateMove;

    private bool isAlertNormalMove;

    private bool isAlertAttack;

    private bool isAlertCounter;

    private bool isAlertStrong;

    /// <summary>
    /// The pending intention. None means the next IdleStateThinking call will choose a new task
    /// through ActiveTask.
    /// </summary>
    private TaskIndex currentTask;

    private float calDistance()
    {
        return Vector3.Distance(this._trans.position, this._owner._oppenent._trans.position);
    }

    /// <summary>
    /// Inside melee range it records WantToAtk and returns to idle, so IdleStateThinking starts the
    /// combo after action_delay. Otherwise there is a dash_atk_counter_rate percent chance to dash;
    /// failing that, the task is dropped.
    /// </summary>
    public void CounterThinging()
    {
        if (this.calDistance() < this._mapInfo.melee_range)
        {
            this.executeTask(TaskIndex.WantToAtk);
        }
        else if (this._owner.dashState.CanEnterState() && this.WillActive(this._mapInfo.dash_atk_counter_rate))
        {
            this.changeTask(this._owner.dashState);
        }
        else
        {
            this.EndCurrentTask();
        }
    }

    /// <summary>
    /// Records the task and goes to idle, so the task is acted on by the next IdleStateThinking
    /// call rather than here.
    /// </summary>
    private void executeTask(TaskIndex newTask)
    {
        this.currentTask = newTask;
        this._owner.ChangeState(this._owner.idleState);
    }

    /// <summary>
    /// After a strong attack, gives a dash_atk_strong_rate percent chance to dash if the dash state
    /// allows it; otherwise the task ends and the owner idles.
    /// </summary>
    public void StrongAtkThinging()
    {
        if (this._owner.dashState.CanEnterState() && this.WillActive(this._mapInfo.dash_atk_strong_rate))
        {
            this.changeTask(this._owner.dashState);
        }
        else
        {
            this.EndCurrentTask();
        }
    }

    /// <summary>
    /// Unlike CompleteTask, this also forces the idle state, cutting short whatever state is
    /// running.
    /// </summary>
    public void EndCurrentTask()
    {
        this.currentTask = TaskIndex.None;
        this.changeTask(this._owner.idleState);
    }

    /// <summary>
    /// Clears the task only, leaving the current state to finish on its own.
    /// </summary>
    public void CompleteTask()
    {
        this.currentTask = TaskIndex.None;
    }

    /// <summary>
    /// While the wait runs, isInactive makes every thinking method that checks it return early.
    /// ForceStopTask uses delayRoutine to cancel it, so delayRoutine must always hold the
    /// coroutine that was started last.
    /// </summary>
    private IEnumerator DelayState(BasicState nextState, float delay)
    {
        this.isInactive = true;
        yield return new WaitForSeconds(delay);
        this.isInactive = false;
        this._owner.ChangeState(nextState);
        yield break;
    }

    /// <summary>
    /// The rates are cumulative over one roll from 0 to 99. With atk_combo_rate 40 and
    /// atk_strong_rate 30, rolls 0–39 give WantToAtk, 40–69 give WantToStrongAtk and 70–99 give
    /// WantToCounter. If the two rates sum to 100 or more, a counter is never chosen.
    /// </summary>
    public TaskIndex ChooseMeleeTask()
    {
        int roll = UnityEngine.Random.Range(0, 10000) % 100;
        if (roll < this._mapInfo.atk_combo_rate)
        {
            return TaskIndex.WantToAtk;
        }
        if (roll < this._mapInfo.atk_combo_rate + this._mapInfo.atk_strong_rate)
        {
            return TaskIndex.WantToStrongAtk;
        }
        return TaskIndex.WantToCounter;
    }

    /// <summary>
    /// comboIndex + 1 indexes atkComboState, so stages are chained only while comboIndex is below
    /// 3. On a hit, the next stage starts at once. When guarded, there is a counter_block_rate
    /// chance to switch to a strong attack through idle; otherwise the next stage starts after 0.05
    /// s. On a miss, there is a stop_atk_rate chance to end; otherwise the next stage starts after
    /// 0.1 s.
    /// </summary>
    public void AtkComboThinking(int comboIndex, bool isHitOp, bool isHitGuard)
    {
        if (this.isInactive)
        {
            return;
        }
        if (comboIndex < 3)
        {
            if (isHitOp)
            {
                this.changeTask(this._owner.atkComboState[comboIndex + 1]);
            }
            else if (isHitGuard)
            {
                if (this.WillActive(this._mapInfo.counter_block_rate))
                {
                    this.executeTask(TaskIndex.WantToStrongAtk);
                }
                else
                {
                    this.delayRoutine = this.DelayState(this._owner.atkComboState[comboIndex + 1], 0.05f);
                    base.StartCoroutine(this.delayRoutine);
                }
            }
            else if (this.WillActive(this._mapInfo.stop_atk_rate))
            {
                this.EndCurrentTask();
            }
            else
            {
                this.delayRoutine = this.DelayState(this._owner.atkComboState[comboIndex + 1], 0.1f);
                base.StartCoroutine(this.delayRoutine);
            }
        }
        else if (isHitOp && this._owner.dashState.CanEnterState() && this.WillActive(this._mapInfo.dash_atk_combo_rate))
        {
            this.delayRoutine = this.DelayState(this._owner.dashState, 0.2f);
            base.StartCoroutine(this.delayRoutine);
        }
        else
        {
            this.CompleteTask();
        }
    }

    /// <summary>
    /// The task is cleared first, so if neither branch fires the dash state runs out with no
    /// pending task and idle will choose a new one. ResetDash chains another dash without leaving
    /// the state.
    /// </summary>
    public void DashAtkThinging()
    {
        if (this.isInactive)
        {
            return;
        }
        this.CompleteTask();
        if (this._owner.ultimateMoveState.CanEnterState() && this.WillActive(this._mapInfo.super_skill_rate))
        {
            this.executeTask(TaskIndex.WantToUltimateMove);
        }
        else if (this._owner.dashState.CanEnterState())
        {
            this._owner.dashState.ResetDash();
        }
    }

    /// <summary>
    /// Checks run in a fixed priority order, and each uses its own roll, so later branches fire
    /// less often. For example, with the dash available, dash_counter_rate 50 and defend_rate 50,
    /// an ultimate alert gives a 50% chance to dash and then a 25% chance to block. If nothing
    /// fires, charging simply continues.
    /// </summary>
    public void ChargeEnergyStateThinking(bool isMaxKi)
    {
        if (this.isInactive)
        {
            return;
        }
        if (isMaxKi)
        {
            this.EndCurrentTask();
            return;
        }
        // Block time scales with the threat: 1.5 s against a normal move, 3.5 s against an
        // ultimate and 1 s against a melee attack.
        if (this.isAlertNormalMove && this.WillActive(this._mapInfo.defend_rate))
        {
            this._owner.blockState.SetBlockTime(1.5f);
            this.changeTask(this._owner.blockState);
            return;
        }
        if (this.isAlertUltimateMove)
        {
            if (this._owner.dashState.CanEnterState() && this.WillActive(this._mapInfo.dash_counter_rate))
            {
                this.changeTask(this._owner.dashState);
                return;
            }
            if (this.WillActive(this._mapInfo.defend_rate))
            {
                this._owner.blockState.SetBlockTime(3.5f);
                this.changeTask(this._owner.blockState);
                return;
            }
            if (this._owner.ultimateMoveState.CanEnterState() && this.WillActive(this._mapInfo.super_skill_rate))
            {
                this.executeTask(TaskIndex.WantToUltimateMove);
                return;
            }
        }
        float distance = this.calDistance();
        // Each alert is answered with a fixed reply: an attack is met by blocking, a strong attack
        // by a combo, and a counter by a strong attack. All three replies require the opponent
        // within defend_move_range.
        if (this.isAlertAttack && distance < this._mapInfo.defend_move_range && this.WillActive(this._mapInfo.counter_atk_rate))
        {
            this._owner.blockState.SetBlockTime(1f);
            this.changeTask(this._owner.blockState);
            return;
        }
        if (this.isAlertStrong && distance < this._mapInfo.defend_move_range && this.WillActive(this._mapInfo.counter_strong_atk_rate))
        {
            this.executeTask(TaskIndex.WantToAtk);
            return;
        }
        if (this.isAlertCounter && distance < this._mapInfo.defend_move_range && this.WillActive(this._mapInfo.counter_counter_rate))
        {
            this.executeTask(TaskIndex.WantToStrongAtk);
            return;
        }
        if (distance < this._mapInfo.defend_move_range && this.WillActive(this._mapInfo.melee_rate))
        {
            this.executeTask(this.ChooseMeleeTask());
            return;
        }
    }

    /// <summary>
    /// Uses the same alert reactions as ChargeEnergyStateThinking, then walks toward the opponent
    /// until the pending task's range is reached. Here the attack state starts immediately, without
    /// the action_delay that IdleStateThinking applies.
    /// </summary>
    public void MoveStateThinking()
    {
        if (this.isInactive)
        {
            return;
        }
        if (this.isAlertNormalMove && this.WillActive(this._mapInfo.defend_rate))
        {
            this._owner.blockState.SetBlockTime(1.5f);
            this.changeTask(this._owner.blockState);
            return;
        }
        if (this.isAlertUltimateMove)
        {
            if (this._owner.dashState.CanEnterState() && this.WillActive(this._mapInfo.dash_counter_rate))
            {
                this.changeTask(this._owner.dashState);
                return;
            }
            if (this.WillActive(this._mapInfo.defend_rate))
            {
                this._owner.blockState.SetBlockTime(3.5f);
                this.changeTask(this._owner.blockState);
                return;
            }
            if (this._owner.ultimateMoveState.CanEnterState() && this.WillActive(this._mapInfo.super_skill_rate))
            {
                this.executeTask(TaskIndex.WantToUltimateMove);
                return;
            }
        }
        float distance = this.calDistance();
        if (this.isAlertAttack && distance < this._mapInfo.defend_move_range && this.WillActive(this._mapInfo.counter_atk_rate))
        {
            this._owner.blockState.SetBlockTime(1f);
            this.changeTask(this._owner.blockState);
            return;
        }
        if (this.isAlertStrong && distance < this._mapInfo.defend_move_range && this.WillActive(this._mapInfo.counter_strong_atk_rate))
        {
            this.executeTask(TaskIndex.WantToAtk);
            return;
        }
        if (this.isAlertCounter && distance < this._mapInfo.defend_move_range && this.WillActive(this._mapInfo.counter_counter_rate))
        {
            this.executeTask(TaskIndex.WantToStrongAtk);
            return;
        }
        // Movement is zeroed before the state change so the NPC does not keep sliding. A
        // WantToStrongAtk task that is already inside melee_range ends here, because this branch
        // is tested before strong_atk_range.
        if (distance < this._mapInfo.melee_range)
        {
            this._owner.moveState.moveDirection = Vector2.zero;
            if (this.currentTask == TaskIndex.WantToAtk)
            {
                this.changeTask(this._owner.atkComboState[0]);
            }
            else if (this.currentTask == TaskIndex.WantToCounter)
            {
                this.changeTask(this._owner.counterState);
            }
            else
            {
                this.EndCurrentTask();
            }
        }
        else if (distance < this._mapInfo.strong_atk_range)
        {
            if (this.currentTask == TaskIndex.WantToStrongAtk)
            {
                this._owner.moveState.moveDirection = Vector2.zero;
                this.changeTask(this._owner.superMoveState);
            }
            else
            {
                this._owner.moveState.moveDirection = this._owner.GetOpDirection();
            }
        }
        else
        {
            this._owner.moveState.moveDirection = this._owner.GetOpDirection();
        }
    }

    /// <summary>
    /// An attack alert shortens the remaining block to 0.4 s. Near the opponent, there is a
    /// block_counter_rate chance to pick a melee task and leave the block through idle.
    /// </summary>
    public void BlockStateThinking()
    {
        if (this.isAlertAttack)
        {
            this._owner.blockState.SetBlockTime(0.4f);
        }
        if (this.calDistance() < this._mapInfo.melee_range && this.WillActive(this._mapInfo.block_counter_rate))
        {
            this.executeTask(this.ChooseMeleeTask());
        }
    }

    /// <summary>
    /// The 60 percent chance to repeat the normal move is fixed in code rather than read from
    /// MapInfo.
    /// </summary>
    public void NormalMoveThinging()
    {
        if (this._owner.normalMoveState.CanEnterState() && this.WillActive(60))
        {
            this._owner.normalMoveState.ResetMove();
        }
        else
        {
            this.EndCurrentTask();
        }
    }

    /// <summary>
    /// Switches state only and leaves currentTask untouched, unlike executeTask.
    /// </summary>
    private void changeTask(BasicState newState)
    {
        this._owner.ChangeState(newState);
    }

    /// <summary>
    /// The central dispatcher. When no task is pending, ActiveTask only records one, so it is acted
    /// on at the next idle call. Attack and counter tasks need melee_range and strong attacks need
    /// strong_atk_range. In range, the state starts after action_delay seconds through DelayState;
    /// out of range, moveState closes the distance.
    /// </summary>
    public void IdleStateThinking()
    {
        if (this._owner.isTraining)
        {
            return;
        }
        if (this.isInactive)
        {
            return;
        }
        if (this._owner._oppenent.isDead)
        {
            this._owner.ChangeState(this._owner.winState);
        }
        else if (this.currentTask == TaskIndex.None)
        {
            this.ActiveTask();
        }
        else
        {
            float distance = this.calDistance();
            // Transforming is carried out through the charge state as well.
            if (this.currentTask == TaskIndex.WantToTransform || this.currentTask == TaskIndex.WantToChargeEnergy)
            {
                this.changeTask(this._owner.chargeEnergyState);
            }
            else if (this.currentTask == TaskIndex.WantToAtk)
            {
                if (distance < this._mapInfo.melee_range)
                {
                    this.delayRoutine = this.DelayState(this._owner.atkComboState[0], this._mapInfo.action_delay);
                    base.StartCoroutine(this.delayRoutine);
                }
                else
                {
                    this.changeTask(this._owner.moveState);
                }
            }
            else if (this.currentTask == TaskIndex.WantToStrongAtk)
            {
                if (distance < this._mapInfo.strong_atk_range)
                {
                    this.delayRoutine = this.DelayState(this._owner.superMoveState, this._mapInfo.action_delay);
                    base.StartCoroutine(this.delayRoutine);
                }
                else
                {
                    this.changeTask(this._owner.moveState);
                }
            }
            else if (this.currentTask == TaskIndex.WantToCounter)
            {
                if (distance < this._mapInfo.melee_range)
                {
                    this.delayRoutine = this.DelayState(this._owner.counterState, this._mapInfo.action_delay);
                    base.StartCoroutine(this.delayRoutine);
                }
                else
                {
                    this.changeTask(this._owner.moveState);
                }
            }
            else if (this.currentTask == TaskIndex.WantToUltimateMove)
            {
                if (this._owner.ultimateMoveState.CanEnterState())
                {
                    this.changeTask(this._owner.ultimateMoveState);
                }
                else
                {
                    this.changeTask(this._owner.chargeEnergyState);
                }
            }
            else if (this.currentTask == TaskIndex.WantToNormalMove)
            {
                if (this._owner.normalMoveState.CanEnterState())
                {
                    this.changeTask(this._owner.normalMoveState);
                }
                else
                {
                    this.changeTask(this._owner.chargeEnergyState);
                }
            }
        }
    }

    public void ResetAlertData()
    {
        this.isAlertNormalMove = (this.isAlertUltimateMove = (this.isAlertAttack = (this.isAlertCounter = (this.isAlertStrong = false))));
    }

    /// <summary>
    /// Maps the opponent's state to an alert flag and ignores other IDs. Ultimate moves are flagged
    /// separately through AlertUltimateMove.
    /// </summary>
    public void Alert(StateID stateID)
    {
        if (stateID == StateID.AtkComboStateID)
        {
            this.isAlertAttack = true;
        }
        else if (stateID == StateID.SuperMoveStateID)
        {
            this.isAlertStrong = true;
        }
        else if (stateID == StateID.CounterStateID)
        {
            this.isAlertCounter = true;
        }
        else if (stateID == StateID.NormalMoveStateID)
        {
            this.isAlertNormalMove = true;
        }
    }

    public void AlertUltimateMove()
    {
        this.isAlertUltimateMove = true;
    }

    /// <summary>
    /// Returns true with a probability of rate percent. Because 10000 is a multiple of 100, each
    /// roll from 0 to 99 is equally likely. For example, rate 25 succeeds on rolls 0–24. A rate of
    /// 0 or less never succeeds, and 100 or more always does.
    /// </summary>
    public bool WillActive(int rate)
    {
        int roll = UnityEngine.Random.Range(0, 10000) % 100;
        if (roll < rate)
        {
            return true;
        }
        return false;
    }

    public void InitData()
    {
        this._trans = base.transform;
        // Finds the scene object with the given tag and takes its MapInfo, which supplies every
        // rate, range and delay used here.
        this._mapInfo = GameObject.FindGameObjectWithTag(DecryptReferenceType.DecryptStringFromBytesReferenceMethod("95,105,255,198,214,181,22,213,211,91,168,30,30,45,64,84,212,25,177,229,13,16,183,11,166,12,131,48,252,36,50,28,42,203,71,19,113,141,189,227,73,49,230,229,218,124,19,173,97,30,68,31,139,50,84,236,58,184,40,51,174,64,252,16,116,158,205,139,204,161,39,13,8,148,138,14,71,4,53,77,166,244,112,172,13,163,91,76,185,132,204,126,66,126,160,162,246,231,71,178,145,206,24,175,217,150,199,210,117,129,142,235,22,168,237,23,61,115,124,114,104,172,150,188,232,206,67,158", true)).GetComponent<MapInfo>();
        this._owner = base.GetComponentInParent<NpcControl>();
        this.currentTask = TaskIndex.None;
        int enemyAILevel = SingletonMono<GameManager>.Instance.GetEnemyAILevel();
        // The record is chosen by the enemy AI level that GameManager reports.
        this.configAI = ConfigDataManager.configAI.GetRecord(enemyAILevel);
    }

    /// <summary>
    /// Used by ActiveTask so that the chosen task takes effect on a later IdleStateThinking call.
    /// </summary>
    private void changeTaskWithouChangeState(TaskIndex newTask)
    {
        this.currentTask = newTask;
    }

    /// <summary>
    /// Stopping the pending DelayState means its delayed ChangeState never happens. isInactive is
    /// reset here because the stopped coroutine will not reach its own reset.
    /// </summary>
    public void ForceStopTask()
    {
        this.currentTask = TaskIndex.None;
        if (this.isInactive)
        {
            base.StopCoroutine(this.delayRoutine);
            this.isInactive = false;
        }
    }

    /// <summary>
    /// The checks are ordered and the first match wins, each with an independent roll. If none
    /// matches, the task stays None and the next idle call tries again.
    /// </summary>
    private void ActiveTask()
    {
        float distance = this.calDistance();
        // With full ki and not yet at max power level, the NPC transforms at transorm_rate, or
        // always when the opponent is already at max power level.
        if (this._owner.IsMaxKi() && !this._owner.isMaxPowerLevel && (this.WillActive(this._mapInfo.transorm_rate) || this._owner._oppenent.isMaxPowerLevel))
        {
            this.changeTaskWithouChangeState(TaskIndex.WantToTransform);
        }
        else if (distance > this._mapInfo.melee_range && this._owner.KI < 30)
        {
            this.changeTaskWithouChangeState(TaskIndex.WantToChargeEnergy);
        }
        else if (distance > this._mapInfo.melee_range && this._owner.KI < 100 && this.WillActive(this._mapInfo.charge_rate))
        {
            this.changeTaskWithouChangeState(TaskIndex.WantToChargeEnergy);
        }
        else if (distance > this._mapInfo.melee_range && !this._owner.isMaxPowerLevel && this.WillActive(this._mapInfo.transorm_rate))
        {
            this.changeTaskWithouChangeState(TaskIndex.WantToTransform);
        }
        else if (this.WillActive(this._mapInfo.melee_rate))
        {
            this.changeTaskWithouChangeState(this.ChooseMeleeTask());
        }
        else if (distance > this._mapInfo.melee_range && this.WillActive(this._mapInfo.normal_skill_rate))
        {
            this.changeTaskWithouChangeState(TaskIndex.WantToNormalMove);
        }
        else if (distance > this._mapInfo.melee_range && this.WillActive(this._mapInfo.super_skill_rate))
        {
            this.changeTaskWithouChangeState(TaskIndex.WantToUltimateMove);
        }
    }
}

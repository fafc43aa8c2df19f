/*
 * Runs an NPC counter in two phases. EnterState starts the preparation: canCounterAtk is set, the
 * fighter lunges along the attack direction with speed damped each frame, and the AI task ends
 * after endTime. ReloadState switches to the active counter and restarts the clock. From then on,
 * projectiles and particle effects spawn at their scheduled times, and from counterTime onward the
 * AI is consulted on every check. ExitState clears canCounterAtk.
 */
using UnityEngine;

public class NPCCounterState : BasicState
{
    private NpcControl _parent;

    private float _runStateTime;
    private float _counterSpeed;
    private Vector2 _counterDirection = Vector2.zero;

    private bool counterActive;

    private CounterStateData stateData;
    private int spawnProjectileIndex;
    private int spawnFXIndex;

    public NPCCounterState(NpcControl fighter)
    {
        _stateID = StateID.CounterStateID;
        this._parent = fighter;
    }

    private void SpawnFX(int _index)
    {
        Transform fx = this._parent.effectSpam.SpawnPrefab(this.stateData.particleFx[_index].prefab);
        fx.position = this._parent.CalculatorSpawnPosition(this.stateData.particleFx[_index].offset);
        fx.right = this._parent.GetAtkDirection();
    }

    private void SpawnProjectile(int _index)
    {
        Transform projectile = this._parent.effectSpam.SpawnPrefab(this.stateData.projectile[_index].prefab);
        projectile.position = this._parent.CalculatorSpawnPosition(this.stateData.projectile[_index].offset);
        projectile.right = this._parent.GetAtkDirection();
        // The projectile's BaseSkill is started with this fighter passed in.
        projectile.GetComponent<BaseSkill>().StartSkill(this._parent);
    }

    public override void ReloadState(ReloadStateParam reloadData = null)
    {
        this.counterActive = true;
        this._runStateTime = 0;
        this._parent.animator.Play(AnimationIndex.COUNTER);
        this._parent.ForceFacingEnemy();
        this._parent.ghostEffect.StopGhostFx();
    }

    /// <summary>
    /// Registers each particle and projectile prefab with effectSpam so that SpawnFX and
    /// SpawnProjectile can later get instances of it.
    /// </summary>
    private void AddPrefabs()
    {
        int len = this.stateData.particleFx.Length;
        for (int i = 0; i < len; i++)
        {
            this._parent.effectSpam.AddNewPrefab(this.stateData.particleFx[i].prefab, 1, 5);
        }

        len = this.stateData.projectile.Length;
        for (int i = 0; i < len; i++)
        {
            this._parent.effectSpam.AddNewPrefab(this.stateData.projectile[i].prefab, 1, 5);
        }
    }

    public override void CheckNextState()
    {
        if (this.counterActive)
        {
            if (this._runStateTime > this.stateData.counterTime)
            {
                this._parent.aiControl.CounterThinging();
            }
        }
        else
        {
            if (this._runStateTime > stateData.endTime)
            {
                this._parent.aiControl.EndCurrentTask();
            }
        }
    }

    public override void ExcuseState()
    {
        if (this.counterActive)
        {
            int len = this.stateData.projectile.Length;
            for (int i = 0; i < len; i++)
            {
                // Entries are expected in ascending timeCreate order. With times 0.1 then 0.3, the
                // first spawns on the first frame past 0.1, which moves the index to 1, and the
                // second spawns past 0.3. An entry with a later time placed before an earlier one
                // is skipped once the index has passed it.
                if (this.stateData.projectile[i].timeCreate < this._runStateTime && spawnProjectileIndex <= i)
                {
                    this.SpawnProjectile(i);
                    spawnProjectileIndex++;
                }
            }

            len = this.stateData.particleFx.Length;
            for (int i = 0; i < len; i++)
            {
                if (this.stateData.particleFx[i].timeCreate < this._runStateTime && spawnFXIndex <= i)
                {
                    this.SpawnFX(i);
                    spawnFXIndex++;
                }
            }
        }
        else
        {
            if (this._runStateTime < this.stateData.moveTime)
            {
                Vector2 movement = this._counterDirection * this._counterSpeed * Time.deltaTime;
                this._parent.moveHandler.moveATK(movement);

                //hãm speed nhận vật theo thời gian
                this._counterSpeed *= this.stateData.friction;
            }
            else
            {
                this._parent.ghostEffect.StopGhostFx();
            }
        }

        this._runStateTime += Time.deltaTime;
    }

    public override void ExitState()
    {
        // canCounterAtk stays true for the whole state, from EnterState until here.
        this._parent.canCounterAtk = false;
        this._parent.ghostEffect.StopGhostFx();
    }

    public override void LoadData()
    {
        // Prefabs are registered each time data is loaded, using the arrays of the current power
        // level.
        this.stateData = this._parent.currentPowerData.counterStateData;
        this.AddPrefabs();
    }

    public override void EnterState()
    {
        this._parent.canCounterAtk = true;
        this._parent.animator.Play(AnimationIndex.COUNTER_PREPARE);
        this._parent.ghostEffect.RunGhostFx(this._parent.currentPowerData.ghostColor);
        this._parent.audioHandle.PlaySound(SoundIndex.COUNTER);
        this.counterActive = false;
        this._runStateTime = 0;
        this.spawnProjectileIndex = 0;
        this.spawnFXIndex = 0;
        this._counterSpeed = this.stateData.spd;
        this._counterDirection = this._parent.GetAtkDirection();
    }
}

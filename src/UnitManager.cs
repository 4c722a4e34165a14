/*
 * Owns every battle unit. It creates units from slot data or from random enemy lists and keeps
 * them in one combined list plus separate ally and enemy lists. Each frame it first checks for PvP
 * end, or for stage clear and game over, and then calls DoUpdate on every unit. A stage clear
 * starts a coroutine that waits, replaces the enemies with fresh ones and only then re-arms clear
 * detection. PvP starts through InitPvP, whose coroutine spawns both sides up to the PvP unit cap
 * before end checks begin. The query methods let units find nearest enemies, hurt teammates and
 * nearby allies from these lists.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UnitManager : SingletonMono<UnitManager>
{
    /// <summary>
    /// Every created unit object is parented under this container.
    /// </summary>
    public GameObject unitContainer = null;

    /// <summary>
    /// Stays false until Init or coRestart has spawned enemies, so an empty enemy list is not taken
    /// as a cleared stage.
    /// </summary>
    bool canCheckStageClear = false;
    /// <summary>
    /// Set when a clear is detected and reset at the end of coRespawn or by StopStageBattle. While
    /// set, CheckStageClear returns at once, so one clear starts one respawn.
    /// </summary>
    bool stageCleared = false;
    /// <summary>
    /// Turned off on game over and during coRestart, and turned back on by coRevive or coRestart,
    /// so GameOver is raised once per defeat.
    /// </summary>
    private bool canCheckGameOver = true;
    /// <summary>
    /// Set only after coInitPvP has spawned both sides, so CheckPvPOver does not end a match whose
    /// units are still being created.
    /// </summary>
    private bool beganPvP = false;

    /// <summary>
    /// Holds the running respawn coroutine. A non-null value means a respawn is in progress, which
    /// blocks a second stage clear.
    /// </summary>
    IEnumerator ieRespawn;
    IEnumerator ieRevive;

    /// <summary>
    /// Every unit is in this list, and each one created as Ally or Enemy is also in one team list.
    /// RemoveUnit only removes from this list, so callers empty the team lists themselves.
    /// </summary>
    public List<Unit> units = new List<Unit>(); // all
    public List<Unit> allyUnits = new List<Unit>();
    public List<Unit> enemyUnits = new List<Unit>();

    /// <summary>
    /// Set by the first caller of CanSearchEnemy; this class assigns it nowhere else.
    /// </summary>
    Unit curSearchUnit = null;

    /// <summary>
    /// Scratch fields shared by several methods. Their values only mean something inside the method
    /// currently writing them.
    /// </summary>
    private float distance;
    private Unit unit;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // PvP and stage play use different end checks, and both kinds of check run before units
        // update in the same frame.
        if(SingletonMono<GameManager>.Instance.isPvPMode)
        {
            CheckPvPOver();
        }

        else
        {
            CheckStageClear();
            CheckGameOver();
        }

        // Units update in creation order, which is the order of the combined list.
        for(int i = 0; i < units.Count; i++)
        {
            units[i].DoUpdate();
        }
    }

    public void Init()
    {
        // Allies are created before enemies, so allies take the lower unitIndex values.
        CreateAllyUnits();

        List<UnitID> enemys = GetToCreateEnemyList();

        for (int i = 0; i < enemys.Count; i++)
        {
            CreateUnit(enemys[i], UnitAttribute.Enemy, UnitType.Dealer);
        }

        // Arms clear detection only after enemies exist.
        canCheckStageClear = true;
    }

    void CheckPvPOver()
    {
        if (!beganPvP)
        {
            return;
        }

        // Allies are checked first, so if both sides are dead in the same frame the enemy team
        // wins.
        if (CheckUnitsDead(allyUnits))
        {
            SingletonMono<GameManager>.Instance.PvPOver(UnitTeam.Enemy);
            beganPvP = false;
        }

        else if (CheckUnitsDead(enemyUnits))
        {
            SingletonMono<GameManager>.Instance.PvPOver(UnitTeam.Ally);
            beganPvP = false;
        }
    }

    public void Clear()
    {
        // Every unit object is destroyed and all three lists are emptied, so no stale reference
        // stays in a team list.
        for(int i = 0; i < units.Count; i++)
        {
            unit = units[i];

            Destroy(unit.gameObject);
        }

        units.Clear();
		allyUnits.Clear();
		enemyUnits.Clear();

        SingletonMono<CombatTextManager>.Instance.Clear();
    }

    public void StopStageBattle()
    {
        // Resetting stageCleared lets a later clear be detected again after a cancelled respawn.
        if (ieRespawn != null)
        {
            StopCoroutine(ieRespawn);
            ieRespawn = null;
            stageCleared = false;
        }
    }

    public void InitPvP()
    {
        // Stops a pending stage respawn so it cannot spawn stage enemies into the match.
        if (ieRespawn != null)
        {
            StopCoroutine(ieRespawn);
        }

        StartCoroutine(coInitPvP());
    }

    IEnumerator coInitPvP()
    {
        yield return new WaitForSeconds(0.5f);

        // Both sides use the same cap from the current PvP type, so the teams are sized alike when
        // enough slots are filled.
        CreateAllyUnits(Singleton<DataManager>.Instance.GetMaxPvPUnitCount(SingletonMono<GameManager>.Instance.pvpType));

        CreatePvPEnemys(Singleton<DataManager>.Instance.GetMaxPvPUnitCount(SingletonMono<GameManager>.Instance.pvpType));

        // The second wait lets the new units initialise before the end checks start through
        // beganPvP.
        yield return new WaitForSeconds(0.5f);

        beganPvP = true;
    }

    public bool CanPvPNow()
    {
        // More than one enemy must be alive. For example, with one survivor this returns false,
        // and with two it returns true.
        if (GetEnemyAliveCount() > 1)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// A maxCreateCount of -1 means no cap. Empty slots are skipped without counting. For example,
    /// with a cap of 3 and slots 0, 2, 3 and 5 filled, slots 0, 2 and 3 are created and the loop
    /// returns on slot 5.
    /// </summary>
    void CreateAllyUnits(int maxCreateCount = -1)
    {
        int spawnCount = 0;

        for (int i = 0; i < Global.MAX_CHARACTER_SLOT; i++)
        {
            SlotData slotData = Singleton<DataManager>.Instance.GetCharacterSlotData(i, true);

            if (slotData.allocatedUnitID == UnitID.NONE)
            {
                continue;
            }

            if (maxCreateCount != -1)
            {
                if (spawnCount >= maxCreateCount)
                {
                    return;
                }
            }

            // The ally's unit type comes from that character's stored data rather than from the
            // Dealer default.
            CreateUnit(slotData.allocatedUnitID, UnitAttribute.Ally, Singleton<DataManager>.Instance.GetCharacterData(slotData.allocatedUnitID, true).unitType);

            spawnCount++;
        }
    }

    void CreatePvPEnemys(int maxCreateCount = -1)
    {
        int spawnCount = 0;

        for (int i = 0; i < Global.MAX_CHARACTER_SLOT; i++)
        {
            // Same walk as CreateAllyUnits, but it reads the opponent's slots and character data
            // and spawns them as enemies.
            SlotData slotData = Singleton<DataManager>.Instance.GetOpponentSlotData(i, true);

            if (slotData.allocatedUnitID == UnitID.NONE)
            {
                continue;
            }

            if (maxCreateCount != -1)
            {
                if (spawnCount >= maxCreateCount)
                {
                    return;
                }
            }

            CreateUnit(slotData.allocatedUnitID, UnitAttribute.Enemy, Singleton<DataManager>.Instance.GetOpponentCharacterData(slotData.allocatedUnitID).unitType);

            spawnCount++;
        }
    }

    /// <summary>
    /// Builds a unit object, picks its component from the id, places it at the next spawn point of
    /// its team, then sets its type and index and calls Init. It is added to the combined list
    /// last. The returned unit is already registered.
    /// </summary>
    public Unit CreateUnit(UnitID unitID, UnitAttribute unitAttribute, UnitType unitType = UnitType.Dealer)
    {
        Unit unit = null;

        GameObject unitGameObject = Util.CreateGameObject(GamePrefabType.Unit, string.Empty);

        unitGameObject.transform.position = Vector3.zero;
        unitGameObject.transform.parent = unitContainer.transform;

        // The name joins the id and the current unit count. For example, ARCHER created when four
        // units exist is named ARCHER4.
        unitGameObject.name = unitID.ToString() + units.Count;

        // Named ids get their own component class. The numeric ranges below are only reached when
        // none of these match.
        if (unitID == UnitID.CLASHER)
        {
            unit = unitGameObject.AddComponent<Clasher>();
        }

        else if(unitID == UnitID.GLIDER)
        {
            unit = unitGameObject.AddComponent<Glider>();
        }

        else if (unitID == UnitID.ARCHER)
        {
            unit = unitGameObject.AddComponent<Archer>();
        }

        else if (unitID == UnitID.ADEPT)
        {
            unit = unitGameObject.AddComponent<Adept>();
        }


        else if (unitID == UnitID.Direwolver)
        {
            unit = unitGameObject.AddComponent<Direwolver>();
        }

        else if (unitID == UnitID.Impaler)
        {
            unit = unitGameObject.AddComponent<Impaler>();
        }

        else if (unitID == UnitID.Knight)
        {
            unit = unitGameObject.AddComponent<Knight>();
        }

        else if (unitID == UnitID.Pillager)
        {
            unit = unitGameObject.AddComponent<Pillager>();
        }

        else if (unitID == UnitID.Rouser)
        {
            unit = unitGameObject.AddComponent<Rouser>();
        }

        else if (unitID == UnitID.Spearman)
        {
            unit = unitGameObject.AddComponent<Spearman>();
        }

        else if (unitID == UnitID.WolfRider)
        {
            unit = unitGameObject.AddComponent<WolfRider>();
        }

        else if (unitID == UnitID.Armageddon)
        {
            unit = unitGameObject.AddComponent<Armageddon>();
        }

        else if (unitID == UnitID.Blademaster)
        {
            unit = unitGameObject.AddComponent<Blademaster>();
        }

        else if (unitID == UnitID.Burner)
        {
            unit = unitGameObject.AddComponent<Burner>();
        }

        else if (unitID == UnitID.Enforcer)
        {
            unit = unitGameObject.AddComponent<Enforcer>();
        }

        else if (unitID == UnitID.Fighter)
        {
            unit = unitGameObject.AddComponent<Fighter>();
        }

        else if (unitID == UnitID.Fire)
        {
            unit = unitGameObject.AddComponent<Fire>();
        }

        else if (unitID == UnitID.Flameheart)
        {
            unit = unitGameObject.AddComponent<Flameheart>();
        }

        else if (unitID == UnitID.Flare)
        {
            unit = unitGameObject.AddComponent<Flare>();
        }

        else if (unitID == UnitID.Hurricane)
        {
            unit = unitGameObject.AddComponent<Hurricane>();
        }

        else if (unitID == UnitID.Inferno)
        {
            unit = unitGameObject.AddComponent<Inferno>();
        }

        else if (unitID == UnitID.Sky)
        {
            unit = unitGameObject.AddComponent<Sky>();
        }

        else if (unitID == UnitID.Warrior)
        {
            unit = unitGameObject.AddComponent<Warrior>();
        }

        else if (unitID == UnitID.Peasant)
        {
            unit = unitGameObject.AddComponent<Peasant>();
        }

        else if (unitID == UnitID.Sergeant)
        {
            unit = unitGameObject.AddComponent<Sergeant>();
        }

        else if (unitID == UnitID.Whitemage)
        {
            unit = unitGameObject.AddComponent<Whitemage>();
        }

        else if (unitID == UnitID.Steelclad)
        {
            unit = unitGameObject.AddComponent<Steelclad>();
        }

        else if (unitID == UnitID.Thunderer)
        {
            unit = unitGameObject.AddComponent<Thunderer>();
        }

        else if (unitID == UnitID.Thunderguard)
        {
            unit = unitGameObject.AddComponent<Thunderguard>();
        }

        else if (unitID == UnitID.Sylph)
        {
            unit = unitGameObject.AddComponent<Sylph>();
        }

        else if (unitID == UnitID.Sorceress)
        {
            unit = unitGameObject.AddComponent<Sorceress>();
        }

        else if (unitID == UnitID.Shyde)
        {
            unit = unitGameObject.AddComponent<Shyde>();
        }

        else if (unitID == UnitID.Shaman)
        {
            unit = unitGameObject.AddComponent<Shaman>();
        }

        else if (unitID == UnitID.Marksman)
        {
            unit = unitGameObject.AddComponent<Marksman>();
        }

        else if (unitID == UnitID.Highlord)
        {
            unit = unitGameObject.AddComponent<Highlord>();
        }

        else if (unitID == UnitID.Hero)
        {
            unit = unitGameObject.AddComponent<Hero>();
        }

        else if (unitID == UnitID.Enchantress)
        {
            unit = unitGameObject.AddComponent<Enchantress>();
        }

        else if (unitID == UnitID.Elfmarshal)
        {
            unit = unitGameObject.AddComponent<Elfmarshal>();
        }

        else if (unitID == UnitID.Elflord)
        {
            unit = unitGameObject.AddComponent<Elflord>();
        }

        else if (unitID == UnitID.Druid)
        {
            unit = unitGameObject.AddComponent<Druid>();
        }

        else if (unitID == UnitID.Champion)
        {
            unit = unitGameObject.AddComponent<Champion>();
        }

        else if (unitID == UnitID.Captain)
        {
            unit = unitGameObject.AddComponent<Captain>();
        }

        else if (unitID == UnitID.Avenger)
        {
            unit = unitGameObject.AddComponent<Avenger>();
        }

        else if (unitID == UnitID.Fencer)
        {
            unit = unitGameObject.AddComponent<Fencer>();
        }

        else if (unitID == UnitID.Archmagef)
        {
            unit = unitGameObject.AddComponent<Archmagef>();
        }

        else if (unitID == UnitID.Bowman)
        {
            unit = unitGameObject.AddComponent<Bowman>();
        }

        else if (unitID == UnitID.Elfranger)
        {
            unit = unitGameObject.AddComponent<Elfranger>();
        }

        else if (unitID == UnitID.Greatmagef)
        {
            unit = unitGameObject.AddComponent<Greatmagef>();
        }

        else if (unitID == UnitID.Master)
        {
            unit = unitGameObject.AddComponent<Master>();
        }

        else if (unitID == UnitID.Necromancer)
        {
            unit = unitGameObject.AddComponent<Necromancer>();
        }

        else if (unitID == UnitID.Ranger)
        {
            unit = unitGameObject.AddComponent<Ranger>();
        }

        else if (unitID == UnitID.Redmage)
        {
            unit = unitGameObject.AddComponent<Redmage>();
        }

        else if (unitID == UnitID.Spearmanx)
        {
            unit = unitGameObject.AddComponent<Spearmanx>();
        }

        else if (unitID == UnitID.Whitecleric)
        {
            unit = unitGameObject.AddComponent<Whitecleric>();
        }

        else if(45 <= (int)unitID && (int)unitID <= 54)
        {
            unit = unitGameObject.AddComponent<Melee>();

            unit.unitID = unitID;
            unitGameObject.transform.localScale = new Vector3(0.85f, 0.85f, 1f);
        }
        else if (66 <= (int)unitID && (int)unitID <= 113)
        {
            unit = unitGameObject.AddComponent<Melee>();

            unit.unitID = unitID;
            unitGameObject.transform.localScale = new Vector3(0.85f, 0.85f, 1f);
        }
        else if (114 <= (int)unitID && (int)unitID <= 125)
        {
            unit = unitGameObject.AddComponent<Mage>();
            unit.unitID = unitID;
            unitGameObject.transform.localScale = new Vector3(0.85f, 0.85f, 1f);
        }
        else if (126 <= (int)unitID && (int)unitID <= 129)
        {
            unit = unitGameObject.AddComponent<Range>();

            unit.unitID = unitID;
            unitGameObject.transform.localScale = new Vector3(0.85f, 0.85f, 1f);
        }

        else
        {
            unit = unitGameObject.AddComponent<Melee>();

            unit.unitID = unitID;
            unitGameObject.transform.localScale = new Vector3(0.85f, 0.85f, 1f);
        }

        // The spawn index is the team list's size before the add, so the nth unit of a team takes
        // the nth spawn point. An attribute that is neither Enemy nor Ally joins no team list and
        // stays at the origin.
        if (unitAttribute == UnitAttribute.Enemy)
        {
            unit.unitTeam = UnitTeam.Enemy;
            unitGameObject.transform.position = GetUnitInitPosition(unit.unitTeam, enemyUnits.Count);
            enemyUnits.Add(unit);
        } 
        
        else if (unitAttribute == UnitAttribute.Ally)
        {
            unit.unitTeam = UnitTeam.Ally;
            unitGameObject.transform.position = GetUnitInitPosition(unit.unitTeam, allyUnits.Count);
            allyUnits.Add(unit);
        }

        unit.unitType = unitType;
        // The index equals the number of units created before this one and is not updated when
        // units are removed.
        unit.unitIndex = units.Count;

        unit.SetUnitAttribute(unitAttribute);

        // Init runs after team, type, index and attribute are set, so it can read them.
        unit.Init();

        units.Add(unit);

        return unit;
    }

    /// <summary>
    /// Returns fixed spawn points from how many units the team will spawn. Allies are placed at
    /// negative x and enemies at positive x. Three or fewer units use a three-point layout, and
    /// larger teams use an eight-point layout.
    /// </summary>
    public Vector3 GetUnitInitPosition(UnitTeam team, int index)
    {
		if(team == UnitTeam.Ally)
		{  
			int toSpawnAllyCount = Singleton<DataManager>.Instance.GetToSpawnAllyCount();

            // In PvP the count is capped at the match limit. For example, five allies to spawn
            // with a cap of 3 gives 3, so the three-point layout is used.
            if(SingletonMono<GameManager>.Instance.isPvPMode)
            {
                int maxPVPCount = Singleton<DataManager>.Instance.GetMaxPvPUnitCount(SingletonMono<GameManager>.Instance.pvpType);

                if (toSpawnAllyCount > maxPVPCount)
                {
                    toSpawnAllyCount = maxPVPCount;
                }
            }

			if(toSpawnAllyCount <= 3)
			{
				if(index == 0)
				{
                    // For instance, index 0 in the small layout works out to (-0.6025143,
                    // 3.173773).
                    return new Vector3(-0.6025143f, 4.173773f - 1f, 0f);
				}

				else if(index == 1)
				{
                    return new Vector3(-1.426208f, 3.673773f - 1f, 0f);
				}

				else if(index == 2)
				{
                    return new Vector3(-1.436208f, 4.423773f - 1f, 0f);
				}
			}

			else if(toSpawnAllyCount > 3)
			{
				if(index == 0)
				{
                    return new Vector3(-0.57f, 3.94f - 0.5f - 0.5f, 0f);
				}

				else if(index == 1)
				{
                    return new Vector3(-0.6025143f, 3.38f - 0.5f - 0.5f, 0f);
				}

				else if(index == 2)
				{
                    return new Vector3(-0.6025143f, 3.556257f, 0f);
				}

				else if(index == 3)
				{
                    return new Vector3(-1.35f, 3.966257f - 0.5f - 0.5f, 0f);
				}

				else if(index == 4)
				{
					return new Vector3(-1.36f, 3.36f - 0.5f - 0.5f , 0f);
				}

				else if(index == 5)
				{
                    return new Vector3(-1.32f, 3.6f, 0f);
				}

				else if(index == 6)
				{
					return new Vector3(-2.1f, 3.32f, 0f);
				}

				else if(index == 7)
				{
					return new Vector3(-2.1f, 2.68f, 0f);
				}
			}
		}

		else
		{  
			int toSpawnEnemyCount = Singleton<DataManager>.Instance.GetToSpawnEnemyCount();

            if(SingletonMono<GameManager>.Instance.isPvPMode)
            {
                // In PvP the enemy count comes from the opponent's roster instead of the stage
                // enemy count.
                toSpawnEnemyCount = Singleton<DataManager>.Instance.GetToSpawnOpponentCount();

                int maxPVPCount = Singleton<DataManager>.Instance.GetMaxPvPUnitCount(SingletonMono<GameManager>.Instance.pvpType);

                if (toSpawnEnemyCount > maxPVPCount)
                {
                    toSpawnEnemyCount = maxPVPCount;
                }
            }

			if(toSpawnEnemyCount <= 3)
			{
				if(index == 0)
				{
					return new Vector3(0.6257144f, 4.203773f - 1f, 0f);
				}

				else if(index == 1)
				{
					return new Vector3(1.48f, 3.72f - 1f, 0f);
				}

				else if(index == 2)
				{
					return new Vector3(1.47f, 4.61f - 1f, 0f);
				}
			}

			else if(toSpawnEnemyCount > 3)
			{
				if(index == 0)
				{
					return new Vector3(0.6257144f, 3.203773f, 0f);
				}

				else if(index == 1)
				{
					return new Vector3(0.65f, 2.57f, 0f);
				}

				else if(index == 2)
				{
					return new Vector3(0.65f, 3.78f, 0f);
				}

				else if(index == 3)
				{
                    return new Vector3(1.44f, 3.2f, 0f);
				}

				else if(index == 4)
				{
                    return new Vector3(1.46f, 3.82f, 0f);
				}

				else if(index == 5)
				{
                    return new Vector3(1.44f, 2.55f, 0f);
				}

				else if(index == 6)
				{
					return new Vector3(2.24f, 2.89f, 0f);
				}

				else if(index == 7)
				{
					return new Vector3(2.24f, 3.53f, 0f);
				}
			}
		}
		
        // Indexes outside the chosen layout, such as index 3 with three or fewer units or index 8
        // and above, fall through to the origin.
        return Vector3.zero;
    }

    /// <summary>
    /// Moves every ally, living or dead, back to its spawn point by list position after stopping
    /// its attack coroutine.
    /// </summary>
    public void Reposition()
    {    
		for(int i=0;i<allyUnits.Count;i++)
		{
			allyUnits[i].StopCoStartAttack();

			allyUnits[i].SetCurPos(GetUnitInitPosition(UnitTeam.Ally, i));
		}
	}

    void CheckStageClear()
    {
        if(!canCheckStageClear)
        {
            return;
        }

        if(stageCleared)
        {
            return;
        }

        // Any living enemy ends the check for this frame. An empty enemy list finds nobody alive,
        // so it counts as cleared.
        for(int i = 0; i < enemyUnits.Count; i++)
        {
            if(!enemyUnits[i].IsDead())
            {
                return;
            }
        }

        // The clear is only started when no respawn or revive coroutine is tracked. Setting
        // stageCleared first makes later frames return early.
        if(ieRespawn == null && ieRevive == null)
        {
            stageCleared = true;
            
            DoClearStage();
        }

        // Ally data is saved on each frame that reaches this point, which is every frame with all
        // enemies dead and stageCleared still unset.
        UpdateUnitsData();
    }

    /// <summary>
    /// Writes each ally's live state into DataManager and then updates the stored user data.
    /// </summary>
    public void UpdateUnitsData()
    {
        for(int i = 0; i < allyUnits.Count; i++)
        {
            Singleton<DataManager>.Instance.UpdateUnitData(allyUnits[i], true);
        }

        Singleton<DataManager>.Instance.userData.UpdateData();
    }

    void DoClearStage()
    {
        // The coroutine is kept in ieRespawn so StopStageBattle and InitPvP can stop it and
        // CheckStageClear can see it is running.
        ieRespawn = coRespawn();
        StartCoroutine(ieRespawn);
    }

    void CheckGameOver()
    {
        if (!canCheckGameOver)
        {
            return;
        }

        if (CheckUnitsDead(allyUnits))
        {
            // Turned off before GameOver so the defeat is reported only once until a revive or
            // restart turns it back on.
            canCheckGameOver = false;

            SingletonMono<GameManager>.Instance.GameOver();
        }
    }

    /// <summary>
    /// True only when at least one unit exists anywhere and none in checkUnits is alive. An empty
    /// checkUnits returns true whenever the combined list is non-empty.
    /// </summary>
    bool CheckUnitsDead(List<Unit> checkUnits)
    {
        if (units.Count > 0)
        {
            bool unitAllDead = true;

            for (int i = 0; i < checkUnits.Count; i++)
            {
                if (checkUnits[i].IsAlive())
                {
                    unitAllDead = false;

                    break;
                }
            }

            return unitAllDead;
        }

        return false;
    }

    public void ReviveAlly()
    {
        StartCoroutine(coRevive());
    }

    public void DoRestart()
    {
        StartCoroutine(coRestart());
    }

    /// <summary>
    /// Disables both end checks, waits one frame, then destroys and rebuilds both teams. Allies
    /// come from slot data and enemies from a fresh random list. The checks come back on only after
    /// the UI has been refreshed.
    /// </summary>
    IEnumerator coRestart()
    {
        canCheckGameOver = false;
        canCheckStageClear = false;

        yield return null;

        for(int i = 0; i < enemyUnits.Count; i++)
        {
            // RemoveUnit only edits the combined list, so iterating enemyUnits by index here is
            // not disturbed. The team list is emptied right after.
            RemoveUnit(enemyUnits[i]);
        }

        enemyUnits.Clear();

        for(int i = 0; i < allyUnits.Count; i++)
        {
            RemoveUnit(allyUnits[i]);
        }

        allyUnits.Clear();

        CreateAllyUnits();

        // The 0.3 second gap separates ally creation from enemy creation, and the 0.5 second wait
        // comes before the UI refresh.
        yield return new WaitForSeconds(0.3f);

        List<UnitID> enemys = GetToCreateEnemyList();

        for(int i = 0; i < enemys.Count; i++)
        {
            CreateUnit(enemys[i], UnitAttribute.Enemy, UnitType.Dealer);
        }

        yield return new WaitForSeconds(0.5f);

        SingletonMono<UIManager>.Instance.UpdateCharacterButtons();
        SingletonMono<UIManager>.Instance.UpdateSkillSlot();
        SingletonMono<UIManager>.Instance.UpdateStatUpgradeButton();

        SingletonMono<UIManager>.Instance.InitCharacterSlotButton();

        canCheckGameOver = true;
        canCheckStageClear = true;
    }

    /// <summary>
    /// After a one-second delay, every ally is revived at its spawn point and its data reloaded.
    /// Game over checks resume only after a second more, so units are not judged dead while
    /// reviving.
    /// </summary>
    IEnumerator coRevive()
    {
        yield return new WaitForSeconds(1f);

        for(int i = 0; i < allyUnits.Count; i++)
        {
            allyUnits[i].DoRevive(GetUnitInitPosition(UnitTeam.Ally, i));

            allyUnits[i].SetUnitData();
        }

        yield return new WaitForSeconds(1f);

        canCheckGameOver = true;
    }

    /// <summary>
    /// Draws random ids in [start, end), since Unity's integer Random.Range excludes the upper
    /// bound, until one not already in container comes up. The loop only ends once such an id is
    /// drawn.
    /// </summary>
    UnitID GetRandomUnitID(int start, int end, List<UnitID> container)
    {
        UnitID id = UnitID.NONE;

        while(true)
        {
            id = (UnitID)Random.Range(start, end);

            bool isDuplicate = false;

            for(int i = 0; i < container.Count; i++)
            {
                if(container[i] == id)
                {
                    isDuplicate = true;

                    break;
                }
            }

            if(!isDuplicate)
            {
                break;
            }
        }

        return id;
    }

    /// <summary>
    /// Builds one unique enemy id per enemy to spawn, with the id range chosen by stage number.
    /// </summary>
    List<UnitID> GetToCreateEnemyList()
    {
        List<UnitID> container = new List<UnitID>();

        UnitID id = UnitID.NONE;

        for(int i = 0; i < Singleton<DataManager>.Instance.GetToSpawnEnemyCount(); i++)
        {
            // Stages below 10 draw from 130 to 135, stages 10 to 19 from 82 to 113, and later
            // stages from 4 to 129. For example, stage 12 with three enemies gives three different
            // ids in 82 to 113.
            if (SingletonMono<GameManager>.Instance.stage < 10)
            {
                id = GetRandomUnitID(130, 136, container);
            }

            else if (SingletonMono<GameManager>.Instance.stage < 20)
            {
                id = GetRandomUnitID(82, 114, container);
            }

            else
            {
                id = GetRandomUnitID(4, 130, container);
            }

            container.Add(id);
        }

        return container;
    }

    /// <summary>
    /// Removes the unit from the combined list only and destroys its object. Callers must empty the
    /// team list.
    /// </summary>
    void RemoveUnit(Unit unit)
    {
        units.Remove(unit);

        DestroyObject(unit.gameObject);
    }

    /// <summary>
    /// Reports the clear, waits five seconds, removes the dead enemies and applies
    /// HealAllyForClearStage to allies. It then spawns the new enemies disabled, each with an
    /// effect and 0.05 seconds apart, and enables them 0.1 seconds apart. For example, four enemies
    /// take 0.2 s to spawn, then wait 0.2 s, then 0.4 s to enable.
    /// </summary>
    IEnumerator coRespawn()
    {

        SingletonMono<GameManager>.Instance.ClearStage();

        yield return new WaitForSeconds(5f);

        for(int i = 0; i < enemyUnits.Count; i++)
        {
            RemoveUnit(enemyUnits[i]);
        }

        enemyUnits.Clear();

        HealAllyForClearStage();

        List<UnitID> enemys = GetToCreateEnemyList();
        List<Unit> spawnUnits = new List<Unit>();

        for(int i = 0; i < enemys.Count; i++)
        {
            Unit unit = CreateUnit(enemys[i], UnitAttribute.Enemy, UnitType.Dealer);

            unit.SetEnable(false);

            spawnUnits.Add(unit);

            SingletonMono<EffectManager>.Instance.CreateEffect(unit.GetCurPos(), "Explosion17");

            yield return new WaitForSeconds(0.05f);
        }

        yield return new WaitForSeconds(spawnUnits.Count * 0.05f);
       
        for(int i = 0; i < spawnUnits.Count; i++)
        {
            spawnUnits[i].SetEnable(true);

            yield return new WaitForSeconds(0.1f);
        }

        // These are reset last, so no new clear can be detected while the replacement enemies are
        // still appearing.
        ieRespawn = null;

        stageCleared = false;
    }

    public bool CanSearchEnemy(Unit unit)
    {
        // Only the first caller gets true and is stored. Every later caller, including the same
        // unit, gets false while curSearchUnit is set.
        if (curSearchUnit == null)
        {
            curSearchUnit = unit;

            return true;
        }

        return false;
    }

    public List<Unit> GetUnitListByAttribute(UnitAttribute unitAttribute)
    {
        List<Unit> unitList = new List<Unit>();

        for (int i = 0; i < units.Count; i++)
        {
            if (units[i].unitAttribute == unitAttribute)
            {
                unitList.Add(units[i]);
            }
        }

        return unitList;
    }

    /// <summary>
    /// Returns living units of the pivot's team, other than the pivot, whose 2D distance is
    /// strictly less than range.
    /// </summary>
    public List<Unit> GetInRangeSameTeamUnit(Unit pivotUnit, float range)
    {
        List<Unit> unitList = new List<Unit>();

        for (int i = 0; i < units.Count; i++)
        {

            unit = units[i];

            if (unit == pivotUnit)
            {
                continue;
            }

            if(unit.IsDie())
            {
                continue;
            }

            if (unit.unitTeam != pivotUnit.unitTeam)
            {
                continue;
            }

            distance = Vector2.Distance(pivotUnit.GetCurPos(), unit.GetCurPos());

            if (distance < range)
            {
                unitList.Add(unit);
            }
        }

        return unitList;
    }

    /// <summary>
    /// Searches the team opposite the attacker's attribute for the closest living unit not in
    /// excludeEnemyList, and returns null if none qualifies. On equal distances the strict
    /// comparison keeps the earlier unit in the list.
    /// </summary>
    public Unit GetNearestEnemy(Unit attacker, List<Unit> excludeEnemyList = null)
    {
        List<Unit> enemys = GetEnemyList(attacker.unitAttribute);

        Unit target = null;

        float minDistance = 9999999f;

        for (int i = 0; i < enemys.Count; i++)
        {
            bool excluded = false;

            if(excludeEnemyList != null)
            {
                for(int j = 0 ; j < excludeEnemyList.Count; j++)
                {
                    if(enemys[i] == excludeEnemyList[j])
                    {
                        excluded = true;
                        break;
                    }
                }
            }

            if(excluded)
            {
                continue;
            }

            if (enemys[i].IsAlive())
            {
                float distance = Util.Distance(attacker, enemys[i]);

                if (minDistance > distance)
                {
                    minDistance = distance;
                    target = enemys[i];
                }
            }
        }

        return target;
    }

    /// <summary>
    /// Only Enemy maps to Ally. Every other attribute, Ally included, maps to Enemy.
    /// </summary>
    UnitAttribute GetEnemyAttribute(UnitAttribute attacker)
    {
        UnitAttribute attribute = UnitAttribute.Enemy;

        if (attacker == UnitAttribute.Enemy)
        {
            attribute = UnitAttribute.Ally;
        }

        return attribute;
    }

    /// <summary>
    /// First keeps the living enemies strictly within searchDistance of the bullet by 2D distance,
    /// then returns the one closest by Util.Distance, or null if none is inside the radius.
    /// </summary>
    public Unit GetInDistanceEnemy(Unit attacker, Bullet bullet, float searchDistance)
    {
        List<Unit> enemys = GetEnemyList(attacker.unitAttribute);

        List<Unit> nearEnemys = new List<Unit>();

        for (int i = 0; i < enemys.Count; i++)
        {
            float distance = Vector2.Distance(bullet.GetCurPos(), enemys[i].GetCurPos());

            if (searchDistance > distance && enemys[i].IsAlive())
            {
                nearEnemys.Add(enemys[i]);
            }
        }

        Unit target = null;

        float minDistance = 9999999f;

        for (int i = 0; i < nearEnemys.Count; i++)
        {
            float distance = Util.Distance(bullet, nearEnemys[i]);

            if (minDistance > distance)
            {

                minDistance = distance;
                target = nearEnemys[i];
            }
        }

        return target;
    }

    public Unit GetNearestInAttackRangeEnemy(Unit attacker, List<Unit> excludeEnemyList = null)
    {  
        // A null attacker returns null instead of reaching GetNearestEnemy, which reads the
        // attacker's attribute.
        if(attacker != null)
        {
			return GetNearestEnemy(attacker, excludeEnemyList);
		}

		return null;
    }

    /// <summary>
    /// Returns the live team list itself, not a copy, so callers that change it change this
    /// manager's list.
    /// </summary>
    public List<Unit> GetEnemyList(UnitAttribute attacker)
    {
        UnitAttribute attribute = GetEnemyAttribute(attacker);

        if (attribute == UnitAttribute.Enemy)
        {
            return enemyUnits;
        }

        else
        {
            return allyUnits;
        }
    }

     /// <summary>
     /// The mirror of GetEnemyList: an Enemy caller gets enemyUnits, and any other attribute gets
     /// allyUnits.
     /// </summary>
     public List<Unit> GetAllyList(UnitAttribute unitAttribute)
    {
        UnitAttribute attribute = GetEnemyAttribute(unitAttribute);

        if (attribute == UnitAttribute.Enemy)
        {
            return allyUnits;
        }

        else
        {
            return enemyUnits;
        }
    }

    /// <summary>
    /// Finds the living teammate, other than the searcher, with the lowest current-to-max HP ratio.
    /// The starting ratio of 2 lets any ratio up to 1 win. A dead searcher skips every unit and
    /// gets null. For example, 30/100 = 0.3 is picked over 80/200 = 0.4.
    /// </summary>
    public Unit GetMinHPMyTeam(Unit searcher)
    {
        float minHPRatio = 2f;

        Unit target = null;

        for(int i = 0; i < units.Count; i++)
        {
            unit = units[i];

            if(unit.IsDie())
            {
                continue;
            }
                
            if(searcher == unit)
            {
                continue;
            }

            if(searcher.unitTeam != unit.unitTeam)
            {
                continue;
            }

            if(searcher.IsDie())
            {
                continue;
            }

            // The cast to float keeps the ratio from being cut to zero by integer division.
            float hpRatio = (float)unit.GetCurHP() / unit.maxHp;

            if(hpRatio < minHPRatio)
            {
                 minHPRatio = hpRatio;
                 target = unit;
            }
        }

        return target;
    }

    public void HealAllyForClearStage()
    {
        for(int i = 0; i < allyUnits.Count; i++)
        {
            unit = allyUnits[i];

            if(unit.IsDie())
            {
                continue;
            }

            // Each living ally gets round(maxHp × 0.3) passed through OnBeHit with the flag set to
            // true. For example, maxHp 250 gives 75.
            unit.OnBeHit(unit, Mathf.RoundToInt(unit.maxHp * 0.3f), true);
        }
    }

    /// <summary>
    /// Returns the class of the first unit on the given team with this id. Any unit that is neither
    /// Melee nor Range counts as Mage, and an id with no match returns Melee.
    /// </summary>
    public UnitClass GetUnitClass(UnitID ui, UnitTeam ut)
    {
        List<Unit> us;

        if (ut == UnitTeam.Ally)
        {
            us = allyUnits;
        }

        else
        {
            us = enemyUnits;
        }

        for (int i = 0; i < us.Count; i++)
        {
            unit = us[i];

            if (unit.unitID == ui)
            {
                if (unit is Melee)
                {
                    return UnitClass.Melee;
                }

                else if (unit is Range)
                {
                    return UnitClass.Range;
                }

                else
                {
                    return UnitClass.Mage;
                }
            }
        }

        return UnitClass.Melee;
    }

    /// <summary>
    /// Same mapping from component type to class as above, for a unit already in hand.
    /// </summary>
    public static UnitClass GetUnitClass(Unit unit)
    {
        if (unit is Melee)
        {
            return UnitClass.Melee;
        }

        else if (unit is Range)
        {
            return UnitClass.Range;
        }

        else
        {
            return UnitClass.Mage;
        }
    }

    public int GetEnemyAliveCount()
    {
        int count = 0;

        for (int i = 0; i < enemyUnits.Count; i++)
        {
            if (enemyUnits[i].IsAlive())
            {
                count++;
            }
        }

        return count;
    }

    /// <summary>
    /// For the first selected character button whose data matches an ally's unitID, that ally is
    /// returned. Buttons with no character data are skipped, and null is returned if nothing
    /// matches.
    /// </summary>
    public Unit GetSelectedCharacter()
    {
        for (int i = 0; i < SingletonMono<UIManager>.Instance.characterButtons.Count; i++)
        {
            CharacterButton characterButton = SingletonMono<UIManager>.Instance.characterButtons[i];

            if (characterButton.isSelected)
            {
                for (int j = 0; j < allyUnits.Count; j++)
                {
                    unit = allyUnits[j];

                    if (characterButton.GetCharacterData() == null)
                    {
                        continue;
                    }

                    if (unit.unitID == characterButton.GetCharacterData().unitID)
                    {
                        return unit;
                    }
                }
            }
        }

        return null;
    }
}

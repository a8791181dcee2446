/*
 * Defines the ordered main quest line and measures the player's progress against it. The user's
 * mCurStep integer is cast to taskStep and used as the key into the shared static taskList, so
 * every check first reads the task for the current step from that table. GetCurNum and
 * CheckTaskIsComplete compute progress on demand, either from the player base's building array or
 * from the unlocked flags of the first single-player campaign. Nothing here stores progress
 * between calls. FinishBuildingOrUpgrade is the entry point that receives a building id; it only
 * runs the completion check and logs, and it leaves mCurStep unchanged.
 */
using UnityEngine;
using System.Collections.Generic;
using Base;

public class TaskManager
{

    //任务类
    public class MainTask
    {
        public taskType type;
        public string taskTitle;
        public string taskInfo;
        public BuildingType buildType;
        public int target;
        public int coin;
        public int supplyFactory;
        public int exp;
        public BagManager.BagItemType bagType;
        public int bagNum;

        public MainTask(taskType type, string title, string info, BuildingType btype, int tar, int coin, int SupplyFactory, int exp, BagManager.BagItemType bagType, int bagNum)
        {
            this.type = type;
            taskTitle = title;
            taskInfo = info;
            this.buildType = btype;
            this.target = tar;
            this.coin = coin;
            this.supplyFactory = SupplyFactory;
            this.exp = exp;
            this.bagType = bagType;
            this.bagNum = bagNum;


        }
    }

    /// <summary>
    /// Selects which branch of GetCurNum and CheckTaskIsComplete evaluates an entry.
    /// </summary>
    public enum taskType
    {
        Build,              //建造
        LevelUp,            //升级
        Fight,              //战役过关
    }

    /// <summary>
    /// Declaration order matters because mCurStep is cast straight to this enum. Each member's
    /// implicit value, from 0 for BuildOilWell_2 up to 27 for Finish, is the step number held for
    /// the user. Reordering or inserting members changes which task every stored mCurStep value
    /// refers to.
    /// </summary>
    public enum taskStep
    {
        BuildOilWell_2,  
        BuildSupplyFactory_2,
        LevelUpVault_2,   
        Fight1_2,        
        LevelUpSupplyDepot_2,
        LevelUpOilWell_2,  
        LevelUpSupplyFactory_2,
        Fight1_3,   
        LevelUpBarracks_2,
        Fight1_4,
        LevelUpBase_3,          
        BuildOilWell_3,       
        LevelUpOilWell2_2,   
        BuildSupplyFactory_3,        
        Fight1_5,              
        BuildBunker_1,        
        BuildSupplyDepot_2,      
        BuildOilWellMore_2,    
        Fight1_6,
        BuildSniperTower_2,
        LevelUpSupplyDepot_3,     
        LevelUpOilWellMore_2,     
        BuildTechnologyCenter,  
        Fight1_7,       
        LevelUpVault_3,
        LevelUpSupplyDepotMore_3,
        LevelUpHQ_4,
        Finish,
    }

    /// <summary>
    /// Every taskStep needs an entry here, because an mCurStep value with no entry makes the
    /// dictionary indexer throw KeyNotFoundException. The checks use each entry's buildType and
    /// target, not the step name: the BuildOilWellMore_2 entry counts Vault buildings, and
    /// LevelUpVault_3 checks OilWell levels. Build targets are totals, so BuildOilWell_3 with
    /// target 3 needs three OilWell buildings in all.
    /// </summary>
    public static Dictionary<taskStep, MainTask> taskList = new Dictionary<taskStep, MainTask>()
    {
		//0
		{    taskStep.BuildOilWell_2,     new MainTask(taskType.Build,    "建造黄金矿场",     "请在空白地建造2个[FFB849]黄金矿场[FFFFFF]",BuildingType.OilWell,    2,   40 ,    60 ,     30 , BagManager.BagItemType.Unit_Rifleman,0) },
		//1
		{    taskStep.BuildSupplyFactory_2,     new MainTask(taskType.Build,    "建造炼钢厂",     "请在空白地建造2个[FFB849]炼钢厂[FFFFFF]",BuildingType.SupplyFactory,    2,   60 ,    80 ,     30, BagManager.BagItemType.Unit_Rifleman,0 ) },
		//2
		{    taskStep.LevelUpVault_2,     new MainTask(taskType.LevelUp,  "升级金库",         "把现有的[FFB849]金库[FFFFFF]升级到2级",BuildingType.Vault,    2,   0 ,    220 ,     20, BagManager.BagItemType.Unit_Rifleman,1) },
		//3
		{    taskStep.Fight1_2,     new MainTask(taskType.Fight,    "通关战役1-2",        "通过战役[FFB849]关卡1-2[FFFFFF]",BuildingType.NONE,    2,   120 ,    120 ,     15 , BagManager.BagItemType.Unit_Rifleman,0) },
		//4
		{    taskStep.LevelUpSupplyDepot_2,     new MainTask(taskType.LevelUp,  "升级[FFB849]钢材堆场[FFFFFF]",    "把现有的钢材堆场升级到2级",BuildingType.SupplyDepot,    2,   220 ,    0 ,     20 , BagManager.BagItemType.Unit_Rifleman,2) },
		//5
		{    taskStep.LevelUpOilWell_2,     new MainTask(taskType.LevelUp,  "升级黄金矿场",      "把现有的[FFB849]黄金矿场[FFFFFF]升级到2级",BuildingType.OilWell,    2,   0 ,    180 ,     20 , BagManager.BagItemType.Unit_Grenadier,1) },
		//6
		{    taskStep.LevelUpSupplyFactory_2,     new MainTask(taskType.LevelUp,  "升级炼钢厂",    "把现有的[FFB849]炼钢厂[FFFFFF]升级到2级",BuildingType.SupplyFactory,    2,   180 ,    0 ,     20, BagManager.BagItemType.Unit_Grenadier,2) },
		//7
		{    taskStep.Fight1_3,     new MainTask(taskType.Fight,    "通关战役1-3",       "通过战役[FFB849]关卡1-3[FFFFFF]",BuildingType.NONE,    3,   180 ,    180 ,     30 , BagManager.BagItemType.Unit_MissileTrooper,0) },
		//8
		{    taskStep.LevelUpBarracks_2,     new MainTask(taskType.LevelUp,  "升级兵营",    "把现有的[FFB849]兵营[FFFFFF]升级到2级",BuildingType.Barracks,    2,   100 ,    0 ,     20, BagManager.BagItemType.Unit_MissileTrooper,1) },
		//9
		{    taskStep.Fight1_4,     new MainTask(taskType.Fight,  "通关战役1-4",         "通过战役[FFB849]关卡1-4[FFFFFF]",BuildingType.NONE,    4,   200 ,    200 ,     35 , BagManager.BagItemType.Unit_Rifleman,0) },
		//10
		{    taskStep.LevelUpBase_3,     new MainTask(taskType.LevelUp,  "升级主基地",      "把自己的[FFB849]主基地[FFFFFF]升级到3级",BuildingType.HQ,    3,   1100 ,    0 ,     30 , BagManager.BagItemType.Unit_Rifleman,3) },
		//11
		{    taskStep.BuildOilWell_3,     new MainTask(taskType.Build,    "建造黄金矿场",      "请在空地新建1个[FFB849]黄金矿场[FFFFFF]",BuildingType.OilWell,    3,   0 ,    90 ,     40, BagManager.BagItemType.Unit_Grenadier,3) },
		//12
		{    taskStep.LevelUpOilWell2_2,     new MainTask(taskType.LevelUp,  "升级黄金矿场",     "把现有的[FFB849]黄金矿场[FFFFFF]升级到2级",BuildingType.OilWell,    2,   0 ,    180 ,     20, BagManager.BagItemType.Unit_MissileTrooper,2) },
		//13
		{    taskStep.BuildSupplyFactory_3,     new MainTask(taskType.Build,    "建造炼钢厂",      "请在空地新建1个[FFB849]炼钢厂[FFFFFF]",BuildingType.SupplyFactory,    3,   90 ,    0 ,     40 , BagManager.BagItemType.Unit_MissileTrooper,3) },
		//14
		{    taskStep.Fight1_5,     new MainTask(taskType.Fight,  "通关战役关卡1-5",        "通过[FFB849]关卡1-5[FFFFFF]",BuildingType.NONE,    5,   250 ,    250 ,     40 , BagManager.BagItemType.Unit_Rifleman,0) },
		//15
		{    taskStep.BuildBunker_1,     new MainTask(taskType.Build,    "建造地堡",         "请在空地建造1个[FFB849]地堡[FFFFFF]",BuildingType.Bunker,    1,   280 ,    280 ,     20, BagManager.BagItemType.Unit_Rifleman,0) },
		//16
		{    taskStep.BuildSupplyDepot_2,     new MainTask(taskType.Build,    "建造钢材堆场",     "请在空地新建造1个[FFB849]钢材堆场[FFFFFF]",BuildingType.SupplyDepot,    2,   120 ,    300 ,     30 , BagManager.BagItemType.Unit_Rifleman,0) },
		//17
		{    taskStep.BuildOilWellMore_2,     new MainTask(taskType.Build,    "建造金库",     "请在空地新建造1个[FFB849]金库[FFFFFF]",BuildingType.Vault,    2,   0 ,    120 ,     50 , BagManager.BagItemType.Card_ArtilleryStrike,1) },
		//18
		{    taskStep.Fight1_6,     new MainTask(taskType.Fight,   "通关战役1-6",      "通过战役[FFB849]关卡1-6[FFFFFF]",BuildingType.NONE,    6,   300 ,    300 ,     45, BagManager.BagItemType.Unit_Rifleman,0) },
		//19
		{    taskStep.BuildSniperTower_2,     new MainTask(taskType.Build,    "建造机枪塔",     "请在空地新建1个[FFB849]机枪塔[FFFFFF]",BuildingType.SniperTower,    2,   0 ,    120 ,     30, BagManager.BagItemType.Unit_MissileTrooper,3) },
		//20
		{    taskStep.LevelUpSupplyDepot_3,     new MainTask(taskType.LevelUp,  "升级钢材堆场",      "把现有的[FFB849]钢材堆场[FFFFFF]都升级到3级",BuildingType.SupplyDepot,    3,   900 ,    900 ,     30 , BagManager.BagItemType.Unit_Rifleman,0) },
		//21
		{    taskStep.LevelUpOilWellMore_2,     new MainTask(taskType.LevelUp,  "升级金库",     "把现有的[FFB849]金库[FFFFFF]都升级到3级",BuildingType.Vault,    3,   1000 ,    1600 ,     40 , BagManager.BagItemType.Unit_Rifleman,0) },
		//22
		{    taskStep.BuildTechnologyCenter,     new MainTask(taskType.Build,    "建造技术中心",     "请在空地建造1个[FFB849]技术中心[FFFFFF]",BuildingType.TechnologyCenter,    1,   400 ,    0 ,     20, BagManager.BagItemType.Card_ArtilleryStrike,2) },
		//23
		{    taskStep.Fight1_7,     new MainTask(taskType.Fight,    "通关战役1-7",       "通过战役[FFB849]关卡1-7[FFFFFF]",BuildingType.NONE,    7,   350 ,    350 ,     50, BagManager.BagItemType.Unit_Rifleman,0) },
		//24
		{    taskStep.LevelUpVault_3,     new MainTask(taskType.LevelUp,  "升级黄金矿场",       "把现有的[FFB849]黄金矿场[FFFFFF]升级到3级",BuildingType.OilWell,    3,   500 ,    900 ,     30 , BagManager.BagItemType.Unit_Rifleman,0) },
		//25
		{    taskStep.LevelUpSupplyDepotMore_3,     new MainTask(taskType.LevelUp,  "升级[FFB849]炼钢厂[FFFFFF]",     "把现有的[FFB849]炼钢厂[FFFFFF]升级到3级",BuildingType.SupplyFactory,    3,   900 ,    500 ,     30, BagManager.BagItemType.Unit_Rifleman,0) },
		//26
		{    taskStep.LevelUpHQ_4,     new MainTask(taskType.LevelUp,  "升级主基地",        "把自己的[FFB849]主基地[FFFFFF]升级到4级",BuildingType.HQ,    4,   1100 ,    1100 ,     30, BagManager.BagItemType.Unit_Rifleman,0) },
		//27
		{    taskStep.Finish,     new MainTask(taskType.LevelUp,  "任务完成",        "主线任务完成，敬请期待",BuildingType.NONE,    0,   0 ,    0 ,     0, BagManager.BagItemType.None,0) },
		        
	    };

    /// <summary>
    /// Scans every building for the given id. Only when that building's type equals the current
    /// task's buildType does it run the completion check. If several buildings share the id, each
    /// one triggers its own check.
    /// </summary>
    public static void FinishBuildingOrUpgrade(int buildId)
    {
        BuildingBase[] buildings = GVar.Instance.playerBase.GetBuildingsArray();
        for (int i = 0; i < buildings.Length; i++)
        {
            if (buildings[i].id == buildId)
            {
                // Looks up the current step again on each matching iteration, so mCurStep must map
                // to an existing taskList key.
                if (taskList[(taskStep)GVar.Instance.user.mCurStep].buildType == buildings[i].buildingType)
                {
                    if (CheckTaskIsComplete())
                    {
                        Debug.LogError("完成当前任务：" + taskList[(taskStep)GVar.Instance.user.mCurStep].taskInfo);
                    }
                }        
            }
        }
    }

    public static void FinishTrainingOfSlots(int buildId)
    {
       
    }

    public static void FinishLevelUnlock(int buildId)
    {
       
    }

    //得到当前进度
    public static int GetCurNum()
    {
       
        // Returns the progress number shown against target. For Build this is the count of
        // matching buildings, for LevelUp it is the lowest level among them, and for Fight it is
        // the index just before the first locked mission.
        MainTask curtask = taskList[(taskStep)GVar.Instance.user.mCurStep];

        if (curtask.type == taskType.Build || curtask.type == taskType.LevelUp)
        {
            BuildingBase[] buildings = GVar.Instance.playerBase.GetBuildingsArray();
            int result = 0;//计数

            // One scan collects both the count and the levels, so the Build and LevelUp cases
            // share this loop.
            List<int> curLevel = new List<int>();

            for (int i = 0; i < buildings.Length; i++)
            {
                if (buildings[i].buildingType == curtask.buildType)
                {
                    result += 1;

                    curLevel.Add(buildings[i].level);
                }
            }
            if (curtask.type == taskType.Build)
            {
                return result;
            }
            if (curtask.type == taskType.LevelUp)
            {
                // 999 starts the minimum search. If no building has the task's type, the list is
                // empty and 999 itself is returned. Example: levels 2, 1 and 3 give 1.
                int min = 999;

                for (int i = 0; i < curLevel.Count; i++)
                {
                    if (min > curLevel[i])
                        min = curLevel[i];
                }

                return min;
            }

        }
        else if (curtask.type == taskType.Fight)
        {
            // Only the first campaign in the user's list is read.
            SinglePlayerCampaign spc = GVar.Instance.user.singlePlayerCampaigns[0];
            for (int i = 0; i < spc.missions.Count; ++i)
            {
                SinglePlayerMission m = spc.missions[i];

                // Example: if missions 0 to 2 are unlocked and mission 3 is locked, the result is
                // 2. If mission 0 is locked, the result is -1.
                if (!m.unlocked)//如果未解锁则返回解锁之前的数量
                {
                    return i - 1;
                }
            }

            // Reached only when every mission is unlocked, and it returns the full count rather
            // than the last index.
            return spc.missions.Count;
        }
        // Reached only by a taskType value outside the three declared members.
        return 0;
    }

    //检查当前任务是否达标
    public static bool CheckTaskIsComplete()
    {
        // Repeats the scans of GetCurNum but compares the result against target instead of
        // returning a number.
        MainTask curtask = taskList[(taskStep)GVar.Instance.user.mCurStep];

        if (curtask.type == taskType.Build || curtask.type == taskType.LevelUp)
        {
            BuildingBase[] buildings = GVar.Instance.playerBase.GetBuildingsArray();
            int result = 0;//计数

            List<int> curLevel = new List<int>();

            for (int i = 0; i < buildings.Length; i++)
            {
                if (buildings[i].buildingType == curtask.buildType)
                {
                    result += 1;

                    curLevel.Add(buildings[i].level);
                }
            }

            if (curtask.type == taskType.Build)
            {
                // Example: BuildOilWell_2 has target 2, so two or more OilWell buildings pass.
                // With fewer, control skips the LevelUp branch and ends at the final false.
                if (result >= curtask.target)
                    return true;
            }
            if (curtask.type == taskType.LevelUp)
            {
                // Every matching building must reach target, not just one. An empty level list
                // leaves this true, so a LevelUp task passes when no building has its type; the
                // Finish entry, which uses BuildingType.NONE and target 0, relies on this.
                bool allAtTarget = true;//判断是否所有该建筑等级是否符合要求
                // result equals curLevel.Count because both grow in the same branch, so indexing
                // curLevel up to result stays in range.
                for (int i = 0; i < result; i++)
                {
                    if (curLevel[i] < curtask.target)
                    {
                        allAtTarget = false;
                        break;
                    }
                }

                return allAtTarget;
            }

        }
        else if (curtask.type == taskType.Fight)
        {
            SinglePlayerCampaign spc = GVar.Instance.user.singlePlayerCampaigns[0];
            for (int i = 0; i < spc.missions.Count; ++i)
            {
                SinglePlayerMission m = spc.missions[i];

                if (!m.unlocked)//如果未解锁则返回当前战役
                {


                    // The task is complete once the index before the first locked mission reaches
                    // target. Example: Fight1_3 has target 3, so the first locked mission must be
                    // at index 4 or later (4 - 1 = 3), meaning missions 0 to 3 are unlocked.
                    if (i - 1 < taskList[(taskStep)GVar.Instance.user.mCurStep].target) //未过
                    {
                       
                        return false;
                    }
                    else
                        return true;



                }
            }

            // With every mission unlocked, a Fight task counts as complete regardless of target.
            return true;
        }


        // Reached when a Build task is below its target.
        return false;
    }
}

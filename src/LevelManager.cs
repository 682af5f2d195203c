/*
 * Chooses the next pattern to spawn as an integer bit mask, following a difficulty phase that
 * rises with the score. Init fills a table of fixed masks and five lists of allowed table ids. A
 * first session starts on a scripted sequence and later sessions start on random picks. CheckPhase
 * raises the phase by point thresholds and logs each new phase through Manager.Firebase, while
 * Reset drops back to PHASE2. GetDirectorSlice draws a mask for the current phase and redraws
 * repeats. In the last phase it builds a random run of adjacent bits instead of using the table.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelManager : MonoBehaviour
{
    public DIRECTOR_SPAWN curPhase;
    public DIRECTOR_SPAWN prePhase;

    /// <summary>
    /// Maps a pattern id to its mask. Each string is parsed as base 2, so "100011" becomes 35, with
    /// bits 0, 1 and 5 set.
    /// </summary>
    private Dictionary<int, int> slicePattern;
    private bool isFirstTime;
    /// <summary>
    /// Counts how many draws in a row have matched preSpawn. GetDirectorSlice uses it to limit
    /// repeats.
    /// </summary>
    private int duplicateCount;

    /// <summary>
    /// Holds the last returned mask that differed from the one before it. As a field it starts at
    /// 0.
    /// </summary>
    private int preSpawn;
    private List<int> Phase1Slices;
    private List<int> Phase2Slices;
    private List<int> Phase3Slices;
    private List<int> Phase4Slices;
    private List<int> Phase5Slices;
    /// <summary>
    /// Position in Phase1Slices. Only Init sets it back to 0.
    /// </summary>
    private int curIDPhase1;

    public void Init()
    {
        // The key's presence is the only record kept. The first Init on a device finds it missing,
        // writes it, and starts the scripted PHASE1. Every later Init starts at PHASE2.
        if(!PlayerPrefs.HasKey(Common.PREF_IS_FIST_TIME))
        {
            isFirstTime = true;
            PlayerPrefs.SetInt(Common.PREF_IS_FIST_TIME, 0);
        }
        else
        {
            isFirstTime = false;
        }

        if(isFirstTime)
        {
            curPhase = DIRECTOR_SPAWN.PHASE1;
        }
        else
        {
            curPhase = DIRECTOR_SPAWN.PHASE2;
        }

        duplicateCount = 0;

        slicePattern = new Dictionary<int, int>();
        slicePattern[1] = System.Convert.ToInt32("100011", 2);
        slicePattern[2] = System.Convert.ToInt32("011100", 2);
        slicePattern[3] = System.Convert.ToInt32("111000", 2);
        slicePattern[4] = System.Convert.ToInt32("000111", 2);
        slicePattern[5] = System.Convert.ToInt32("110001", 2);
        slicePattern[6] = System.Convert.ToInt32("001110", 2);
        slicePattern[7] = System.Convert.ToInt32("100001", 2);
        slicePattern[8] = System.Convert.ToInt32("000110", 2);
        slicePattern[9] = System.Convert.ToInt32("011000", 2);
        slicePattern[10] = System.Convert.ToInt32("110000", 2);
        slicePattern[11] = System.Convert.ToInt32("000011", 2);
        slicePattern[12] = System.Convert.ToInt32("001100", 2);
        // Entry 13 parses to the single low bit 1, which GetSlicePattern shifts to a random
        // position.
        slicePattern[13] = System.Convert.ToInt32("000001", 2);


        //===== Phase 1 ========
        Phase1Slices = new List<int>();
        // PHASE1 steps through this list in order, one entry per spawn, instead of drawing at
        // random.
        Phase1Slices.Add(1);
        Phase1Slices.Add(4);
        Phase1Slices.Add(7);
        Phase1Slices.Add(8);
        Phase1Slices.Add(11);
        Phase1Slices.Add(12);
        Phase1Slices.Add(2);
        Phase1Slices.Add(9);
        Phase1Slices.Add(10);
        curIDPhase1 = 0;

        //===== Phase 2 =========
        Phase2Slices = new List<int>();
        // Phases 2 to 5 draw uniformly from their lists. Each later list contains every id of the
        // one before and adds more.
        Phase2Slices.Add(10);
        Phase2Slices.Add(11);
        Phase2Slices.Add(12);
        Phase2Slices.Add(13);

        //=== Phase 3 ============
        Phase3Slices = new List<int>();
        Phase3Slices.Add(7);
        Phase3Slices.Add(8);
        Phase3Slices.Add(9);
        Phase3Slices.Add(10);
        Phase3Slices.Add(11);
        Phase3Slices.Add(12);
        Phase3Slices.Add(13);

        //=== Phase 4 ===
        Phase4Slices = new List<int>();
        Phase4Slices.Add(1);
        Phase4Slices.Add(2);
        Phase4Slices.Add(7);
        Phase4Slices.Add(8);
        Phase4Slices.Add(9);
        Phase4Slices.Add(10);
        Phase4Slices.Add(11);
        Phase4Slices.Add(12);
        Phase4Slices.Add(13);

        //=== Phase 5 ===
        Phase5Slices = new List<int>();        
        Phase5Slices.Add(1);
        Phase5Slices.Add(2);
        Phase5Slices.Add(3);
        Phase5Slices.Add(4);
        Phase5Slices.Add(7);
        Phase5Slices.Add(8);
        Phase5Slices.Add(9);
        Phase5Slices.Add(10);
        Phase5Slices.Add(11);
        Phase5Slices.Add(12);
        Phase5Slices.Add(13);
    }

    public void CheckPhase(int point)
    {
        // Thresholds are checked from PHASE3 upward, and each range includes its lower bound but
        // not its upper one. A score below PHASE3_POINT leaves curPhase as it is, so PHASE1 and
        // PHASE2 are never set here.
        if (point >= Common.PHASE3_POINT && point < Common.PHASE4_POINT)
        {
            curPhase = DIRECTOR_SPAWN.PHASE3;
            if(curPhase != prePhase)
            {
                Manager.Firebase.LogEvent(Common.FIREBASE_LOG_START_PHASE3);
            }
        }
        else if(point >= Common.PHASE4_POINT && point < Common.PHASE5_POINT)
        {
            curPhase = DIRECTOR_SPAWN.PHASE4;
            if (curPhase != prePhase)
            {
                Manager.Firebase.LogEvent(Common.FIREBASE_LOG_START_PHASE4);
            }
        }
        else if(point >= Common.PHASE5_POINT && point < Common.PHASE6_POINT)
        {
            curPhase = DIRECTOR_SPAWN.PHASE5;
            if (curPhase != prePhase)
            {
                Manager.Firebase.LogEvent(Common.FIREBASE_LOG_START_PHASE5);
            }
        }
        else if(point >= Common.PHASE6_POINT)
        {
            curPhase = DIRECTOR_SPAWN.PHASE6;
            if (curPhase != prePhase)
            {
                Manager.Firebase.LogEvent(Common.FIREBASE_LOG_START_PHASE6);
            }
        }
        // prePhase is updated on every call, so each phase change is logged once, on the call that
        // first enters it.
        prePhase = curPhase;
    }

    public void Reset()
    {
        duplicateCount = 0;
        // Only the repeat counter and phase are reset. preSpawn keeps its value, so the first draw
        // afterwards can still count as a repeat.
        curPhase = DIRECTOR_SPAWN.PHASE2;
        Manager.Firebase.LogEvent(Common.FIREBASE_LOG_START_PHASE2);
    }

    public int GetDirectorSlice()
    {
        int spawnValue = 0;
        switch (curPhase)
        {
            case DIRECTOR_SPAWN.PHASE1:
                spawnValue = GetSlicePattern(Phase1Slices[curIDPhase1]);
                curIDPhase1++;
                // The index advances after each spawn. PHASE1 switches to PHASE2 once the last
                // pattern in the list has spawned.
                if(curIDPhase1 == Phase1Slices.Count)
                {
                    curPhase = DIRECTOR_SPAWN.PHASE2;
                    Manager.Firebase.LogEvent(Common.FIREBASE_LOG_START_PHASE2);
                }
                break;
            case DIRECTOR_SPAWN.PHASE2:
                // Random.Range with int arguments excludes the upper bound, so id covers every
                // index of the list.
                int id = Random.Range(0, Phase2Slices.Count);
                spawnValue = GetSlicePattern(Phase2Slices[id]);
                break;
            case DIRECTOR_SPAWN.PHASE3:
                int id2 = Random.Range(0, Phase3Slices.Count);
                spawnValue = GetSlicePattern(Phase3Slices[id2]);
                break;
            case DIRECTOR_SPAWN.PHASE4:
                int id3 = Random.Range(0, Phase4Slices.Count);
                spawnValue = GetSlicePattern(Phase4Slices[id3]);
                break;
            case DIRECTOR_SPAWN.PHASE5:
                int id4 = Random.Range(0, Phase5Slices.Count);
                spawnValue = GetSlicePattern(Phase5Slices[id4]);
                break;
            case DIRECTOR_SPAWN.PHASE6:
                // pos runs from 0 to FULL_SLICES_SIZE - 1 and size from 1 to
                // MAX_SLICES_SPAWN_SIZE. The + 1 makes the maximum size reachable.
                int pos = Random.Range(0, Common.FULL_SLICES_SIZE);
                int size = Random.Range(1, Common.MAX_SLICES_SPAWN_SIZE + 1);
                spawnValue = PosToIdFlag(pos, size);
                break;
            default:
                break;
        }        
        
        // A result equal to the previous one raises duplicateCount, and the first such repeat is
        // returned. From the second repeat in a row, the method calls itself to draw again and
        // keeps doing so until a different value comes up. That value becomes preSpawn and clears
        // the counter. In PHASE1 each redraw also advances curIDPhase1.
        if(spawnValue == preSpawn)
        {
            duplicateCount++;
            if(duplicateCount >= 2)
            {
                return GetDirectorSlice();
            }
            else
            {
                return spawnValue;
            }
        }
        else
        {
            preSpawn = spawnValue;
            duplicateCount = 0;
            return spawnValue;
        }
    }

    private bool IsSingle(int value)
    {
        // x & (x - 1) clears the lowest set bit, so this is true when at most one bit is set. For
        // 8, 8 & 7 is 0, so it returns true. For 12, 12 & 11 is 8, so it returns false. For 0 it
        // also returns true.
        return (value & (value - 1)) == 0;
    }

    private int GetSlicePattern(int id)
    {
        if(id == 13)
        {
            // The shift runs from 0 to FULL_SLICES_SIZE - 1, so the result has one bit set. For
            // example, a shift of 3 turns 1 into 8.
            int shiftValue = Random.Range(0, Common.FULL_SLICES_SIZE); // conver it to 2^value
            return slicePattern[13]<<shiftValue;            
        }
        // Any other id must be a key filled in by Init, otherwise the dictionary lookup throws
        // KeyNotFoundException.
        return slicePattern[id];
    }

    /// <summary>
    /// convert from pos to pattern ID
    /// </summary>
    /// <param name="startPos"> Start Index of Terrain array</param>
    /// <param name="size"> Size of slices. if size = 1, -> return Flag = 2^0 = 1 meanning only 1 slices</param>
    /// <returns></returns>
    private int PosToIdFlag(int startPos, int size)
    {
        int temp = 0;

        // Sets size consecutive bits starting at startPos and wraps once past FULL_SLICES_SIZE
        // back to bit 0. If FULL_SLICES_SIZE were 6, startPos 4 with size 3 would set bits 4, 5
        // and 0, giving 16 + 32 + 1 = 49.
        for(int i = 0; i < size; i++)
        {
            int id = startPos + i;
            if(id >= Common.FULL_SLICES_SIZE)
            {
                id -=  Common.FULL_SLICES_SIZE; //cant't go overload ... always start with [0..5] only
            }
            temp = temp | (1 << id);
        }
        return temp;
    }
}

using UnityEngine;
using System.Collections.Generic;

// The skills of the marbles (jewels) socketed into the worn equipment. A marble's skill (MarbleData.SkillCode ->
// MarbleSkillData) raises up to two states (eNewState S1/S2 by the marble's S1/S2 values at its level):
// a passive skill always; an active skill for the note it fires on, a stack skill until the battle's end.
// An active or stack skill fires on its note (C1) and judgement or combo (C2) at its rate (S3, per mille).
public class SYSMgr_MarbleSkill
{
    public enum eSkillType
    {
        PASSIVE,
        ACTIVE,
        STACK,
    }

    class MarbleSkill
    {
        public long marbleID;
        public eSkillType type;
        public eNewState[] states = new eNewState[2];
        public int[] values = new int[2];
        public ActiveCondition_1 condition1;
        public ActiveCondition_2 condition2;
        public int rate;
        public JewelSimpleInfo info;
    }

    List<MarbleSkill> _skillList = new List<MarbleSkill>();
    int[] _passiveValue = new int[(int)eNewState.END];
    int[] _activeValue = new int[(int)eNewState.END];
    int[] _stackValue = new int[(int)eNewState.END];

    // A marble's S1/S2 value at a level (0 at the start): the base value and its rise a level.
    public static int GetSkillValue(int value, int inValue, int level)
    {
        return value + inValue * level;
    }

    // A marble's active rate (per mille) at a level, at most 1000.
    public static int GetSkillRate(int value, int inValue, int level)
    {
        return Mathf.Min(value + inValue * level, 1000);
    }

    public void ClearSkill()
    {
        _skillList.Clear();
        System.Array.Clear(_passiveValue, 0, _passiveValue.Length);
        ActiveClear();
        StackActiveClear();
    }

    public void SetMarbleSkill(int marbleCode, int level, long marbleID)
    {
        LoadAllDataScript db = GameMgr.Instance.Database;
        MarbleData marble = db.FindData<MarbleData>(marbleCode);
        if (marble == null)
            return;

        MarbleSkillData skillData = db.FindData<MarbleSkillData>(marble.GetAttribute(MarbleData.eInt.SkillCode));
        if (skillData == null)
            return;

        MarbleSkill skill = new MarbleSkill();
        skill.marbleID = marbleID;
        skill.type = (eSkillType)skillData.GetAttribute(MarbleSkillData.eInt.Type);
        skill.states[0] = (eNewState)skillData.GetAttribute(MarbleSkillData.eShort.S1_Type);
        skill.states[1] = (eNewState)skillData.GetAttribute(MarbleSkillData.eShort.S2_Type);
        skill.values[0] = GetSkillValue(marble.GetAttribute(MarbleData.eInt.S1_Value), marble.GetAttribute(MarbleData.eInt.S1_InValue), level);
        skill.values[1] = GetSkillValue(marble.GetAttribute(MarbleData.eInt.S2_Value), marble.GetAttribute(MarbleData.eInt.S2_InValue), level);
        // A sign of 1 lowers the state.
        if (skillData.GetAttribute(MarbleSkillData.eShort.S1_Sign) == 1)
            skill.values[0] = -skill.values[0];
        if (skillData.GetAttribute(MarbleSkillData.eShort.S2_Sign) == 1)
            skill.values[1] = -skill.values[1];
        skill.condition1 = (ActiveCondition_1)skillData.GetAttribute(MarbleSkillData.eShort.C1);
        skill.condition2 = (ActiveCondition_2)skillData.GetAttribute(MarbleSkillData.eShort.C2);
        skill.rate = GetSkillRate(marble.GetAttribute(MarbleData.eInt.S3_Value), marble.GetAttribute(MarbleData.eInt.S3_InValue), level);
        skill.info = new JewelSimpleInfo(marble.GetText(), marble.GetAttribute(MarbleData.eInt.Color), marble.GetAttribute(MarbleData.eInt.Grade));
        _skillList.Add(skill);

        if (skill.type == eSkillType.PASSIVE)
            AddValue(_passiveValue, skill);
    }

    // The active skills that fire on this note and judgement; chance (per mille) is added to their rates.
    public List<JewelSimpleInfo> ActiveSkill(ActiveCondition_1 ac_1, ActiveCondition_2 ac_2, int chance)
    {
        List<JewelSimpleInfo> result = new List<JewelSimpleInfo>();
        if (ac_1 == ActiveCondition_1.NONE || ac_2 == ActiveCondition_2.NONE)
            return result;

        for (int i = 0, imax = _skillList.Count; i < imax; ++i)
        {
            MarbleSkill skill = _skillList[i];
            if (skill.type == eSkillType.PASSIVE || skill.condition2 != ac_2)
                continue;
            if (skill.condition1 != ac_1 && skill.condition1 != ActiveCondition_1.ALLNOTE)
                continue;
            if (Random.Range(0, 1000) >= skill.rate + chance)
                continue;

            AddValue(skill.type == eSkillType.STACK ? _stackValue : _activeValue, skill);
            result.Add(skill.info);
        }
        return result;
    }

    public void ActiveClear()
    {
        System.Array.Clear(_activeValue, 0, _activeValue.Length);
    }

    public void StackActiveClear()
    {
        System.Array.Clear(_stackValue, 0, _stackValue.Length);
    }

    public int GetActiveValue(eNewState state)
    {
        return _activeValue[(int)state] + _stackValue[(int)state];
    }

    public int GetPassiveValue(eNewState state)
    {
        return _passiveValue[(int)state];
    }

    static void AddValue(int[] values, MarbleSkill skill)
    {
        for (int i = 0; i < skill.states.Length; ++i)
        {
            if (skill.states[i] != eNewState.NONE)
                values[(int)skill.states[i]] += skill.values[i];
        }
    }
}

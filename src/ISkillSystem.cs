using System.Collections.Generic;

// The player's fishing skills as a battle reads them: passive states (equipment, guild, marbles)
// and the marbles' active skills that fire on a note's kind and judgement.
public interface ISkillSystem
{
    void ActiveClear();
    void StackActiveClear();
    List<JewelSimpleInfo> ActiveSkill(ActiveCondition_1 ac_1, ActiveCondition_2 ac_2);
    int GetActiveValue(eNewState state);
    int GetPassiveValue(eNewState state);
    string ToPassiveValueString(eNewState state);
}

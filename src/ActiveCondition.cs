// When a marble's active skill may fire (MarbleSkillData C1 and C2): on which note (1) and on which
// judgement or combo (2). NONE matches nothing; ALLNOTE matches every note.
public enum ActiveCondition_1
{
    NONE,
    SINGLE,
    TWIN,
    HOLD,
    SWING,
    HOOK,
    SLIDE,
    ALLNOTE,
}

public enum ActiveCondition_2
{
    NONE,
    MISS,
    BAD,
    GOOD,
    GREATE,
    PERFACT,
    COMBO_5,
    COMBO_10,
    COMBO_15,
    COMBO_20,
}

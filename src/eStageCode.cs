// The fishing stages by sub code.
public enum eStageCode
{
    STAGE1 = 1,
    STAGE2,
    STAGE3,
    STAGE4,
    STAGE5,
    STAGE6,
    STAGE7,
    STAGE8,
}

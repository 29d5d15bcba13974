// The result byte that leads every answer. (File named NetResult.cs: RESULT.cs and Result.cs would clash on case-insensitive disks.)
public enum RESULT
{
    FAIL = 0,
    SUCCESS = 1,
}

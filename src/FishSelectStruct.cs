// A fish that can bite at the current stage, as FishSelector draws it.
public struct FishSelectStruct
{
    public int fishcode;
    public int taste;
    public int species;
    public eBattleType battleType;
}

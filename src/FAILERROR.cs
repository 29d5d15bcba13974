// The guild's own failure codes, after those of FAILCODE.
public enum FAILERROR
{
    ERROR_GUILDNAMEDUPLICATE = 4,
    ERROR_ALREADY_JOINE = 5,
    ERROR_MASTEROUTNOW = 6,
    ERROR_GUILD2MANYOWNED = 7,
    ERROR_GUILDNOTFOUND = 8,
}

// The ids of the treasure mode's map indicates that are not treasure boxes (those go by box index).
public enum TreasureIndicate
{
    KRAKEN,
}

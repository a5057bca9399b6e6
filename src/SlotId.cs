// The reel symbols, one per row of GamePlay's pay table.
public enum SlotId
{
    Cherry,
    Lemon,
    Orange,
    Plum,
    Grape,
    Melon,
    Bell,
    Bar,
    Seven
}

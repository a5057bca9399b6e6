// Whether the reels are spinning.
public enum GameState
{
    NotSpinning,
    Spinning
}

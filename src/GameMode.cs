// 操作モード
public enum GameMode
{
    /// <summary>
    /// Same order as the mode buttons StageBase lays out from left.
    /// </summary>
    Hand,
    Ball,
    Bowling,
    Lightning,
}

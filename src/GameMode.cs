/// <summary>
/// Master's settings: how a level is won, whether a dragged bar moves its linked bars, and where the
/// bars start.
/// </summary>
public enum GameMode { MatchBars, Keyhole }

public enum MovementType { BarOtherBars, BarAlone }

public enum BarStartPosition { RandomRange, Top }

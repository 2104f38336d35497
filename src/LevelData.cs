using System;

/// <summary>
/// A level as Resources/Levels/NNN.json holds it: the axes the player has and the targets to hit.
/// </summary>
[Serializable]
public class LevelData
{
    public int axeNum;
    public int targetNum;
}

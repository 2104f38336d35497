using System;

/// <summary>
/// The settings kept in Resources/Levels/LevelConfig.json.
/// </summary>
[Serializable]
public class LevelConfig
{
}

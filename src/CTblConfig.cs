namespace Game.Frame
{
    /// <summary>
    /// A row of Data/Config.csv.
    /// </summary>
    public class CTblConfig
    {
        public string Key;
        public string Value;
    }
}

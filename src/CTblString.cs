namespace Game.Frame
{
    /// <summary>
    /// A row of the language file, Data/lang/{language}.csv.
    /// </summary>
    public class CTblString
    {
        public string Key;
        public string Text;
    }
}

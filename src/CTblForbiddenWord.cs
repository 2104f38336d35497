namespace Game.Frame
{
    /// <summary>
    /// A row of Data/ForbiddenWord.csv.
    /// </summary>
    public class CTblForbiddenWord
    {
        public string Word;
    }
}

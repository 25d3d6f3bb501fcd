namespace LorvaTor
{
    /// <summary>
    /// The level an analytics or level event tells of.
    /// </summary>
    public class LevelData
    {
        public int LevelId;

        public LevelData(int i_LevelId)
        {
            LevelId = i_LevelId;
        }
    }
}

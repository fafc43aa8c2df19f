public partial class GameSaveData
{
    private GameDifficult difficultyLevel;
}

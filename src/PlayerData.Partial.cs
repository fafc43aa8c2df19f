public partial class PlayerData
{
    private GameDifficult difficultyLevel;
}

public partial class AudioManager
{
    private MusicIndex msusicHavePlayIndex;
}

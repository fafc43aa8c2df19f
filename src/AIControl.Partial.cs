public partial class AIControl
{
    private TaskIndex currentTask;
}

/*
 * Contract for a job that is invoked with a TaskDetail.
 */
namespace Mirovel.Tasks
{
    public interface ITask
    {
        void Execute(TaskDetail taskDetail);
    }
}

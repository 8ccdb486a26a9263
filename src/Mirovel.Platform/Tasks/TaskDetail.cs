/*
 * Carries no data; Program and the tests pass a fresh empty instance.
 */
namespace Mirovel.Tasks
{
    public class TaskDetail
    {
    }
}

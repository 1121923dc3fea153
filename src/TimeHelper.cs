/*
 * Holds the logic frame rate of 60 per second that LogicScheduler uses to turn seconds into
 * frames.
 */
namespace CommonWorkFlow
{
    public class TimeHelper
    {
        public const int GameIndex = 60;
    }
}

// Stand-in for the Umeng game analytics SDK (Umeng.GA): level events are logged.
namespace Umeng
{
    public class GA : Analytics
    {
        public static void StartLevel(string level)
        {
            Event("StartLevel " + level);
        }

        public static void FinishLevel(string level)
        {
            Event("FinishLevel " + level);
        }

        public static void FailLevel(string level)
        {
            Event("FailLevel " + level);
        }
    }
}

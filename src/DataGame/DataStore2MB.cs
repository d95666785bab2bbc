/*
 * Runs DataStore2.Init, then points its two fields at the same objects DataStore2 holds; both
 * fields stay null until Init runs.
 */
namespace DataGame
{
    public class DataStore2MB : IInit
    {
        public ListSurvivalDownloadedDB ListSurvivalDownloadedDB;
        public SurvivalDataDB SurvivalDataDB;
        public override void Init()
        {
            DataStore2.Init();

            ListSurvivalDownloadedDB = DataStore2.ListSurvivalDownloadedDB;
            SurvivalDataDB = DataStore2.SurvivalDataDB;
        }
    }
}

// Survival map list: what one .surv file shows in the list, read from its parsed JSON.
using SimpleJSON;

namespace Survival
{
    /// <summary>
    /// Reads the list summary of one survival map from its parsed JSON. It takes the id and version
    /// from the top level; name, number, difficulty and cost from "info"; oro, diamond and honor
    /// from "reward"; and the count of wave groups from "eventSurvival". fileName is stored as
    /// given. The constructor is the class's only logic, and it checks none of the keys it reads.
    /// </summary>
    public class DataSurvivalMinimal
    {
        public string idSurvival;
        public string name;
        public string fileName;
        public int numberSurvival;
        public int versionSurvival;
        public int difficultySurvival;
        public int cost;
        public int oro;
        public int diamond;
        public int honor;
        public int countEvent;

        public DataSurvivalMinimal(JSONNode survival, string fileName)
        {
            this.fileName = fileName;
            idSurvival = survival["idSurvival"].Value;
            versionSurvival = survival["versionSurvival"].AsInt;

            JSONNode info = survival["info"];
            name = info["name"].Value;
            numberSurvival = info["numberSurvival"].AsInt;
            difficultySurvival = info["difficultySurvival"].AsInt;
            cost = info["cost"].AsInt;

            JSONNode reward = survival["reward"];
            oro = reward["oro"].AsInt;
            diamond = reward["diamond"].AsInt;
            honor = reward["honor"].AsInt;

            // One event per wave group.
            countEvent = survival["eventSurvival"]["groups"].Count;
        }
    }
}

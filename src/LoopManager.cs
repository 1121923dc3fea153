/*
 * Reads two JSON arrays from Resources in Awake and stores them in shared game data. Entries from
 * LoopWeight become LoopBattle objects keyed by their position. Entries from LoopDurability map
 * each ID to an integer.
 */
using UnityEngine;
using SimpleJson;

public class LoopManager : MonoBehaviour {

    void Awake()
    {
        InitLoopDataInfo();

        GetLoopDurability();
    } 
    void InitLoopDataInfo()
    {
        TextAsset data = Resources.Load<TextAsset>("config/LoopWeight");
        if (data.text != null)
        {
            JsonArray ja = SimpleJson.SimpleJson.DeserializeObject<JsonArray>(data.text);
            for (int i = 0; i < ja.Count; i++)
            {
                LoopBattle loopBattle = new LoopBattle();
                JsonObject jo = ja[i] as JsonObject;
                loopBattle.ID = jo.GetString("ID");
                loopBattle.weight = jo.GetInt("Weight");
                //将波次信息存入字典
                mGameData.loopBattleDic.Add("Loop_" + i, loopBattle);
            }
        }
    }

    void GetLoopDurability()
    {
        TextAsset data = Resources.Load<TextAsset>("config/LoopDurability");
        if (data.text != null)
        {
            JsonArray ja = SimpleJson.SimpleJson.DeserializeObject<JsonArray>(data.text);
            for (int i = 0; i < ja.Count; i++)
            {
                JsonObject jo = ja[i] as JsonObject;
                string ID = jo.GetString("ID");
                // The durability value is read from the "Weight" key, the same key name used for
                // battle weights.
                int score = jo.GetInt("Weight");
                mGameData.loopDurabilityDic.Add(ID,score);
            }
        }
    }
}

/*
 * Loads tile prefabs and level text from Resources and builds a level by cloning tiles described
 * in JSON. Awake fills the tile list and nests layerParent under oooo, and oooo under
 * TileLevelParent. The Get methods return raw level text. LoadLevelUsingStr turns such text into
 * cells placed under layerParent and listed in _LevelTran, each either a block given a score or a
 * prop given a lifetime.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace GracesGames._2DTileMapLevelEditor.Scripts.LevelBuilder
{
    public class LevelBuilder : MonoBehaviour
    {
        public Object[] levelCount;
        public Object[] H_BattleCount;
        public List<Transform> _tiles = new List<Transform>();
        public GameObject TileLevelParent;
        public GameObject oooo;
        public GameObject layerParent;
        public List<Transform> _LevelTran = new List<Transform>();

        void Awake()
        {
            levelCount = Resources.LoadAll("Level");
            H_BattleCount = Resources.LoadAll("H_Battle");
            int tileCount = Resources.LoadAll("Prefab/Tiles").Length;
            // Tile prefabs are loaded as T1, T2 and so on, up to the number of assets under
            // Prefab/Tiles, so tile id k sits at _tiles[k - 1].
            for (int k = 1; k <= tileCount; k++)
            {
                _tiles.Add(Resources.Load<GameObject>("Prefab/Tiles/T" + k).transform);
            }
            oooo.transform.SetParent(TileLevelParent.transform, false);
            layerParent.transform.SetParent(oooo.transform, false);
        }

        public string GetLevelData(string levelName)
        {
            return Resources.Load<TextAsset>("Level/" + levelName).text;
        }

        public string GetBattleData(string levelName)
        {
            // Battle levels read the same Level folder as ordinary levels.
            return GetLevelData(levelName);
        }

        public string GetH_BallData(string mapName)
        {
            return Resources.Load<TextAsset>("H_Battle/" + mapName).text;
        }

        public string GetH_BattleGiftData(string mapName)
        {
            return GetH_BallData(mapName);
        }

        public void LoadLevelUsingStr(string data)
        {
            _LevelTran.Clear();
            // Expects an object whose Tiles array holds entries of the form [tileId, x, y, value];
            // [3, 2, 5, 10] clones T3 at local (2, 5) and gives it 10.
            JsonData tiles = JsonMapper.ToObject(data)["Tiles"];
            for (int i = 0; i < tiles.Count; i++)
            {
                Transform tile = _tiles[(int)tiles[i][0] - 1];
                GameObject cell = Instantiate<GameObject>(tile.gameObject);
                // Keeps the prefab name, without the (Clone) suffix that Instantiate adds.
                cell.name = tile.name;
                cell.transform.SetParent(layerParent.transform, false);
                cell.transform.localPosition = new Vector3((int)tiles[i][1], (int)tiles[i][2], 0);
                BaseCollider baseCollider = cell.GetComponent<BaseCollider>();
                // value is the score for a block and the number of live rounds for a prop; any
                // cell that is not a block is treated as a prop.
                if (baseCollider.colliderType == ColliderType.Chunk)
                {
                    (baseCollider as ChunkCollider).initChunk((int)tiles[i][3]);
                }
                else
                {
                    (baseCollider as PropBaseCollider).InitProp((int)tiles[i][3]);
                }
                _LevelTran.Add(cell.transform);
            }
        }
    }
}

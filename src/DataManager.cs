/*
 * Loads the game data tables once: Initialize builds a ball table and a localized string table
 * from plists under LogicData/. BallDataStorage turns each top-level plist entry into a BallData
 * keyed by its integer key, keeping only entries whose Open value is 1. As a result, a lookup by
 * id can fail for a closed ball. LoadFromPlist casts each field directly, so every listed key must
 * be present with the matching plist type.
 */
using UnityEngine;
using System.Collections.Generic;

using PelbeLor.Library.Unity;
using PelbeLor.Library.Data;


#region BallData
public class BallDataStorage : LogicDataStorageBase
{
    private Dictionary<int, BallData> m_ballDataPack;
    public BallDataStorage(string path)
    {
        string FileName = "BallData";
        Load(path + FileName);
    }
    public Dictionary<int, BallData> BallDataPack { get { return m_ballDataPack; } }
    public override void Load(PList plist)
    {
        m_ballDataPack = new Dictionary<int, BallData>();
        foreach (var p in plist)
        {
            // Plist keys must be integer strings, or int.Parse throws.
            int id = int.Parse(p.Key);
            BallData data = BallData.LoadFromPlist((PList)p.Value);
            
            // Ids cannot repeat here, because the plist itself is a dictionary with unique keys.
            if (data.open == 1)
                m_ballDataPack.Add(id, data); 
        }
    }

 }
public class BallData
{
    public int open;
    public string grade;
    public int isFirst;
    public int gold;
    public int unlock;
    public int unlockCondition;
	public string materialName;
	public string textureName;
	public string ballName;

    public static BallData LoadFromPlist(PList plist)
    {
        return new BallData
        {
            open = (int)plist["Open"],
            grade = (string)plist["Grade"],
            isFirst = (int)plist["IsFirst"],
            gold = (int)plist["Gold"],
            unlock = (int)plist["Unlock"],
            unlockCondition = (int)plist["UnlockCondition"],
			materialName = (string)plist["MaterialName"],
			textureName = (string)plist["TextureName"],
			ballName = (string)plist["BallName"],
        };
    }
}

#endregion


public class DataManager : TMonoSingleton<DataManager>
{
    BallDataStorage m_ballDataStorage;
    StringBagDataStorage m_stringBagDataStorage;

    #region 프로퍼티
        public BallDataStorage BallDataStorage { get { return m_ballDataStorage; } }
        public StringBagDataStorage StringBagDataStorage { get { return m_stringBagDataStorage; } }
    #endregion
    public override void Initialize()
    {
        // Both storages append their own file names to this Resources folder prefix.
        string path = "LogicData/";

        m_ballDataStorage = new BallDataStorage(path);
        m_stringBagDataStorage = new StringBagDataStorage(path);
	}
}

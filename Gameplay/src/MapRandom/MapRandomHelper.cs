/*
 * Accumulates per-pool, per-name counts of map content into ExportMapData.DataList. AddCount
 * merges entries by the (poolName, name) pair. CalculateBuild counts each build entry once under
 * "Build", and CalcuateEnemy counts each enemy entry once under "Enemy". Initalize empties the
 * list so a new tally can start.
 */
using System;
using System.Collections.Generic;
using System.Xml.Schema;
using System.Xml.Serialization;

    [Serializable]
    public class ExportMapData
    {
        public List<ExportData> DataList = new List<ExportData>();
    }

    public static class MapExportDataHelper
    {
        public static void Initalize(this ExportMapData self)
        {
            self.DataList.Clear();
        }

        public static void AddCount(this ExportMapData self, string poolName, string name, int count)
        {
            // Linear search; an entry matches only when both name and poolName are equal, so the
            // same name under two pools stays as two entries.
            ExportData data = self.DataList.Find(o => { return o.name == name && o.poolName == poolName; });
            if (data == null)
            {
                data = new ExportData();
                data.poolName = poolName;
                data.name = name;
                data.count = count;
                self.DataList.Add(data);
            }
            else
            {
                data.count += count;
            }
        }

        public static void CalculateBuild(this ExportMapData self, BuildInfoData[] builds)
        {
            // A null array adds nothing because the null check is part of the loop condition.
            for (int i = 0; builds != null && i < builds.Length; i++)
            {
                self.AddCount("Build", builds[i].buildName, 1);
            }
        }

        public static void CalcuateEnemy(this ExportMapData self, EnemyControlData[] enemys)
        {
            for (int i = 0; enemys != null && i < enemys.Length; i++)
            {
                self.AddCount("Enemy", enemys[i].enemyName, 1);
                // A "Boss_Bomb1" entry also counts one "Boss_Bomb2" in the same pool.
                if (enemys[i].enemyName == "Boss_Bomb1")
                    self.AddCount("Enemy", "Boss_Bomb2", 1);
            }
        }
    }

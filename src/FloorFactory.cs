/*
 * Builds floors ahead of the falling character. In INIT, when the character comes within
 * CreateDistance of the lowest row made, LateUpdate takes the next group index from a repeating
 * list. It then instantiates that group's rows stacked downward and asks each row for enemies,
 * gold, a cage and items. GameStart destroys all rows and resets the counters, and it must precede
 * a run so the character is placed above the first row.
 */
using UnityEngine;
using System.Collections.Generic;

public class FloorFactory : Singleton<FloorFactory>
{
    public Camera GameCamera;

    /// <summary>
    /// アイテム
    /// </summary>
    public GameObject[] Items;

    /// <summary>
    /// 床
    /// </summary>
    public GameObject[] FloorPrefabs;

    /// <summary>
    /// 敵
    /// </summary>
    public Enemy[] EnemyPrefabs;

    /// <summary>
    /// ゴールド
    /// </summary>
    public Gold GoldPrefab;

    /// <summary>
    /// 床の作る情報
    /// </summary>
    public FloorGroup[] FloorGroups;

    /// <summary>
    /// Every row made this run; a Floor removes itself on self-destruction, and GameStart destroys
    /// the rest.
    /// </summary>
    public List<GameObject> Floors;

    public GameObject OriPrefab;

    /// <summary>
    /// 一番したの位置
    /// </summary>
    public float LastY;

    /// <summary>
    /// 床間隔
    /// </summary>
    public float Space;

    /// <summary>
    /// 床作る距離
    /// </summary>
    public float CreateDistance;

    public bool isFirst;

    /// <summary>
    /// Rows made this run; enemies start after 11, and Floor uses the count to choose enemy kinds.
    /// </summary>
    public int FloorCount;

    /// <summary>
    /// FloorGroups indices used in order and repeated; 99 stands for a random group from 6 to 9.
    /// </summary>
    public int[] Indeies;

    public int Current;

    //ゲーム開始
    public void GameStart()
    {
        foreach (GameObject g in Floors)
        {
            Destroy(g);
        }
        //作った床を全て破棄する
        Floors.Clear();
        isFirst = true;
        LastY = 0;
        FloorCount = 0;
        Current = 0;
    }

    //床を生成する
    public void LateUpdate()
    {
        if (GameController.Instance.GetCurrentStateNo() == GameController.STATE.INIT)
        {
            Vector3 v = Character.Instance.transform.position;
            if (v.y < LastY + CreateDistance)
            {
                // Wrapping to 0 makes the pattern repeat.
                if (Current >= Indeies.Length)
                {
                    Current = 0;
                }
                int random = Indeies[Current++];
                if (random == 99)
                {
                    random = Random.Range(6, 10);
                }
                FloorGroup fg = FloorGroups[random];
                List<FloorInfo> floorItem = new List<FloorInfo>();
                // Gathers the item-capable rows of all groups and picks three at random, possibly
                // the same. An item appears only where a picked row belongs to the group being
                // built now.
                foreach (FloorGroup k in FloorGroups)
                {
                    foreach (FloorInfo i in k.floorInfo)
                    {
                        if (i.IsItem)
                        {
                            floorItem.Add(i);
                        }
                    }
                }
                //アイテムの置かれる場所計算
                FloorInfo fi = null;
                FloorInfo fi2 = null;
                FloorInfo fi3 = null;
                if (floorItem.Count > 0)
                {
                    fi = floorItem[Random.Range(0, floorItem.Count)];
                    fi2 = floorItem[Random.Range(0, floorItem.Count)];
                    fi3 = floorItem[Random.Range(0, floorItem.Count)];
                }
                foreach (FloorInfo f in fg.floorInfo)
                {
                    GameObject z = (GameObject)Instantiate(f.Sprite);
                    z.transform.parent = transform;
                    //床の幅が0より大きかったらその幅分をフロアの作る場所を広げる
                    if (f.Height > 0)
                    {
                        LastY -= f.Height;
                    }
                    else
                    {
                        LastY -= Space;
                    }
                    // For example, with LastY 0, Height 0 rows and Space 200, rows land at -200,
                    // -400 and so on.
                    z.transform.localPosition = new Vector3(0, LastY, 0);
                    tk2dBaseSprite[] children = z.GetComponentsInChildren<tk2dBaseSprite>();
                    foreach (tk2dBaseSprite c in children)
                    {
                        c.SetSprite(fg.SpriteName);
                    }
                    Floors.Add(z);
                    FloorCount++;
                    // The first 11 rows of a run never get enemies.
                    if (FloorCount > 11 && f.EnemyRate > 0)
                    {
                        z.SendMessage("CreateEnemy", f.EnemyRate);
                    }
                    // Sent after CreateEnemy, so a row that received an enemy skips gold.
                    z.SendMessage("CreateGold", f.GoldRate);
                    // Each time the pattern starts over, its first row gets a cage.
                    if (Current == 1 && f == fg.floorInfo[0] && FloorCount > 1)
                    {
                        // FloorCount > 1 excludes the very first row of a run.
                        z.SendMessage("CreateOri");
                    }

                    if (f == fi || f == fi2 || f == fi3)
                    {
                        // Items spawn at the row position plus Point and are parented so they move
                        // and die with the row.
                        GameObject g = (GameObject)Instantiate(Items[Random.Range(0, Items.Length)], z.transform.position + f.Point, Quaternion.identity);
                        g.transform.parent = z.transform;
                    }
                    //最初の床を作ったらキャラクターを初期位置にいどうさせる
                    if (isFirst)
                    {
                        isFirst = false;
                        // The character starts 200 above the first row and 50 toward the camera.
                        Character.Instance.transform.position = z.transform.position + Vector3.up * 200 + Vector3.back * 50;
                    }
                }
            }
        }
    }

}
/// <summary>
/// One pattern of rows; SpriteName reskins every tile sprite in each row it builds.
/// </summary>
[System.Serializable]
public class FloorGroup
{
    public string Name;
    public Color color;
    public string SpriteName;
    public FloorInfo[] floorInfo;
}

/*
 * A spawned floor row. It counts itself once when the character drops below it and destroys itself
 * when it is far above the character. Messages from FloorFactory have it fill its tiles with an
 * enemy, a cage or rows of gold.
 */
using UnityEngine;

public class Floor : MonoBehaviour 
{
    public FloorInfo[] Floors;
    public bool IsEnemy;
    public bool IsNew = true;
    void LateUpdate()
    {
        // The row being higher than the character means it has been passed, and IsNew limits the
        // count to once.
        if (transform.position.y > Character.Instance.transform.position.y)
        {
            if (IsNew)
            {
                IsNew = false;
                Character.Instance.DownFloor();
            }
            // The row is removed once it is 1800 above the character. Destroy is deferred, so
            // removing it from the factory list afterwards still finds it.
            if(transform.position.y > Character.Instance.transform.position.y + 1800)
            {
                Destroy(this.gameObject);
                FloorFactory.Instance.Floors.Remove(this.gameObject);
            }
        }
    }

    /// <summary>
    /// index is the row's EnemyRate, where 0 means no enemy and otherwise selects tile
    /// Floors[index-1]. An out-of-range index only logs. IsEnemy is set before the range and Sprite
    /// checks, so gold is then skipped even if no enemy appears.
    /// </summary>
    public void CreateEnemy(int index)
    {
        if(index == 0)
        {
            return;
        }
        if((index - 1) >= Floors.Length || (index - 1) < 0)
        {
            Debug.Log(name + " index:" + index);
        }
        // Enemy kind depends on the floor count: type 0 before 40, then 30% type 0 and 70% type 2,
        // and any of three from 80 on.
        int enemyType = 0;
        int count = FloorFactory.Instance.FloorCount;
        if(count < 40)
        {
            enemyType = 0;
        }
        else if(count < 80)
        {
            enemyType = Random.Range(0, 100) < 30 ? 0 : 2;
        }
        else
        {
            enemyType = Random.Range(0, 3);
        }
        IsEnemy = true;
        if (index - 1 >= 0 && index - 1 < Floors.Length)
        {
            FloorInfo f = Floors[index - 1];
            if (f.Sprite == null)
            {
                return;
            }
            Enemy p = (Enemy)Instantiate(FloorFactory.Instance.EnemyPrefabs[enemyType]);
            p.Sprite = f.Sprite.GetComponent<tk2dTiledSprite>();
            p.transform.parent = f.Sprite.transform;
            // Parented 15 up on the tile sprite, so a Wizard's local patrol spans that tile.
            p.transform.localPosition = Vector3.up * 15;
        }
    }

    /// <summary>
    /// Places a cage 34 above a random tile; this needs Floors to be non-empty and the chosen
    /// tile's Sprite set.
    /// </summary>
    private void CreateOri()
    {
        FloorInfo f = Floors[Random.Range(0, Floors.Length)];
        GameObject go = (GameObject)Instantiate(FloorFactory.Instance.OriPrefab, f.Sprite.transform.position + new Vector3(0, 34, 0), Quaternion.identity);
        go.transform.parent = f.Sprite.transform;
    }

    /// <summary>
    /// Skipped when the row has an enemy or index (the row's GoldRate) is 0. Otherwise each tile
    /// has a GoldRate-percent chance of a gold line spaced 64 apart, 34 up. Width 256 gives x 8,
    /// length 4 and gold at -96, -32, 32, 96. Width 224 gives length 3, start -80 and gold at -80,
    /// -16, 48.
    /// </summary>
    private void CreateGold(int index)
    {
        if (!IsEnemy && index != 0)
        {
            foreach (FloorInfo f in Floors)
            {
                if (f.GoldRate > Random.Range(0, 100))
                {
                    if (f.Sprite == null)
                    {
                        continue;
                    }
                    BoxCollider b = (BoxCollider)f.Sprite.transform.collider;
                    Vector3 v = b.size;
                    int x = (int)v.x / 32;
                    int length = x / 2;
                    float gLeft = (32 * -length) + 32;
                    if (x % 2 != 0)
                    {
                        gLeft -= 16;
                    }
                    for (int i = 0; i < length; i++)
                    {
                        Gold g = (Gold)Instantiate(FloorFactory.Instance.GoldPrefab, f.Sprite.transform.position + new Vector3(gLeft + (i * 64), 34, 0), Quaternion.identity);
                        g.transform.parent = f.Sprite.transform;
                    }
                }
            }
        }

    }
}
/// <summary>
/// Used both as a factory row and as a tile inside Floor. As a row, EnemyRate is a one-based tile
/// index and GoldRate is checked only for zero. As a tile, GoldRate is a percent chance. Height is
/// the drop below the previous row when positive, and Point is the item offset.
/// </summary>
[System.Serializable]
public class FloorInfo
{
    public int GoldRate;
    public float Height;
    public int EnemyRate = 1;

    public bool IsItem;
    public Vector3 Point;
    public Vector3[] Golds;

    public GameObject Sprite;

}

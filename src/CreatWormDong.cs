using UnityEngine;

public class CreatWormDong : creatEnemy
{
    public override void SetPosition(GameObject g)
    {
        g.transform.position = transform.position;
        g.transform.SetParent(transform);
        // size runs from 5 to 10, so scale is 0.5 to 1.0 and HP and drop chances shrink with it.
        // Speed grows as size shrinks: size 5 gives 40, size 10 gives 20.
        int size = Random.Range(5, 10 + 1);
        float scale = size / 10f;
        g.transform.localScale = new Vector3(scale, scale, scale);
        g.GetComponent<EnemyAi>().Speed = 200 / size;
        int hp = (int)(g.GetComponent<Attribute>().MHP * size / 10f);
        g.GetComponent<Attribute>().MHP = hp;
        g.GetComponent<Attribute>().HP = hp;
        g.GetComponent<EnemyAi>().DropProb[0] = (int)(g.GetComponent<EnemyAi>().DropProb[0] * size / 10f);
        g.GetComponent<EnemyAi>().DropProb[1] = (int)(g.GetComponent<EnemyAi>().DropProb[1] * size / 10f);
    }
}

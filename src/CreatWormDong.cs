using UnityEngine;

public class CreatWormDong : creatEnemy
{
    public override void SetPosition(GameObject g)
    {
        g.transform.position = transform.position;
        g.transform.SetParent(transform);
        // re runs from 5 to 10, so scale is 0.5 to 1.0 and HP and drop chances shrink with it.
        // Speed grows as size shrinks: re 5 gives 40, re 10 gives 20.
        int re = Random.Range(5, 10 + 1);
        float d = re / 10f;
        g.transform.localScale = new Vector3(d, d, d);
        int ss = 200 / re;
        g.GetComponent<EnemyAi>().Speed = ss;
        int hp = (int)(g.GetComponent<Attribute>().MHP * re / 10f);
        g.GetComponent<Attribute>().MHP = hp;
        g.GetComponent<Attribute>().HP = hp;
        g.GetComponent<EnemyAi>().DropProb[0] = (int)(g.GetComponent<EnemyAi>().DropProb[0] * re / 10f);
        g.GetComponent<EnemyAi>().DropProb[1] = (int)(g.GetComponent<EnemyAi>().DropProb[1] * re / 10f);
    }
}

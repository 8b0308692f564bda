using UnityEngine;

public class Enemy : MonoBehaviour
{
	private float MoveTime = 0f;

	int h;
	int v;

	//伤害显示道具
	public GameObject DispalyHurtS;

	//最大生命值
	public float MaxHealthy;

	//怪物生命值
	public float Healthy;

	//伤害值
	private float OldHealthy;

	//展示伤害值
	private float DispalyHurt;

	//受击变色效果
	private Material m_body;

	public Material m_hurt;

    bool dieanima;
	//获取Renderer变量
	SpriteRenderer m_sprite;

	//获取刚体组建
	Rigidbody2D rBody;

	//动画管理
	Animator anima;

	//介绍：启动及初始化
	//要求：获取相关组建，并对变量进行初始化
	//参数：无
	//返回值：无
	void Start()
	{
		//初始化
		OldHealthy = MaxHealthy;
		DispalyHurt = 0;
		m_sprite = GetComponent<SpriteRenderer>();
		m_body = m_sprite.material;
		rBody = GetComponent<Rigidbody2D>();
		anima = GetComponent<Animator>();
	}

	//固定刷新
	void FixedUpdate()
	{

	}

	//介绍：更新
	//要求：调用相关方法
	//参数：无
	//返回值：无
	void Update()
	{
		Hurt();
	}

	//介绍：伤害展示
	//要求：生命值发生变化时，在当前位置创建伤害UI对象
	//参数：无
	//返回值：
	//      float:本次伤害值
	float Hurt()
	{
		// No damage display is spawned at full health or when Healthy is unchanged. Otherwise one
		// appears per change, and OldHealthy catches up.
		if (Healthy == MaxHealthy || OldHealthy == Healthy)
		{
			DispalyHurt = 0;
		}
		else
		{
			DispalyHurt = OldHealthy - Healthy;
			//位置
			Instantiate(DispalyHurtS, transform.position, Quaternion.identity);
			OldHealthy = Healthy;
		}

		return DispalyHurt;
	}

	//介绍：遭受伤害
	//要求：
	//			血量减少
	//			死亡判断
	//			变色效果
	//参数
	//		float Value：伤害值
	public void BeHurt(float Value)
	{
		Healthy -= Value;
		Die();
		m_sprite.material = m_hurt; //变色
		// The hurt material is shown for 0.05 seconds before the stored body material is restored.
		Invoke("Back", 0.05f); //还原
	}

	//变色效果还原
	private void Back()
	{
		m_sprite.material = m_body;
	}

	//介绍：死亡判断
	//要求：当健康值为0时，死亡
	//参数：
	//		无
	private void Die()
	{
		// Death only sets the animator flag; the object is removed when DieEvent runs.
		if (Healthy <= 0)
		{
			anima.SetBool("IsDie", true);
		}
	}

	public void DieEvent()
	{
		print("事件");
		Destroy(gameObject);
	}
}

/*
 * Holds the player police car's health and reacts to its crashes. OnCollisionEnter turns impact
 * speed into damage by layer, updates the hurt effect and HP bar and starts a short invincibility
 * window. Damage lowers HP only after SetDamageFlag(true), which MissionCtrl.Next calls at
 * handover. FixedUpdate rights the car after it has been too high or tilted for five seconds, and
 * triggers game over at zero HP. Boost, oil and EMP items are also used from here.
 */
using UnityEngine;

public class PoliceCar : MonoBehaviour {
	public CarControllerV1_9  car;
    public float  HP = 100;
	public float  MaxHP = 100;
	public float  ATT = 10;
	public float  DEF = 20;
	public float  hitDelayTime = 1; // 与障碍物碰撞 时间中和
	public bool  isInvincible; // 是否在无敌状态中
	public float  boostSpeed = 30;   //加速时的速度
	public float  maxSpeed = 25;     //一般状态下的速度
	public ChangeColor  effect;
	public ParticleSystem  boostEffect;
	public ParticleSystem  smoke;
	public GameObject  light;
	public CarHpCtrl  hpbar;

	public GameObject  hitCarEffect;
	public GameObject  oil;
	public GameObject  EMP;

	private float oldSpeed;
	private float resetCarTime;
	private bool  damageFlag = false;
	public float  currentUpAngle;

	void Start () {
		// MaxHP takes the inspector HP value, so GetHurt starts at 0.
		MaxHP = HP;
	}

	public void SetDamageFlag(bool  flag)
	{
		damageFlag = flag;
	}
    
	public void Damage(float damageHp)
	{
		if(damageFlag)
		{
			HP -= damageHp;
		}
		
	}

	public float GetHurt()
	{
		// HP is clamped into 0..MaxHP first, then the missing fraction is returned; HP 70 of 100
		// gives 0.3.
		HP = Mathf.Clamp(HP,0,MaxHP);
		return (MaxHP - HP) / MaxHP;
	}

    public void PlaySound()
    {
        Main.Sington().PlaySound("police", transform.position, transform, 1, 1, 0, 0);
		light.SetActive(true);
    }

    public void StopSound()
    {
        AudioController.Stop("police");
		light.SetActive(false);
	}


	/// <summary>
	/// 车身操作
	/// </summary>
	void FixedUpdate () {
		// In debug builds only, Return sets HP to half.
		if(Input.GetKeyDown(KeyCode.Return) && Main.Sington().DebugVersion)
		{
			HP = MaxHP * 0.5f;
		}

		currentUpAngle = Vector3.Angle(transform.up,Vector3.up);

		// The timer builds only while height or tilt is past TrafficTest's limits, and resets
		// otherwise. After 5 seconds without a break, pitch and roll are zeroed and heading is
		// kept.
		if(transform.position.y > TrafficTest.single.resetCarPosition || 
		   currentUpAngle >= TrafficTest.single.resetCarUpRotation)
		{
			resetCarTime += Time.deltaTime;
			if(resetCarTime > 5)
			{
				transform.eulerAngles = new Vector3(0,transform.eulerAngles.y,0);
				effect.ReSetEffect();
				resetCarTime = 0;
			}
		}
		else
		{
			resetCarTime = 0;
		}

		if(HP <= 0 && !GameRunCtrl.GetSingle().hasWin)
		{  
			GameRunCtrl.GetSingle().mainCamera.GameOverFollow(transform);
			// HP is refilled at once so this branch does not run again on the next step.
			HP = MaxHP;
			Main.Sington().Play2DSound("PoliceHit",1,1,0.5f,0);

			GameRunCtrl.GetSingle().GameOver();
			smoke.Play();
		}
	}

	void ReSetNoInvincible()
	{
		isInvincible = false;
	}


	public void PutOil()
	{
		Main.Sington().PlaySound("Oil",transform.position,transform,1,1,0,0);
		Vector3 lastPosition = transform.position;
		lastPosition.y = 0.1f;
		GameObject go = (GameObject)GameObject.Instantiate(oil,lastPosition,Quaternion.Euler(90,0,0));
		go.name = oil.name;
	}

	public void PutEMP()
	{
		GameObject go = (GameObject)GameObject.Instantiate(EMP,transform.position,Quaternion.identity);
		go.transform.parent = transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localEulerAngles = Vector3.zero;
	}
	
	public void Boost () {
		Main.Sington().PlaySound("Boost",transform.position,transform,1,1,0,0);

		// Adds 20 to the current speed and points the whole velocity along the car's forward axis.
		rigidbody.velocity = transform.forward * (rigidbody.velocity.magnitude + 20);
		boostEffect.emissionRate = 25;
		
		Invoke("KeepBoostTime",1);
	}

	void KeepBoostTime() 
	{
		boostEffect.emissionRate = 0;

		// One second later the particles stop, and any speed above maxSpeed is cut back to it in
		// the same direction.
		if(rigidbody.velocity.magnitude > maxSpeed)
		{
			rigidbody.velocity = rigidbody.velocity.normalized * maxSpeed;
		}

	}

	void OnCollisionEnter(Collision collision)
	{
		// Road pieces, impacts slower than 5 and hits during invincibility are ignored.
		if(collision.collider.name.Contains("scp_road_part_0"))
		{
			return;
		}
		if(collision.relativeVelocity.magnitude   < 5)
		{
			return;
		}
		if(isInvincible)
		{
			return;
		}
		if(LayerMask.LayerToName(collision.gameObject.layer) == "Criminal")
		{
			// A contact in front (local z > 0) costs 0.3 HP per unit of relative speed and one
			// behind costs 0.7, so a rear hit at 20 takes 14 HP.
			float direction = transform.InverseTransformPoint(collision.contacts[0].point).z;
			
			if(direction > 0)
			{
				Damage(0.3f * collision.relativeVelocity.magnitude);
			}
			if(direction <= 0)
			{
				Damage(0.7f * collision.relativeVelocity.magnitude);
			}

			effect.HitEffect();
			effect.SetHurt(GetHurt());

			hpbar.SetHp(HP / MaxHP);
			isInvincible = true;

			GameObject go = (GameObject)GameObject.Instantiate(hitCarEffect,
			                                                   collision.contacts[0].point,
			                                                   Quaternion.identity);

			go.transform.parent = transform;
			// The criminal car receives the same collision to apply its own reaction.
			collision.gameObject.GetComponent<CriminalCar>().HitWithPoliceCar(collision);
			Invoke("ReSetNoInvincible",hitDelayTime);

		}

		if(LayerMask.LayerToName(collision.gameObject.layer) == "Default")
		{
			// Default-layer obstacles cost 0.1 per unit of speed and spawn no hit effect;
			// EyeCamLayer costs 0.5.
			Damage(0.1f * collision.relativeVelocity.magnitude);
			
			effect.HitEffect();
			effect.SetHurt(GetHurt());
			
			hpbar.SetHp(HP / MaxHP);
			isInvincible = true;
			Invoke("ReSetNoInvincible",hitDelayTime);
		}

		if(LayerMask.LayerToName(collision.gameObject.layer) == "EyeCamLayer")
		{
			Damage(0.5f * collision.relativeVelocity.magnitude);
			
			effect.HitEffect();
			effect.SetHurt(GetHurt());
			
			hpbar.SetHp(HP / MaxHP);
			isInvincible = true;

			GameObject go = (GameObject)GameObject.Instantiate(hitCarEffect,
			                                                   collision.contacts[0].point,
			                                                   Quaternion.identity);
			
			go.transform.parent = transform;
			
			Invoke("ReSetNoInvincible",hitDelayTime);
		}
		// NPC cars use the same front and rear factors as criminals.
		if(LayerMask.LayerToName(collision.gameObject.layer) == "NPC")
		{
			float direction = transform.InverseTransformPoint(collision.contacts[0].point).z;
			
			if(direction > 0)
			{
				Damage(0.3f * collision.relativeVelocity.magnitude);
			}
			if(direction <= 0)
			{
				Damage(0.7f * collision.relativeVelocity.magnitude);
			}
			effect.SetHurt(GetHurt());
			effect.HitEffect();
			
			hpbar.SetHp(HP / MaxHP);
			isInvincible = true;
			GameObject go = (GameObject)GameObject.Instantiate(hitCarEffect,
			                                                   collision.contacts[0].point,
			                                                   Quaternion.identity);
			
			go.transform.parent = transform;
			Invoke("ReSetNoInvincible",hitDelayTime);
			
		}
	}
}

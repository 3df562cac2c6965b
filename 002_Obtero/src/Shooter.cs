/*
 * Fires a stream of bullet sprites from this object at a ShooterTarget with iTween, and keeps each
 * bullet looping until Stop is called. Shoot builds the inactive bullets and launches the first
 * one. ShootActioin launches one bullet per call and schedules the next through Invoke until every
 * bullet is in flight. Each arrival runs ShootComplete, which hits the target and sends the same
 * bullet again; after Stop it hides the bullet and finishes once the last-launched bullet lands.
 */
using System;
using UnityEngine;

public class Shooter : MonoBehaviour
{
	[SerializeField]
	private ShooterTarget target;

	[SerializeField]
	private GameObject bulletPrefab;

	[SerializeField]
	private int bulletNumber;

	[SerializeField]
	private float bulletMotionTime;

	[SerializeField]
	private iTween.EaseType easetype;

	private GameObject[] bullets;

	private bool isStop;
	private bool isFirst;
	private int shootCount;

	/// <summary>
	/// Most recently launched bullet; after Stop, its arrival triggers target.Complete and the last
	/// callback.
	/// </summary>
	private GameObject lastGo;

	private Action firstCallback;
	private Action lastCallback;

	private float invokeTime;

	public void Shoot(Action first, Action last)
	{
		this.firstCallback = first;
		this.lastCallback = last;
		this.isStop = false;
		this.isFirst = true;
		this.shootCount = 0;

		// Spacing between launches: 1.0 s of motion and 5 bullets gives one bullet every 0.2 s.
		// bulletNumber must be at least one, because bullets[0] is launched at once.
		this.invokeTime = this.bulletMotionTime / (float)this.bulletNumber;

		this.bullets = new GameObject[this.bulletNumber];
		for(int i = 0; i < this.bulletNumber; i++)
		{
			this.bullets[i] = NGUITools.AddChild(base.gameObject, this.bulletPrefab);
			this.bullets[i].GetComponent<UISprite>().depth = 10;
			this.bullets[i].SetActive(false);
		}

		this.ShootActioin();
	}

	private void ShootStart()
	{
		this.ShootActioin();
	}

	private void ShootActioin()
	{
		this.bullets[this.shootCount].SetActive(true);
		this.lastGo = this.bullets[this.shootCount];
		this.bullets[this.shootCount].transform.position = base.transform.position;
		// The target point is read at each launch, so every flight aims where the target is at
		// that moment.
		iTween.MoveTo(this.bullets[this.shootCount], iTween.Hash(new object[]
		{
			"position",
			this.target.targetPoint,
			"time",
			this.bulletMotionTime,
			"easetype",
			this.easetype,
			"oncomplete",
			"ShootComplete",
			"oncompletetarget",
			base.gameObject,
			"oncompleteparams",
			this.bullets[this.shootCount]
		}));
		this.shootCount++;
		if(this.shootCount < this.bulletNumber)
		{
			base.Invoke("ShootStart", this.invokeTime);
		}
	}

	private void ShootComplete(GameObject go)
	{
		this.target.Hit();

		if(this.isFirst)
		{
			if(this.firstCallback != null)
			{
				this.firstCallback();
			}

			this.isFirst = false;
		}

		// Until Stop, every arrival relaunches the same bullet from the shooter, so the
		// bulletNumber objects keep cycling.
		if(!this.isStop)
		{
			this.lastGo = go;
			go.transform.position = base.transform.position;
			iTween.MoveTo(go, iTween.Hash(new object[]
			{
				"position",
				this.target.targetPoint,
				"time",
				this.bulletMotionTime,
				"easetype",
				this.easetype,
				"oncomplete",
				"ShootComplete",
				"oncompletetarget",
				base.gameObject,
				"oncompleteparams",
				go
			}));
		}
		else
		{
			go.SetActive(false);
			if(this.lastGo == go)
			{
				this.target.Complete();

				if(this.lastCallback != null)
				{
					this.lastCallback();
				}
			}
		}
	}

	public void Stop()
	{
		this.isStop = true;
	}

	private void Clear()
	{
		for(int i = 0; i < this.bullets.Length; i++)
		{
			UnityEngine.Object.Destroy(this.bullets[i]);
		}

		this.bullets = null;
	}
}

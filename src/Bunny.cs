/*
 * Moves a bunny through its CharacterController while the cursor is locked. On the ground it hops
 * after a random wait of 5 to 10 seconds, and while no animation plays it turns through the
 * pending yaw in toRotate at 100 degrees per second. In the air it falls under constant gravity.
 * When the cursor is unlocked, the walk animation is frozen at speed zero.
 */
using UnityEngine;

[RequireComponent (typeof (CharacterController))]
public class Bunny : MonoBehaviour 
{
	private Vector3 moveDirection = Vector3.zero;
	private float WaitTime;
	private float jumptime;
	public float toRotate;

	private CharacterController controller;

	void Awake () 
	{
		jumptime = Random.Range (5f, 10f);
		controller = GetComponent <CharacterController> ();
	}

	void Update() 
	{
		if (Screen.lockCursor)
		{
			animation["Walk"].speed = 1;
			if(controller.isGrounded) 
			{
				moveDirection.x = 0;
				moveDirection.z = 0;
				if (WaitTime >= jumptime)
				{
					animation.Play("Walk");
					jumptime = Random.Range(5, 10 + Time.deltaTime);
					moveDirection.y = 3;
					// The hop is built in local space, 3 up and 5 along negative local x, and then
					// converted to world space.
					moveDirection.x = -5;
					moveDirection = transform.TransformDirection(moveDirection);
					WaitTime = 0;
				}
				else
				{
					WaitTime += Time.deltaTime;
				}
				if (animation.isPlaying == false)
				{
					float amount = 100 * Time.deltaTime;
					if (toRotate-amount >= 1)
					{
						transform.Rotate(new Vector3(0,amount,0));
						toRotate -= amount;
					}
					else if (toRotate+amount <= -1)
					{
						transform.Rotate(new Vector3(0,-amount,0));
						toRotate += amount;
					}
					else
					{
						toRotate = 0;
					}
				}
			}
			else 
			{
				moveDirection.y -= 6f * Time.deltaTime;
			}
			
			if (Random.Range(0, 1 + Time.deltaTime) < 0.015f)
			{
				toRotate =  (((Random.Range(-(12 / Time.deltaTime), 10 / Time.deltaTime) * Random.Range (-(10 / Time.deltaTime), 12 / Time.deltaTime)) / (2 + Time.deltaTime)));
				if (toRotate > 180)
				{
					// Large targets are folded toward the range -180 to 180. For example, 500
					// becomes 500 - Round(2.78)*180 = 500 - 540 = -40.
					toRotate -= Mathf.Round(toRotate/180)*180;
				}
				if (toRotate < -180)
				{
					toRotate  += Mathf.Round(-toRotate/180)*180;
				}
			}

			controller.Move (moveDirection * Time.deltaTime);
		}
		else
		{
			if (animation.isPlaying == true)
			{
				animation["Walk"].speed = 0;
			}
		}
	}
}

/*
 * Moves a camera back to a farther local position, then sways its roll angle between -60 and 60
 * degrees or performs a full barrel roll. The caller must call ecUpdate every frame. Nothing moves
 * until the moveBack coroutine arrives and sets isMoving. stopMoving ends both sway and roll but
 * leaves the camera where it is.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class ExtremeCamera : MonoBehaviour
{
	private bool isMoving;
	private bool isRolling;
	private int factor = 1;
	private float percent = 0.5f;
	private float barrelRotationDegrees;

	private Vector3 cameraNormalPosition = new Vector3(0.0f, -2.0f, 30.0f);
	private Vector3 cameraMovingPosition = new Vector3(0.0f, -2.0f, 60.0f);
	
	public void startMoving()
	{
		// Stopping the coroutine by name before restarting it keeps two copies from running if
		// this is called again during the approach.
		if(!this.isMoving)
		{
			StopCoroutine("moveBack");
			StartCoroutine("moveBack");
		}
	}
	
	private IEnumerator moveBack()
	{
		while(Vector3.Distance(this.transform.localPosition, this.cameraMovingPosition) > 0.5f)
		{
			this.transform.localPosition = Vector3.MoveTowards(this.transform.localPosition, this.cameraMovingPosition, Time.deltaTime * 30.0f);
			yield return null;
		}
		// isMoving is set only once the camera is within 0.5 units, about one second at 30 units
		// per second.
		this.isMoving = true;
	}
	
	public void stopMoving()
	{
		if(this.isMoving)
		{
			this.isMoving = false;
		}
		if(this.isRolling)
		{
			this.isRolling = false;
		}
	}
	
	public void ecUpdate(bool bulletTime)
	{
		if(this.isMoving)
		{
			if(!this.isRolling)
			{
				// The angle uses the percent from the previous call, so percent 0.5 gives z = 0.
				float z = Mathf.Lerp(-60.0f, 60.0f, this.percent);
				float divisionFactor = 5.0f;
				if(bulletTime)
				{
					divisionFactor *= 2.0f;
				}
				// The sway takes 5 seconds from one end to the other, or 10 in bullet time. The
				// factor flips at each end.
				this.percent += Time.deltaTime * this.factor / divisionFactor;
				if(this.percent >= 1.0f)
				{
					this.percent = 1.0f;
					this.factor = -1;
				}
				if(this.percent <= 0.0f)
				{
					this.percent = 0.0f;
					this.factor = 1;
				}
				this.transform.rotation = Quaternion.Euler(48.0f, -180.0f, z);
			}
			else
			{
				float barrelRot = 50.0f;
				if(bulletTime)
				{
					barrelRot = 25.0f;
				}
				// The roll turns 50 degrees per second, or 25 in bullet time, so a full turn takes
				// about 7.2 or 14.4 seconds. It follows the current sway direction.
				float factorMove = this.factor * (Time.deltaTime * barrelRot);
				this.barrelRotationDegrees += Mathf.Abs(factorMove);
				float currentRotation = this.transform.localEulerAngles.z + factorMove;
				this.transform.rotation = Quaternion.Euler(48.0f, -180.0f, currentRotation);
				// Once a full turn has been added up, sway resumes from the stored percent.
				if(this.barrelRotationDegrees >= 360.0f)
				{
					this.barrelRotationDegrees = 0.0f;
					this.isRolling = false;
				}
			}
		}
	}
	
	public void barrelRoll()
	{
		this.barrelRotationDegrees = 0.0f;
		this.isRolling = true;
	}
}

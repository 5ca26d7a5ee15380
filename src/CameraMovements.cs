using UnityEngine;

/// <summary>
/// Sways the camera, rolling it to and fro about its view axis around the rotation it had when it
/// started moving.
/// </summary>
public class CameraMovements : MonoBehaviour
{
	private bool isMoving;
	private int factor = 1;
	private float percent = 0.5f;
	private float maxAngle = 20.0f;
	private Quaternion initialRotation;

	public void startMoving()
	{
		if(!this.isMoving)
		{
			this.initialRotation = this.transform.localRotation;
			this.percent = 0.5f;
			this.factor = 1;
			this.isMoving = true;
		}
	}

	public void stopMoving()
	{
		this.isMoving = false;
	}

	/// <summary>
	/// Only a moving camera has a rotation to return to; otherwise nothing changes.
	/// </summary>
	public void returnToInitialPosition()
	{
		if(this.isMoving)
		{
			this.isMoving = false;
			this.transform.localRotation = this.initialRotation;
		}
	}

	public void cUpdate()
	{
		if(this.isMoving)
		{
			// A full sweep from one side to the other takes 4 seconds; the sway starts level.
			this.percent += Time.deltaTime * this.factor / 4.0f;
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
			float z = Mathf.Lerp(-this.maxAngle, this.maxAngle, this.percent);
			this.transform.localRotation = this.initialRotation * Quaternion.Euler(0.0f, 0.0f, z);
		}
	}
}

using UnityEngine;

public class Player : Entity
{
	public static int lives = 5;

	//an event delegate declaration, raised with the position where the player died.
	public delegate void PlayerDied(Vector2 position);
	public static PlayerDied playerDied;

	Vector3 lastPosition;

	protected override void OnEnable()
	{
		base.OnEnable();
		lastPosition = transform.position;
	}

	protected virtual void Update()
	{
		if(transform.position != lastPosition)
		{
			// Moves are raised here, so the grid lists follow the player.
			positionChanged(transform.position, lastPosition);
			lastPosition = transform.position;

			if(ObjectExists(transform.position, LayerMask.NameToLayer("Enemy")))
			{
				Kill();
			}
		}
	}

	public override void Kill()
	{
		lives--;
		base.Kill();
		if(playerDied != null) playerDied(transform.position);
	}
}

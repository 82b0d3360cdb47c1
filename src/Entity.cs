using UnityEngine;
using System.Collections;

public class Entity : MonoBehaviour {
	
	//an event delegate declaration
	protected delegate void PositionChanged(Vector3 newPosition, Vector3 prevPosition);
	protected PositionChanged positionChanged;
	
	[SerializeField] private GameObject destroyPrefab;
	[SerializeField] private bool rainbowExplosion;

	//if this entity is dead or alive.
	bool dead;
	public bool Dead { get { return dead; } }
	/// <summary>
	/// This is shared by all entities, so each newly enabled sprite sorts above every sprite
	/// enabled before it.
	/// </summary>
	static int order = 0;

	protected virtual void OnEnable ()
	{
		if(GetComponent<tk2dSprite>() != null)
		{
			GetComponent<tk2dSprite>().SortingOrder = order;
			order++;
		}
		//subscribe this method to the event
		positionChanged += UpdateGridPosition;

		// Registers the entity at its current cell. Later moves must raise positionChanged so the
		// grid lists stay in step.
		Singleton<Grid>.Instance.GetEntities(transform.position).Add(this);
	}
	
	//when this entity is destroyed
	protected virtual void OnDisable () 
	{	
		//unsubscribe method from event delegate;
		positionChanged -= UpdateGridPosition;

		//remove the entity from the grid.
		if(Singleton<Grid>.Instance != null)
		{
			Singleton<Grid>.Instance.GetEntities(transform.position).Remove(this);
		} 
	}
	
	//lets the event know where this entity is and where it was.
	void UpdateGridPosition(Vector3 newPosition, Vector3 oldPosition)
	{
		//add the entity to a new grid space
		Singleton<Grid>.Instance.GetEntities(newPosition).Add(this);
		//remove the entity to the old grid space
		Singleton<Grid>.Instance.GetEntities(oldPosition).Remove(this);
	}
	
	public void Kill(float delay)
	{
		StartCoroutine(WaitAndKill(delay));
	}

	IEnumerator WaitAndKill(float delay)
	{
		yield return new WaitForSeconds(delay);
		// If the entity already died during the delay, it is not killed a second time.
		if(!Dead)
		{
			Kill();
		}
	}
	
	public virtual void Kill()
	{	
		//if this object has an animation let it die in peace.
		if(GetComponent<Animator>() != null) GetComponent<Animator>().SetBool("dead", true);
		//if there is an explosion let it occur.
		if(destroyPrefab != null) 
		{ 	
			var instance = (GameObject) Instantiate(destroyPrefab, transform.position, transform.rotation);
			Explosion explode = instance.GetComponent<Explosion>();
			tk2dSprite sprite = GetComponentInChildren<tk2dSprite>();

			if(explode != null)
			{
				explode.rainbowExplosion = rainbowExplosion;
			}
			// A rainbow explosion keeps its own colours. Otherwise it takes this entity's tint.
			if(explode != null && sprite != null && !rainbowExplosion)
			{
				explode.GetComponentInChildren<tk2dSprite>().color = sprite.color;
			}
		}

		// Dead turns true at once, while grid removal waits until the end of the frame.
		dead = true;

		//remove from the grid
		StartCoroutine(Remove());
		
		//destroy this object
		Destroy(gameObject, 1f);
	}

	/// <summary>
	/// Until the end of the frame, the entity stays listed in its grid cell, flagged Dead.
	/// </summary>
	IEnumerator Remove()
	{
		//wait for the next frame
		yield return new WaitForEndOfFrame();
		Singleton<Grid>.Instance.GetEntities(transform.position).Remove(this);
	}
	
	//as a safety check if the entity exists.
	public bool ObjectExists(Vector2 atPosition, int layer)
	{
		// Only the layer is compared, so dead entities still listed in the cell count as present.
		foreach (Entity entity in Singleton<Grid>.Instance.GetEntities(atPosition))
		{	
			if(entity.gameObject.layer == layer) 
			{
				return true;
			}
		}
		return false;
	}
}

using UnityEngine;

public class Floor : Entity 
{
	private Color floorColor;
	public Color FloorColor { get { return floorColor; } set { floorColor = value; } }

	// Use this for initialization
	void Start () 
	{
		// Each floor adds one to the level's filled count, and killing or destroying it takes that one
		// back.
		Singleton<Level>.Instance.PositionsFilled++;
	}

	// At once, not a second later when destroyed, so a repainted cell is never counted twice.
	public override void Kill()
	{
		if(!Dead) Singleton<Level>.Instance.PositionsFilled--;
		base.Kill();
	}

	void OnDestroy()
	{
		if(!Dead) Singleton<Level>.Instance.PositionsFilled--;
	}

	// Update is called once per frame
	void Update () 
	{
		HSBColor start = new HSBColor(floorColor);
		start.brightness -=0.2f;
		start.saturation += 0.1f;

		HSBColor end = new HSBColor(floorColor);
		end.brightness +=0.2f;
		end.saturation -=0.1f;

		// The phase depends on position, so neighbouring tiles pulse out of step and form a wave
		// across the grid.
		GetComponentInChildren<tk2dSprite>().color = ElevenTools.SinPingPong(start.ToColor(), end.ToColor(), 0.1f * transform.position.x + 0.1f * transform.position.y + 2 *Time.time, 0.7f);
	}
}

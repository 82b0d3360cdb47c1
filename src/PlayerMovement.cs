/*
 * Each frame, unless the player is dead, reads four directional buttons and moves one unit per
 * press, undoing the step if a Wall-layer object sits at the new position. A successful step calls
 * DirectionMoved, which picks that direction's color and a music start position. AnimateColor then
 * kills Floor-layer entities in the cell, spawns a floor tinted with the color, and restarts a
 * coroutine that fades the child sprite back to white. The base Update always runs first.
 */
using UnityEngine;

public class PlayerMovement : Player
{
    [SerializeField] private Color up;
    [SerializeField] private Color down;
    [SerializeField] private Color left;
    [SerializeField] private Color right;
    [SerializeField] private Floor floorPrefab;

    protected override void Update()
    {
        base.Update();

        if (!Dead)
        {
            if (Input.GetButtonDown("Up"))
            {
                // The move is applied first so ObjectExists can probe the target cell; if a wall
                // is found, the same vector is subtracted, leaving the position unchanged and
                // skipping DirectionMoved.
                transform.position += Vector3.up;

                if (ObjectExists(transform.position, LayerMask.NameToLayer("Wall")))
                    transform.position -= Vector3.up;
                else
                    DirectionMoved(Vector3.up);
            }

            if (Input.GetButtonDown("Down"))
            {
                transform.position += Vector3.down;

                if (ObjectExists(transform.position, LayerMask.NameToLayer("Wall")))
                    transform.position -= Vector3.down;
                else
                    DirectionMoved(Vector3.down);
            }

            if (Input.GetButtonDown("Left"))
            {
                transform.position += Vector3.left;

                if (ObjectExists(transform.position, LayerMask.NameToLayer("Wall")))
                    transform.position -= Vector3.left;
                else
                    DirectionMoved(Vector3.left);
            }

            // The four checks are independent, so two buttons pressed in one frame give two
            // separate steps.
            if (Input.GetButtonDown("Right"))
            {
                transform.position += Vector3.right;

                if (ObjectExists(transform.position, LayerMask.NameToLayer("Wall")))
                    transform.position -= Vector3.right;
                else
                    DirectionMoved(Vector3.right);
            }
        }
    }

    private void DirectionMoved(Vector3 direction)
    {
        // Any vector other than up, down or left takes the right branch; Update only passes the
        // four unit vectors.
        if (direction == Vector3.up)
        {
            AnimateColor(up);
            Singleton<MusicControl>.Instance.Play(StartPosition.top);
        }
        else if (direction == Vector3.down)
        {
            AnimateColor(down);
            Singleton<MusicControl>.Instance.Play(StartPosition.bottom);
        }
        else if (direction == Vector3.left)
        {
            AnimateColor(left);
            Singleton<MusicControl>.Instance.Play(StartPosition.left);
        }
        else
        {
            AnimateColor(right);
            Singleton<MusicControl>.Instance.Play(StartPosition.right);
        }
    }

    private void AnimateColor(Color color)
    {
        // Floor-layer entities in the current cell are killed before the new floor is spawned
        // there.
        foreach (Entity obj in Grid.Instance.GetEntities(transform.position))
        {
            if (obj.gameObject.layer == LayerMask.NameToLayer("Floor"))
            {
                obj.Kill();
            }
        }

        Floor floor = (Floor)Instantiate(floorPrefab, transform.position, transform.rotation);
        floor.FloorColor = color;

        // Stopping by name first makes a new move restart the fade from full color, instead of
        // leaving two fades writing the same sprite color.
        StopCoroutine("AnimateColorCoroutine");
        StartCoroutine("AnimateColorCoroutine", color);
    }

    private System.Collections.IEnumerator AnimateColorCoroutine(Color color)
    {
        tk2dSprite sprite = GetComponentInChildren<tk2dSprite>();
        sprite.color = color;

        float dt = 0;
        float waitAmt = 0.5f;

        // The fade lasts about 0.5 seconds; at dt = 0.25 the factor is 0.5, halfway to white. On
        // the last frame the factor may pass 1, and Lerp clamps it to white.
        while (dt < waitAmt)
        {
            dt += Time.deltaTime;
            sprite.color = Color.Lerp(color, Color.white, dt / waitAmt);
            yield return null;
        }
    }
}

using UnityEngine;

/// <summary>
/// Stateless Pattern who define the movement of the Insect when he move "randomly". The type of the insect has no impact on the script.
/// To govern the random movement of the insect, the Insect Pattern have to be set at "Wandering" or "Fixed".
/// </summary>
public class SimpleInsect : AbstractBehavior
{
    private Insect insect;
    private bool getting_out;

    /// <summary>
    /// Initializing params.
    /// </summary>
    public override void StartLife()
    {
        getting_out = false;
        insect = GetComponent<Insect>();
        insect.SetOrientation();
        if (insect.behavior.Equals(GlobalEnums.eBehavior.Wandering))
            InvokeRepeating("RandomChanging", 15f, 15f);
    }

    /// <summary>
    /// The game had started, the pattern which govern the movement can begin.
    /// </summary>
    private void Update()
    {
        if (getting_out && CheckPosition())
        {
            insect.DestroyThis();
        }

        if (!insect.behavior.Equals(GlobalEnums.eBehavior.None) && !insect.behavior.Equals(GlobalEnums.eBehavior.Wandering))
            enabled = false;

        // if the Insect is pressed, then wait a little and kill it.
        if (insect.pressed)
        {
            insect.hitTimer += Time.deltaTime;
            if (insect.hitTimer >= insect.delayRequired)
            {
                insect.Die();
                return;
            }
        }
        if (!insect.moving)
            return;

        switch (insect.behavior)
        {
            case GlobalEnums.eBehavior.None:
            case GlobalEnums.eBehavior.Wandering:
                transform.Translate(Vector2.right * (float) insect.horizontalDir *
                                    insect.horizontalSpeed * Time.deltaTime);
                transform.Translate(Vector2.up * (float) insect.verticalDir * insect.verticalSpeed * Time.deltaTime);
                break;
            case GlobalEnums.eBehavior.SpeedChanging:
                break;
        }

        CheckPosition();
    }

    /// <summary>
    /// Changing the direction of the insect.
    /// </summary>
    private void RandomChanging()
    {
        if (Random.Range(0, 100) >= 75)
        {
            ChangeDirection(GlobalEnums.eWallCollider.None);
        }
    }

    /// <summary>
    /// Changing the direction of the insect.
    /// </summary>
    /// <param name="wall">direction to change if it isn't eWallCollider.None</param>
    protected void ChangeDirection(GlobalEnums.eWallCollider wall)
    {
        if (insect.behavior.Equals(GlobalEnums.eBehavior.Wandering))
        {
            int direction;
            switch (wall)
            {
                case GlobalEnums.eWallCollider.Top:
                case GlobalEnums.eWallCollider.Bot:
                    direction = (int) insect.verticalDir;
                    direction *= -1;
                    insect.verticalDir = (GlobalEnums.eVerticalDirection) direction;
                    insect.horizontalDir = (GlobalEnums.eHorizontalDirection) Random.Range(-1, 2);
                    break;
                case GlobalEnums.eWallCollider.Left:
                case GlobalEnums.eWallCollider.Right:
                    insect.verticalDir = (GlobalEnums.eVerticalDirection) Random.Range(-1, 2);
                    direction = (int) insect.horizontalDir;
                    direction *= -1;
                    insect.horizontalDir = (GlobalEnums.eHorizontalDirection) direction;
                    break;
                case GlobalEnums.eWallCollider.None:
                    insect.verticalDir = (GlobalEnums.eVerticalDirection) Random.Range(-1, 2);
                    insect.horizontalDir = (GlobalEnums.eHorizontalDirection) Random.Range(-1, 2);
                    break;
            }
        }
        else
        {
            int direction = (int)insect.horizontalDir;
            direction *= -1;
            insect.horizontalDir = (GlobalEnums.eHorizontalDirection) direction;
        }
        if (insect.verticalDir.Equals(GlobalEnums.eVerticalDirection.None) &&
            insect.horizontalDir.Equals(GlobalEnums.eHorizontalDirection.None))
            ChangeDirection(wall);

        insect.SetOrientation();
    }

    public override void ForceExitOffScreen()
    {
        getting_out = true;
    }

    /// <summary>
    /// Check if the insect is within the confine of the screen, if he isn't, keep him at the edge and change his direction.
    /// </summary>
    /// <returns><c>True</c> if the insect is off-screen and is meant to be deleted, otherwise <c>False</c></returns>
    public bool CheckPosition()
    {
        if (transform.localPosition.x >= 450)
        {
            Vector3 pos = transform.localPosition;
            pos.x = 449;
            transform.localPosition = pos;
            if (getting_out)
                return true;
            ChangeDirection(GlobalEnums.eWallCollider.Right);
        }
        if (transform.localPosition.x <= -450)
        {
            Vector3 pos = transform.localPosition;
            pos.x = -449;
            transform.localPosition = pos;
            if (getting_out)
                return true;
            ChangeDirection(GlobalEnums.eWallCollider.Left);
        }
        if (transform.localPosition.y >= 670)
        {
            Vector3 pos = transform.localPosition;
            pos.y = 660;
            transform.localPosition = pos;
            if (getting_out)
                return true;
            ChangeDirection(GlobalEnums.eWallCollider.Top);
        }
        if (transform.localPosition.y <= -670)
        {
            Vector3 pos = transform.localPosition;
            pos.y = -660;
            transform.localPosition = pos;
            if (getting_out)
                return true;
            ChangeDirection(GlobalEnums.eWallCollider.Bot);
        }
        return false;
    }
}

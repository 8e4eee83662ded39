/*
 * Places screen-space waypoint images over world targets. Each frame the quest marker follows
 * QuestMarkerPosition, which other scripts can move. The right and left markers are placed only
 * when their Display methods are called, and the Remove methods hide them. Every placement
 * projects the target through the main camera, pins targets behind this object to a side edge, and
 * clamps the result inside margins computed once in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class BladeMarker : MonoBehaviour
{
    public Image RightWaypoint;
    public Image LeftWaypoint;
    public Image QuestWaypoint;
    public Transform QuestMarkerPosition;
    public Vector2 Offset = new Vector2(0,20);
    /// <summary>
    /// Screen-pixel bounds for marker positions, fixed from the screen size at Start.
    /// </summary>
    private float ScreenMinX, ScreenMaxX, ScreenMinY, ScreenMaxY;

    private void Start()
    {
        // The margin is 5% of the right waypoint image's size (0.1 / 2). For example, a 200 px
        // wide image on a 1920 px screen gives ScreenMinX 10 and ScreenMaxX 1910.
        ScreenMinX = RightWaypoint.GetPixelAdjustedRect().width * 0.1f / 2;
        ScreenMaxX = Screen.width - ScreenMinX;
        ScreenMinY = RightWaypoint.GetPixelAdjustedRect().height * 0.1f / 2;
        ScreenMaxY = Screen.height - ScreenMinY;
        RightWaypoint.enabled = false;
        LeftWaypoint.enabled = false;
        QuestWaypoint.enabled = true;
    }

    private void Update()
    {
        DisplayQuestWaypoint(QuestMarkerPosition);
    }

    public void DisplayQuestWaypoint(Transform Quest)
    {
        Vector2 screenPosition;
        screenPosition = Camera.main.WorldToScreenPoint(Quest.position);
        // A negative dot product means the target lies behind this object's facing. Points behind
        // a perspective camera project mirrored, so the x side is swapped.
        if (Vector3.Dot((Quest.position - transform.position), transform.forward) < 0)
        {
            // Screen.width / 2 is integer division. A mirrored point on the left half means the
            // target is to the right, so the marker goes to the right edge.
            if (screenPosition.x < (Screen.width / 2))
            {
                screenPosition.x = ScreenMaxX;
            }
            else
            {
                screenPosition.x = ScreenMinX;
            }
            // Places the marker near mid-height. With a 1080 px screen and a 10 px margin,
            // ScreenMaxY is 1070 and y becomes 535.
            screenPosition.y = ScreenMaxY / 2;
        }
        // Clamping keeps on-screen targets near an edge from pushing the marker off screen.
        screenPosition.x = Mathf.Clamp(screenPosition.x, ScreenMinX, ScreenMaxX);
        screenPosition.y = Mathf.Clamp(screenPosition.y, ScreenMinY, ScreenMaxY);

        // Offset is added after clamping, so by default the marker sits 20 px above the clamped
        // point and can go past ScreenMaxY.
        QuestWaypoint.transform.position = screenPosition + Offset;
    }

    /// <summary>
    /// Same placement as the quest marker, but it also enables the image on each call, so it shows
    /// until RemoveRightWaypoint is called.
    /// </summary>
    public void DisplayRightWaypoint(Transform _RightBlade)
    {
        RightWaypoint.enabled = true;
        Vector2 screenPosition;
        screenPosition = Camera.main.WorldToScreenPoint(_RightBlade.position);
        if (Vector3.Dot((_RightBlade.position - transform.position), transform.forward) < 0)
        {
            if (screenPosition.x < (Screen.width / 2))
            {
                screenPosition.x = ScreenMaxX;
            }
            else
            {
                screenPosition.x = ScreenMinX;
            }
            screenPosition.y = ScreenMaxY / 2;
        }
        screenPosition.x = Mathf.Clamp(screenPosition.x, ScreenMinX, ScreenMaxX);
        screenPosition.y = Mathf.Clamp(screenPosition.y, ScreenMinY, ScreenMaxY);

        RightWaypoint.transform.position = screenPosition + Offset;
    }

    /// <summary>
    /// Mirrors DisplayRightWaypoint for the left image.
    /// </summary>
    public void DisplayLeftWaypoint(Transform _LeftBlade)
    {
        LeftWaypoint.enabled = true;
        Vector2 screenPosition;
        screenPosition = Camera.main.WorldToScreenPoint(_LeftBlade.position);
        if (Vector3.Dot((_LeftBlade.position - transform.position), transform.forward) < 0)
        {
            if (screenPosition.x < (Screen.width / 2))
            {
                screenPosition.x = ScreenMaxX;
            }
            else
            {
                screenPosition.x = ScreenMinX;
            }
            screenPosition.y = ScreenMaxY / 2;
        }
        screenPosition.x = Mathf.Clamp(screenPosition.x, ScreenMinX, ScreenMaxX);
        screenPosition.y = Mathf.Clamp(screenPosition.y, ScreenMinY, ScreenMaxY);

        LeftWaypoint.transform.position = screenPosition + Offset;
    }

    public void RemoveRightWaypoint()
    {
        RightWaypoint.enabled = false;
    }

    public void RemoveLeftWaypoint()
    {
        LeftWaypoint.enabled = false;
    }
}

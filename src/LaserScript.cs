using UnityEngine;

/// <summary>
/// A monster's laser. angle counts as MonsterScript does: 0 points left, 90 up, 180 right and 270
/// down. ShootLaser fires the beam, which ends at the room's edge, for half a second; a player on
/// it is hurt.
/// </summary>
public class LaserScript : MonoBehaviour
{
    public Vector3 room;
    public float angle;
    public Vector2 roomsize = new Vector2(18f, 10f);
    float firetimer;
    playerscript ps;

    void FixedUpdate()
    {
        transform.eulerAngles = new Vector3(0, 0, 180 - angle);
        if (firetimer > 0 && ps != null)
        {
            firetimer -= Time.deltaTime;
            if (OnBeam(ps.transform.position))
            {
                ps.Hurt(1);
            }
        }
    }
    public void ShootLaser()
    {
        ps = FindObjectOfType<playerscript>();
        firetimer = 0.5f;
    }
    bool OnBeam(Vector3 point)
    {
        Vector2 dir = new Vector2(-Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad));
        Vector2 from = transform.position;
        float length = Mathf.Min(ToEdge(dir.x, room.x - from.x, roomsize.x), ToEdge(dir.y, room.y - from.y, roomsize.y));
        Vector2 to = (Vector2)point - from;
        float along = to.x * dir.x + to.y * dir.y;
        float across = Mathf.Abs(to.x * dir.y - to.y * dir.x);
        return along >= 0 && along <= length && across < 0.5f;
    }
    // How far the beam runs along one axis before it leaves the room.
    static float ToEdge(float dir, float centre, float size)
    {
        return ((dir >= 0) ? centre + size / 2 : centre - size / 2) / dir;
    }
}

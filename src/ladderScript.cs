using UnityEngine;

/// <summary>
/// Shown in a cleared boss room; takes the player to the start room of the next floor.
/// </summary>
public class ladderScript : MonoBehaviour
{
    public void LadderCount()
    {
        FindObjectOfType<playerscript>().level++;
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player")
        {
            playerscript ps = other.GetComponent<playerscript>();
            // The last floor has no next one.
            if (ps.level < ps.mapman.Length)
            {
                // The start room sits in grid cell [5,5].
                Vector3 startroom = ps.mapman[ps.level].mapobj.transform.GetChild(5 * 11 + 5).position;
                other.transform.position = startroom;
                ps.camnewpos = startroom;
                ps.mainCamera.transform.position = startroom + (Vector3.forward * -10f);
            }
        }
    }
}

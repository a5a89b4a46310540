using UnityEngine;

/// <summary>
/// Holds no state or logic; per-cell minimap state lives in SmallMap.
/// </summary>
public class SmallMapManager : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}

using UnityEngine;

/// <summary>
/// An entry for each unique item, 1 once itemRoom or a boss room has given that item.
/// </summary>
public class Itemchecklist : MonoBehaviour
{
    public int[] itemchecklist;
}

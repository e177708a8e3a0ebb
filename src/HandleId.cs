using UnityEngine;

/// <summary>
/// Holds the index of a bar handle.
/// </summary>
public class HandleId : MonoBehaviour
{
    public int id;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}

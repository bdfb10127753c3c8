using UnityEngine;

/// <summary>
/// Places the items of a freshly generated pipe.
/// </summary>
public abstract class PipeItemGenerator : MonoBehaviour
{
    public abstract void GenerateItems(Pipe pipe);
}
